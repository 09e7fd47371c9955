/*
 * Builds an endless column of platform rows above the player, adding at most one row per frame
 * while the last built row is below m_LandSpawn. A row is two or one half platforms, a full-width
 * platform every four or five rows, or an obstacle row of circles or sliders; rows holding
 * platforms also get enemies, periodic weapon orbs and, now and then, a boss section. Update reads
 * m_GameController's state, StageState flag and spawn totals, and parents everything but bosses
 * under m_LandStage so one height sweep can discard it. OnEnemyClear kills tagged enemies once the
 * game state reaches GAME_CONGA, and whenever a clear gem aimed at stage 10 is collected.
 */
using UnityEngine;

namespace Turbin
{
    public class TurbinController : MonoBehaviour
    {
        /// <summary>
        /// The last entry is the full-width platform and the rest are half platforms picked in
        /// mirrored pairs; each needs "Left" and "Right" child markers, and index 0 also serves as
        /// the boss lift platform.
        /// </summary>
        public GameObject[] m_StageTmpl;

        public GameObject m_CircleTmpl;

        public GameObject m_SliderTmpl;

        /// <summary>
        /// Needs a "Spawn" child and must accept the SetTargetStage and SetLiftStage messages sent
        /// from Update.
        /// </summary>
        public GameObject m_BossTmpl;

        /// <summary>
        /// A boss section comes once m_BossCounter exceeds this, so every m_BossInterval + 1
        /// platform rows; e.g. 5 puts a boss on the sixth.
        /// </summary>
        public int m_BossInterval;

        private int m_BossCounter;

        /// <summary>
        /// Each new platform gets one of these with even chance, placed as a plain instance when
        /// entry 0 or 1 is drawn.
        /// </summary>
        public GameObject[] m_EnemyTmpl;

        /// <summary>
        /// Fill the rest of each row's enemy quota; entries 1, 2 and 3 must carry SpiderController,
        /// RifleController and BladeManController, whose posts Update sets.
        /// </summary>
        public GameObject[] m_Enemy2Tmpl;

        private const int C_ENEMY_TYPE_BLADE = 3;

        private const int C_ENEMY_TYPE_RIFLE = 2;

        private const int C_ENEMY_TYPE_ROBOT = 1;

        private const int C_ENEMY_TYPE_NINJA = 0;

        private const int C_ENEMY_TYPE_TURRET = 1;

        private const int C_ENEMY_TYPE_SAW = 0;

        /// <summary>
        /// Parent of every platform and weapon orb, so the height sweep and OnEnemyClear find them
        /// here.
        /// </summary>
        public GameObject m_LandStage;

        public GameObject m_WeaponTmpl;

        /// <summary>
        /// A weapon orb appears on every m_GemInterval-th row that holds platforms, tested with
        /// exact equality against m_GemCounter.
        /// </summary>
        public int m_GemInterval = 4;

        private int m_GemCounter;

        /// <summary>
        /// Rows keep being added, one per frame, while m_LaneTop is below this transform's height.
        /// </summary>
        public Transform m_LandSpawn;

        public Transform m_LandTrash;

        /// <summary>
        /// Gives the x at which weapon orbs enter.
        /// </summary>
        public Transform m_RightWall;

        /// <summary>
        /// Its height is the cutoff in OnEnemyClear: only platform enemies below it are killed.
        /// </summary>
        public Transform m_LeftWall;

        /// <summary>
        /// m_Lane1 and m_Lane3 bound the play width: half platforms put their "Right" marker on
        /// m_Lane1's x or their "Left" marker on m_Lane3's x, and the lanes' heights set
        /// m_LaneSpace.
        /// </summary>
        public Transform m_Lane1;

        public Transform m_Lane2;

        public Transform m_Lane3;

        /// <summary>
        /// Enemies per platform per game unit; the row quota is m_GameUnit * m_EnemyLot * platforms
        /// placed.
        /// </summary>
        public int m_EnemyLot = 2;

        /// <summary>
        /// The 0.25 and 0.75 constants serve both as fractions of a platform's width, bounding
        /// where enemies stand, and as fractions of m_LaneSpace when stacking circles.
        /// </summary>
        private const float C_ENEMY_POST_LEFT = 0.25f;

        private const float C_ENEMY_POST_RIGHT = 0.75f;

        private const float C_ENEMY_MOVE_RANGE = 0.5f;

        public GameController m_GameController;

        /// <summary>
        /// Height of the highest row or piece built so far; each row, obstacle and boss piece
        /// advances it by multiples of m_LaneSpace.
        /// </summary>
        private float m_LaneTop;

        private float m_LaneSpace;

        /// <summary>
        /// Normal rows still to build before the next full-width platform; obstacle rows do not
        /// count it down.
        /// </summary>
        private int m_GroundSpawn;

        private const int C_GROUND_UPPER = 6;

        private const int C_GROUND_LOWER = 4;

        /// <summary>
        /// Layout of the current row: 1 and 3 are single sides and 2 is both, matching the C_SIDE
        /// constants; obstacle rows also set it so the next row follows on from them.
        /// </summary>
        private int m_SideSpawn;

        private const int C_SIDE_LEFT = 1;

        private const int C_SIDE_RIGHT = 3;

        private const int C_SIDE_CENTER = 2;

        /// <summary>
        /// Platforms placed in the current row, at most two, filled from index 0 and read only up
        /// to that row's count.
        /// </summary>
        private GameObject[] m_StageNext;

        /// <summary>
        /// Counts consecutive single-side rows; at 2 the next normal row is forced to both sides,
        /// and obstacle rows set it to 2 directly.
        /// </summary>
        private int m_SideSingle;

        /// <summary>
        /// m_TurbinCounter counts down on each non-full-width row and an obstacle row comes when it
        /// passes zero; e.g. 2 gives two normal rows, then one obstacle row.
        /// </summary>
        public int m_TurbinInterval = 2;

        private int m_TurbinCounter;

        /// <summary>
        /// Keeps the game-over clear in Update to a single run.
        /// </summary>
        private bool m_StageClear;

        private void Start()
        {
            // Example: m_Lane1 at y 0 and m_Lane3 at y 4 give m_LaneSpace 2 and a starting
            // m_LaneTop of 5.5, so the first row is built at 7.5.
            this.m_LaneSpace = (this.m_Lane3.position.y - this.m_Lane1.position.y) / 2f;
            this.m_LaneTop = this.m_Lane3.position.y + this.m_LaneSpace * C_ENEMY_POST_RIGHT;
            // Integer Random.Range excludes its upper bound, so this is 4 or 5.
            this.m_GroundSpawn = UnityEngine.Random.Range(C_GROUND_LOWER, C_GROUND_UPPER);
            this.m_SideSpawn = C_SIDE_RIGHT;
            this.m_StageNext = new GameObject[2];
            this.m_TurbinCounter = this.m_TurbinInterval;
        }

        private void Update()
        {
            // GAME_CONGA stops all building; the clear runs only on the first such frame.
            if (this.m_GameController.gameState == GameController.GAME_CONGA)
            {
                if (!this.m_StageClear)
                {
                    this.OnEnemyClear();
                    this.m_StageClear = true;
                }
                return;
            }
            // m_StageState is a sweep request from m_GameController: platforms below
            // m_StageTrash's height are destroyed along with everything parented to them, walking
            // children backward by index, and the flag is cleared so each request sweeps once.
            if (this.m_GameController.m_StageState)
            {
                if (this.m_LandStage.transform.childCount > 0)
                {
                    for (int i = this.m_LandStage.transform.childCount - 1; i >= 0; i--)
                    {
                        if (this.m_LandStage.transform.GetChild(i).position.y < this.m_GameController.m_StageTrash.y)
                        {
                            UnityEngine.Object.Destroy(this.m_LandStage.transform.GetChild(i).gameObject);
                        }
                    }
                }
                this.m_GameController.m_StageState = false;
            }
            // Only one row per frame, so a large climb is caught up over several frames.
            if (this.m_LaneTop < this.m_LandSpawn.position.y)
            {
                this.m_LaneTop += this.m_LaneSpace;
                // Counts platforms placed in this row and multiplies the enemy quota; obstacle
                // rows leave it at 0, so they get no enemies, orbs or boss progress.
                int stageSize = 0;
                if (this.m_GroundSpawn <= 0)
                {
                    // Full-width row: the last template is shifted so its "Left" marker lands on
                    // m_Lane3's x, and the next row is forced to both sides.
                    Vector3 spawn = this.m_StageTmpl[this.m_StageTmpl.Length - 1].transform.position;
                    spawn.y = this.m_LaneTop;
                    GameObject stage = UnityEngine.Object.Instantiate<GameObject>(this.m_StageTmpl[this.m_StageTmpl.Length - 1], spawn, Quaternion.identity);
                    spawn.x += this.m_Lane3.position.x - stage.transform.Find("Left").position.x;
                    stage.transform.position = spawn;
                    stage.transform.parent = this.m_LandStage.transform;
                    this.m_StageNext[stageSize] = stage;
                    stageSize++;
                    this.m_GroundSpawn = UnityEngine.Random.Range(C_GROUND_LOWER, C_GROUND_UPPER);
                    this.m_SideSpawn = C_SIDE_CENTER;
                    this.m_SideSingle = 0;
                }
                else
                {
                    this.m_TurbinCounter--;
                    if (this.m_TurbinCounter < 0)
                    {
                        // Setting m_SideSingle to 2 forces the next normal row to both sides.
                        this.m_SideSingle = 2;
                        this.m_TurbinCounter = this.m_TurbinInterval;
                        // One or two obstacles, then a coin flip between circles and sliders.
                        int obstacleCount = UnityEngine.Random.Range(1, 3);
                        int side = 0;
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            // The first circle's side follows m_SideSpawn, random when the
                            // previous row had both sides; after that circles alternate sides.
                            if (this.m_SideSpawn == C_SIDE_CENTER)
                            {
                                side = UnityEngine.Random.Range(0, 2);
                            }
                            else if (this.m_SideSpawn == C_SIDE_RIGHT)
                            {
                                side = 1;
                            }
                            else if (this.m_SideSpawn == C_SIDE_LEFT)
                            {
                                side = 0;
                            }
                            for (int j = 0; j < obstacleCount; j++)
                            {
                                // Circles stack with growing gaps of 0.75 and then 1.3125
                                // m_LaneSpace; with m_LaneSpace 2 that is 1.5 then 2.625, plus 1.5
                                // after the loop.
                                this.m_LaneTop += this.m_LaneSpace * C_ENEMY_POST_RIGHT * (1f + j * C_ENEMY_POST_RIGHT);
                                Vector3 circle = this.m_CircleTmpl.transform.position;
                                circle.y = this.m_LaneTop;
                                if (side == 0)
                                {
                                    // 32% or 68% of the way from m_Lane3's x to m_Lane1's x, e.g.
                                    // -0.72 or 0.72 for lanes at -2 and 2; m_SideSpawn records the
                                    // side used last.
                                    circle.x = this.m_Lane3.position.x + (this.m_Lane1.position.x - this.m_Lane3.position.x) * 0.32f;
                                    side = 1;
                                    this.m_SideSpawn = C_SIDE_LEFT;
                                }
                                else
                                {
                                    circle.x = this.m_Lane3.position.x + (this.m_Lane1.position.x - this.m_Lane3.position.x) * 0.68f;
                                    side = 0;
                                    this.m_SideSpawn = C_SIDE_RIGHT;
                                }
                                GameObject circleObj = UnityEngine.Object.Instantiate<GameObject>(this.m_CircleTmpl, circle, Quaternion.identity);
                                circleObj.transform.parent = this.m_LandStage.transform;
                            }
                            this.m_LaneTop += this.m_LaneSpace * C_ENEMY_POST_RIGHT;
                        }
                        else
                        {
                            for (int k = 0; k < obstacleCount; k++)
                            {
                                // The first slider shares the current height; a second is raised
                                // one m_LaneSpace.
                                this.m_LaneTop += this.m_LaneSpace * k;
                                Vector3 slider = this.m_SliderTmpl.transform.position;
                                slider.y = this.m_LaneTop;
                                slider.x = (this.m_Lane1.position.x + this.m_Lane3.position.x) / 2f;
                                GameObject sliderObj = UnityEngine.Object.Instantiate<GameObject>(this.m_SliderTmpl, slider, Quaternion.identity);
                                // side is still 0 on entry here, so sliders take direction 1, then
                                // -1.
                                if (side == 0)
                                {
                                    sliderObj.GetComponent<SliderController>().m_Direct = 1;
                                    side = 1;
                                }
                                else
                                {
                                    sliderObj.GetComponent<SliderController>().m_Direct = -1;
                                    side = 0;
                                }
                                // Shifts the instance so its "Slider" child, not its pivot, sits
                                // at the midpoint between the lanes.
                                slider.x += (this.m_Lane1.position.x + this.m_Lane3.position.x) / 2f - sliderObj.transform.Find("Slider").position.x;
                                sliderObj.transform.position = slider;
                                sliderObj.transform.parent = this.m_LandStage.transform;
                            }
                            this.m_SideSpawn = C_SIDE_CENTER;
                        }
                    }
                    else
                    {
                        this.m_GroundSpawn--;
                        // A forced both-sides row comes first; otherwise layouts never jump
                        // straight between 1 and 3: from both sides anything may follow, from one
                        // side only that side or both.
                        if (this.m_SideSingle >= 2)
                        {
                            this.m_SideSpawn = C_SIDE_CENTER;
                            this.m_SideSingle = 0;
                        }
                        else if (this.m_SideSpawn == C_SIDE_CENTER)
                        {
                            this.m_SideSpawn = UnityEngine.Random.Range(C_SIDE_LEFT, C_SIDE_RIGHT + 1);
                        }
                        else if (this.m_SideSpawn == C_SIDE_RIGHT)
                        {
                            this.m_SideSpawn = UnityEngine.Random.Range(C_SIDE_CENTER, C_SIDE_RIGHT + 1);
                        }
                        else if (this.m_SideSpawn == C_SIDE_LEFT)
                        {
                            this.m_SideSpawn = UnityEngine.Random.Range(C_SIDE_LEFT, C_SIDE_CENTER + 1);
                        }
                        if (this.m_SideSpawn != C_SIDE_CENTER)
                        {
                            this.m_SideSingle++;
                        }
                        else
                        {
                            this.m_SideSingle = 0;
                        }
                        // Excludes the last, full-width template; the opposite half uses index
                        // Length - 2 - randomTmpl, so with five templates 0 pairs with 3 and 1 with 2.
                        int randomTmpl = UnityEngine.Random.Range(0, this.m_StageTmpl.Length - 1);
                        if (this.m_SideSpawn == C_SIDE_RIGHT || this.m_SideSpawn == C_SIDE_CENTER)
                        {
                            Vector3 spawnRight = this.m_StageTmpl[randomTmpl].transform.position;
                            spawnRight.y = this.m_LaneTop;
                            GameObject stageRight = UnityEngine.Object.Instantiate<GameObject>(this.m_StageTmpl[randomTmpl], spawnRight, Quaternion.identity);
                            // This half's "Right" marker is aligned to m_Lane1's x.
                            spawnRight.x += this.m_Lane1.position.x - stageRight.transform.Find("Right").position.x;
                            stageRight.transform.position = spawnRight;
                            stageRight.transform.parent = this.m_LandStage.transform;
                            this.m_StageNext[stageSize] = stageRight;
                            stageSize++;
                        }
                        if (this.m_SideSpawn == C_SIDE_LEFT || this.m_SideSpawn == C_SIDE_CENTER)
                        {
                            Vector3 spawnLeft = this.m_StageTmpl[this.m_StageTmpl.Length - 2 - randomTmpl].transform.position;
                            spawnLeft.y = this.m_LaneTop;
                            GameObject stageLeft = UnityEngine.Object.Instantiate<GameObject>(this.m_StageTmpl[this.m_StageTmpl.Length - 2 - randomTmpl], spawnLeft, Quaternion.identity);
                            spawnLeft.x += this.m_Lane3.position.x - stageLeft.transform.Find("Left").position.x;
                            stageLeft.transform.position = spawnLeft;
                            stageLeft.transform.parent = this.m_LandStage.transform;
                            this.m_StageNext[stageSize] = stageLeft;
                            stageSize++;
                        }
                    }
                }
                if (stageSize > 0)
                {
                    // Row enemy quota, also added to the game's total spawn count; e.g. m_GameUnit
                    // 1, m_EnemyLot 2 and two platforms give 4.
                    int enemyLot = this.m_GameController.m_GameUnit * this.m_EnemyLot * stageSize;
                    this.m_GameController.m_TtlSpawn += enemyLot;
                    for (int l = 0; l < stageSize; l++)
                    {
                        // Each platform may first get a standing enemy on a coin flip, which uses
                        // up one of the quota.
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            enemyLot--;
                            int randomEnemy = UnityEngine.Random.Range(0, this.m_EnemyTmpl.Length);
                            // Width from the platform's markers; enemies stand 25% to 75% of it
                            // from "Left", so a width of 4 gives offsets 1 to 3.
                            float size = Mathf.Abs(this.m_StageNext[l].transform.Find("Right").position.x - this.m_StageNext[l].transform.Find("Left").position.x);
                            Vector3 post = this.m_StageNext[l].transform.Find("Left").position;
                            post.x += UnityEngine.Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * size;
                            if (randomEnemy != C_ENEMY_TYPE_SAW)
                            {
                                if (randomEnemy == C_ENEMY_TYPE_TURRET)
                                {
                                    Vector3 turret = this.m_EnemyTmpl[randomEnemy].transform.position;
                                    turret.y = post.y;
                                    turret.x = post.x;
                                    GameObject turretObj = UnityEngine.Object.Instantiate<GameObject>(this.m_EnemyTmpl[randomEnemy], turret, Quaternion.identity);
                                    turretObj.transform.parent = this.m_StageNext[l].transform;
                                }
                            }
                            else
                            {
                                Vector3 saw = this.m_EnemyTmpl[randomEnemy].transform.position;
                                saw.y = post.y;
                                saw.x = post.x;
                                GameObject sawObj = UnityEngine.Object.Instantiate<GameObject>(this.m_EnemyTmpl[randomEnemy], saw, Quaternion.identity);
                                sawObj.transform.parent = this.m_StageNext[l].transform;
                            }
                        }
                    }
                    // The remaining quota goes to m_Enemy2Tmpl entries on randomly chosen
                    // platforms of this row, so one platform may get several.
                    if (enemyLot > 0)
                    {
                        for (int m = 0; m < enemyLot; m++)
                        {
                            int randomEnemyKind = UnityEngine.Random.Range(0, this.m_Enemy2Tmpl.Length);
                            int spawnStage = UnityEngine.Random.Range(0, stageSize);
                            float size = Mathf.Abs(this.m_StageNext[spawnStage].transform.Find("Right").position.x - this.m_StageNext[spawnStage].transform.Find("Left").position.x);
                            Vector3 post = this.m_StageNext[spawnStage].transform.Find("Left").position;
                            switch (randomEnemyKind)
                            {
                                case C_ENEMY_TYPE_NINJA:
                                    {
                                        Vector3 ninja = this.m_Enemy2Tmpl[randomEnemyKind].transform.position;
                                        ninja.y = post.y;
                                        ninja.x = post.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * size;
                                        GameObject ninjaObj = UnityEngine.Object.Instantiate<GameObject>(this.m_Enemy2Tmpl[randomEnemyKind], ninja, Quaternion.identity);
                                        ninjaObj.transform.parent = this.m_StageNext[spawnStage].transform;
                                        break;
                                    }
                                case C_ENEMY_TYPE_ROBOT:
                                    {
                                        Vector3 robot = this.m_Enemy2Tmpl[randomEnemyKind].transform.position;
                                        robot.y = post.y;
                                        // Robots start at the 25% point and patrol between 25% and
                                        // 75%; "Left" at x -2 with width 4 gives a start and left
                                        // post of -1 and a right post of 1.
                                        robot.x = post.x + size * C_ENEMY_POST_LEFT;
                                        GameObject robotObj = UnityEngine.Object.Instantiate<GameObject>(this.m_Enemy2Tmpl[randomEnemyKind], robot, Quaternion.identity);
                                        robotObj.GetComponent<SpiderController>().m_RightPost = post.x + size * C_ENEMY_POST_RIGHT;
                                        robotObj.GetComponent<SpiderController>().m_LeftPost = post.x + size * C_ENEMY_POST_LEFT;
                                        robotObj.transform.parent = this.m_StageNext[spawnStage].transform;
                                        break;
                                    }
                                case C_ENEMY_TYPE_RIFLE:
                                    {
                                        Vector3 rifle = this.m_Enemy2Tmpl[randomEnemyKind].transform.position;
                                        rifle.y = post.y;
                                        rifle.x = post.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * size;
                                        GameObject rifleObj = UnityEngine.Object.Instantiate<GameObject>(this.m_Enemy2Tmpl[randomEnemyKind], rifle, Quaternion.identity);
                                        rifleObj.GetComponent<RifleController>().m_RightPost = post.x + size * C_ENEMY_POST_RIGHT;
                                        rifleObj.GetComponent<RifleController>().m_LeftPost = post.x + size * C_ENEMY_POST_LEFT;
                                        rifleObj.transform.parent = this.m_StageNext[spawnStage].transform;
                                        break;
                                    }
                                case C_ENEMY_TYPE_BLADE:
                                    {
                                        Vector3 blade = this.m_Enemy2Tmpl[randomEnemyKind].transform.position;
                                        // Blade enemies start in the first quarter and get the
                                        // platform's own "Left" and "Right" transforms as posts
                                        // instead of fixed x values.
                                        blade.x = post.x + UnityEngine.Random.Range(0f, C_ENEMY_POST_LEFT) * size;
                                        blade.y = post.y;
                                        GameObject bladeObj = UnityEngine.Object.Instantiate<GameObject>(this.m_Enemy2Tmpl[randomEnemyKind], blade, Quaternion.identity);
                                        bladeObj.GetComponent<BladeManController>().m_RightPost = this.m_StageNext[spawnStage].transform.Find("Right");
                                        bladeObj.GetComponent<BladeManController>().m_LeftPost = this.m_StageNext[spawnStage].transform.Find("Left");
                                        bladeObj.transform.parent = this.m_StageNext[spawnStage].transform;
                                        break;
                                    }
                            }
                        }
                    }
                    // Orb and boss counters advance only on rows that placed platforms.
                    this.m_GemCounter++;
                    if (this.m_GemCounter == this.m_GemInterval)
                    {
                        this.m_GemCounter = 0;
                        Vector3 weapon = this.m_WeaponTmpl.transform.position;
                        weapon.x = this.m_RightWall.position.x;
                        weapon.y = this.m_Lane3.position.y;
                        // Target stage 10 routes a clear gem dropped by this orb back to this
                        // controller's OnEnemyClear.
                        GameObject weaponObj = UnityEngine.Object.Instantiate<GameObject>(this.m_WeaponTmpl, weapon, Quaternion.identity);
                        weaponObj.GetComponent<SphereController>().m_TargetStage = LevelController.C_STAGE_TURBIN;
                        weaponObj.transform.parent = this.m_LandStage.transform;
                    }
                    this.m_BossCounter++;
                    if (this.m_BossCounter > this.m_BossInterval)
                    {
                        // Boss section, built in the same frame and four m_LaneSpace tall: a
                        // full-width floor with the boss on it, two inactive lift platforms above,
                        // then a full-width top.
                        this.m_LaneTop += this.m_LaneSpace;
                        Vector3 spawn = this.m_StageTmpl[this.m_StageTmpl.Length - 1].transform.position;
                        spawn.y = this.m_LaneTop;
                        GameObject stage = UnityEngine.Object.Instantiate<GameObject>(this.m_StageTmpl[this.m_StageTmpl.Length - 1], spawn, Quaternion.identity);
                        spawn.x += this.m_Lane3.position.x - stage.transform.Find("Left").position.x;
                        stage.transform.position = spawn;
                        stage.transform.parent = this.m_LandStage.transform;
                        Vector3 boss = this.m_BossTmpl.transform.position;
                        boss.y = this.m_LaneTop;
                        boss.x = (this.m_Lane1.position.x + this.m_Lane3.position.x) / 2f;
                        GameObject bossObj = UnityEngine.Object.Instantiate<GameObject>(this.m_BossTmpl, boss, Quaternion.identity);
                        // Moves the boss so its "Spawn" child, not its pivot, sits at the floor
                        // height.
                        boss.y += this.m_LaneTop - bossObj.transform.Find("Spawn").position.y;
                        bossObj.transform.position = boss;
                        bossObj.transform.SendMessage("SetTargetStage", LevelController.C_STAGE_TURBIN);
                        // Bosses hang under this object instead of m_LandStage, so the height
                        // sweep skips them and OnEnemyClear's second pass reaches them.
                        bossObj.transform.parent = base.transform;
                        GameObject[] bossLift = new GameObject[2];
                        this.m_LaneTop += this.m_LaneSpace;
                        spawn = this.m_StageTmpl[0].transform.position;
                        spawn.y = this.m_LaneTop;
                        stage = UnityEngine.Object.Instantiate<GameObject>(this.m_StageTmpl[0], spawn, Quaternion.identity);
                        spawn.x += this.m_Lane3.position.x - stage.transform.Find("Left").position.x;
                        stage.transform.position = spawn;
                        stage.transform.parent = this.m_LandStage.transform;
                        // Lift platforms start inactive and are passed to the boss through
                        // SetLiftStage as a two-element array, lower one first.
                        stage.SetActive(false);
                        bossLift[0] = stage;
                        this.m_LaneTop += this.m_LaneSpace;
                        spawn = this.m_StageTmpl[0].transform.position;
                        spawn.y = this.m_LaneTop;
                        stage = UnityEngine.Object.Instantiate<GameObject>(this.m_StageTmpl[0], spawn, Quaternion.identity);
                        spawn.x += this.m_Lane3.position.x - stage.transform.Find("Left").position.x;
                        stage.transform.position = spawn;
                        stage.transform.parent = this.m_LandStage.transform;
                        stage.SetActive(false);
                        bossLift[1] = stage;
                        bossObj.transform.SendMessage("SetLiftStage", bossLift);
                        this.m_LaneTop += this.m_LaneSpace;
                        spawn = this.m_StageTmpl[this.m_StageTmpl.Length - 1].transform.position;
                        spawn.y = this.m_LaneTop;
                        stage = UnityEngine.Object.Instantiate<GameObject>(this.m_StageTmpl[this.m_StageTmpl.Length - 1], spawn, Quaternion.identity);
                        spawn.x += this.m_Lane3.position.x - stage.transform.Find("Left").position.x;
                        stage.transform.position = spawn;
                        stage.transform.parent = this.m_LandStage.transform;
                        this.m_BossCounter = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Calls OnEnemyDead(100) on every "Bazoka"-tagged enemy on a platform below m_LeftWall's
        /// height, then on every "Bazoka"-tagged direct child of this object whatever its height;
        /// inner lists are walked backward so removals during the loop do not shift unvisited
        /// indices.
        /// </summary>
        public void OnEnemyClear()
        {
            if (this.m_LandStage.transform.childCount > 0)
            {
                for (int i = 0; i < this.m_LandStage.transform.childCount; i++)
                {
                    if (this.m_LandStage.transform.GetChild(i).childCount > 0)
                    {
                        for (int j = this.m_LandStage.transform.GetChild(i).childCount - 1; j >= 0; j--)
                        {
                            if (this.m_LandStage.transform.GetChild(i).GetChild(j).tag == "Bazoka" && this.m_LandStage.transform.GetChild(i).GetChild(j).position.y < this.m_LeftWall.position.y)
                            {
                                this.m_LandStage.transform.GetChild(i).GetChild(j).GetComponent<EnemyController>().OnEnemyDead(100);
                            }
                        }
                    }
                }
            }
            if (base.transform.childCount > 0)
            {
                for (int k = base.transform.childCount - 1; k >= 0; k--)
                {
                    if (base.transform.GetChild(k).tag == "Bazoka")
                    {
                        base.transform.GetChild(k).GetComponent<EnemyController>().OnEnemyDead(100);
                    }
                }
            }
        }
    }
}
