/*
 * Builds the jungle stage as it runs. Each frame, a lane marker that has passed left of the spawn
 * line either skips ahead by a random gap or gets a new platform. A new platform is filled with
 * enemies, its budget is added to the game's spawn total, and it is parented under m_LandStage.
 * The marker then moves to the platform's right end, so the next platform follows on from it.
 * Every m_GemInterval platforms a weapon sphere appears, and a boss spawns once more than
 * m_BossInterval platforms have been placed. Children of m_LandStage are destroyed once their
 * position passes left of m_LandTrash. When the game enters GAME_CONGA, enemies are cleared once.
 */
using UnityEngine;

namespace Jungle
{
    public class JungleController : MonoBehaviour
    {
        public GameObject[] m_StageTmpl;
        public int[] m_TileSpawn;               // ステージ幅。スポーンが増えるとジェム登場する。
        public GameObject m_BossTmpl;
        public int m_BossInterval;              // 広場の間隔（マスへ）。ボスが上に登場。
        private int m_BossCounter;              // カウント。1マスに通るごとに＋１。

        private const int C_ENEMY_TYPE_WEB = 0;                 // 上にいる敵1。位置を指定して出現させる。
        private const int C_ENEMY_TYPE_FLAME = 1;               // 上にいる敵2。
        public GameObject[] m_EnemyTmpl;
        public GameObject[] m_Enemy2Tmpl;

        private const int C_ENEMY_TYPE_RUNNER = 2;
        private const int C_ENEMY_TYPE_SPIDER = 1;              // 蜘蛛。
        private const int C_ENEMY_TYPE_RIFLE = 0;               // 小銃兵。
        private const int C_ENEMY_TYPE_NINJA = 3;               // 忍者。
        private const int C_ENEMY_TYPE_BLADE = 4;               // 草刈。
        //ほかの敵「中間」にも出現させる。
        public GameObject m_LandStage;
        public GameObject m_WeaponTmpl;
        public Transform m_BossSpawn;                           // ボス登場場所。
        public Transform m_LandSpawn;
        public Transform m_LandTrash;
        public Transform m_RightWall;                           // 右端（ステージ自動生成用）
        public int m_GemInterval = 3;                           // ジェム出現間隔。
        public Transform[] m_LaneStage;                         // ステージ値。３つある。ステージ３
        private int m_GemCounter;                               // ジェム出現のステージカウンター。

        private const float C_ENEMY_POST_LEFT = 0.1f;			// 地面の左から１０%まで。
        private const float C_ENEMY_POST_RIGHT = 0.75f;			// 地面の左から７５%まで。
        private const float C_ENEMY_MOVE_RANGE = 0.5f;			// 移動範囲＊２。
        private const int C_LANE_SIZE = 3;                      // 最大での段幅。

        private GameController m_GameController;
        private float m_JumpSpace;
        private bool m_StageClear;

        // Start is called before the first frame update
        void Start()
        {
            m_GameController = GameObject.Find("GameView").GetComponent<GameController>();
            // The jump space is the x distance between the last and the second lane markers, so
            // m_LaneStage needs at least C_LANE_SIZE entries. Every gap, skip and ground width
            // below is a multiple of it.
            m_JumpSpace = Mathf.Abs(m_LaneStage[C_LANE_SIZE - 1].position.x - m_LaneStage[1].transform.position.x);
        }

        // Update is called once per frame
        void Update()
        {
            // m_StageClear makes the clear run only once. This branch always returns, so no more
            // platforms are built after it.
            if (m_GameController.gameState == GameController.GAME_CONGA)
            {
                if (!m_StageClear)
                {
                    OnEnemyClear();
                    m_StageClear = true;
                }
                return;
            }

            // 画面外にあるステージを削除する。
            if (m_LandStage.transform.childCount > 0)
            {
                // Each child is judged by its own root position. This covers platforms and also
                // the gem spheres parented here.
                for (int i = m_LandStage.transform.childCount - 1; i >= 0; i--)
                {
                    if (m_LandStage.transform.GetChild(i).position.x < m_LandTrash.position.x)
                    {
                        Destroy(m_LandStage.transform.GetChild(i).gameObject);
                    }
                }
            }

            // ------------------------------------------------
            // 地につく前にジェム或は装備武器を出現。
            // ------------------------------------------------

            // 足場。	
            for (int i = 0; i < m_LaneStage.Length; i++)
            {
                // 画面内にあるステージ。
                if (m_LaneStage[i].transform.position.x < m_LandSpawn.position.x)
                {
                    // The int overload of Random.Range excludes its upper bound, so period is 0 to
                    // 3 and a gap is chosen about one time in four.
                    float period = Random.Range(0, 4);
                    if (period == 0)
                    {
                        Vector3 post = m_LaneStage[i].transform.position;
                        // Range(1, 3) gives 1 or 2 jump spaces. On this pass no platform is
                        // placed, and no enemy, gem or boss counter changes.
                        post.x += m_JumpSpace * Random.Range(1, 3);
                        m_LaneStage[i].transform.position = post;
                    }
                    else
                    {
                        // ステージ（足場）を出現。
                        int land = Random.Range(0, m_StageTmpl.Length);

                        // m_TileSpawn is indexed in step with m_StageTmpl, so it needs one entry
                        // for every template. Lane 0 reads it as well, even though it builds its
                        // own ground.
                        int tilewidth = m_TileSpawn[land];
                        // 発動位置。
                        Vector3 post = m_LaneStage[i].position;
                        post.x += m_JumpSpace;
                        // A platform never starts left of m_RightWall, so a marker that has fallen
                        // behind jumps to the wall instead of placing platforms behind it.
                        if (post.x < m_RightWall.position.x)
                        {
                            post.x = m_RightWall.position.x;
                        }
                        // 地面ステージはサイズが自由自在だから画面幅を出せるため分けた。
                        GameObject stage = null;
                        // Lane 0 is the ground: an empty object whose Left and Right children are
                        // 3 or 4 jump spaces apart, so a jump space of 2 gives a width of 6 or 8.
                        // Other lanes instantiate the chosen template, which must have Left and
                        // Right children.
                        if (i == 0)
                        {
                            stage = new GameObject("Ground");
                            stage.transform.position = post;

                            GameObject id = new GameObject("Left");
                            id.transform.position = post;
                            id.transform.parent = stage.transform;
                            id = new GameObject("Right");
                            Vector3 tpost = post;
                            tpost.x += m_JumpSpace * Random.Range(3, 5);
                            id.transform.position = tpost;
                            id.transform.parent = stage.transform;
                        }
                        else
                        {
                            stage = Instantiate(m_StageTmpl[land], post, Quaternion.identity);
                        }

                        // 左から右の長さを取得して置く。
                        float stageWidth = stage.transform.Find("Right").position.x - stage.transform.Find("Left").position.x;
                        // sstage is the platform's Left point. Enemy x positions are offsets from
                        // it, and most enemies stand at its y.
                        Vector3 sstage = stage.transform.Find("Left").position;

                        // ----------------------------------------
                        // 敵の出現。
                        // 中間。
                        int enemyCount = m_GameController.m_GameUnit * tilewidth;
                        // The budget is m_GameUnit times the tile width, e.g. 2 × 3 = 6, and all
                        // of it goes into the game's total. The coin-flip enemy below is extra and
                        // is not counted.
                        m_GameController.m_TtlSpawn += enemyCount;

                        // Only lane 1 with the last template spends one of the budgeted enemies on
                        // a fixed enemy from m_EnemyTmpl index 0. It is placed between 10% and 75%
                        // of the width, so a width of 10 puts it 1 to 7.5 right of the Left point.
                        if (i == 1 && land == (m_StageTmpl.Length - 1))
                        {
                            // ステージ。
                            --enemyCount;
                            int ei = C_ENEMY_TYPE_RIFLE;
                            Vector3 epos = m_EnemyTmpl[ei].transform.position;
                            epos.x = sstage.x + Random.Range(C_ENEMY_POST_LEFT * stageWidth, C_ENEMY_POST_RIGHT * stageWidth);
                            epos.y = sstage.y;
                            GameObject enemy = Instantiate(m_EnemyTmpl[ei], epos, Quaternion.identity);
                            enemy.transform.parent = stage.transform;
                        }
                        // Separately, any platform has a one-in-two chance of an extra enemy from
                        // m_EnemyTmpl index 1, placed in the same 10%–75% band.
                        if (Random.Range(0, 2) == 0)
                        {
                            int ei = C_ENEMY_TYPE_SPIDER;
                            Vector3 epos = m_EnemyTmpl[ei].transform.position;
                            epos.x = sstage.x + Random.Range(C_ENEMY_POST_LEFT * stageWidth, C_ENEMY_POST_RIGHT * stageWidth);
                            epos.y = sstage.y;
                            GameObject enemy = Instantiate(m_EnemyTmpl[ei], epos, Quaternion.identity);
                            enemy.transform.parent = stage.transform;
                        }

                        if (enemyCount > 0)
                        {
                            for (int j = 0; j < enemyCount; j++)
                            {
                                // The type indexes m_Enemy2Tmpl, so its order must match the type
                                // constants. With fewer than five templates the higher cases never
                                // occur, and an index that has no case spawns nothing.
                                int enemyType = Random.Range(0, m_Enemy2Tmpl.Length);
                                Vector3 pos = m_Enemy2Tmpl[enemyType].transform.position;
                                switch (enemyType)
                                {
                                    case C_ENEMY_TYPE_RIFLE:
                                        pos.x = sstage.x + Random.Range(0.0f, C_ENEMY_POST_LEFT * stageWidth);
                                        pos.y = sstage.y;
                                        GameObject rifle = Instantiate(m_Enemy2Tmpl[enemyType], pos, Quaternion.identity);
                                        RifleController riflescript = rifle.GetComponent<RifleController>();
                                        // Patrol bounds run from the spawn point to half the
                                        // platform width to its right. With the Left point at 20,
                                        // a width of 10 and an offset of 0.5, the range is 20.5 to
                                        // 25.5.
                                        riflescript.m_RightPost = pos.x + stageWidth * 0.5f;
                                        riflescript.m_LeftPost = pos.x;
                                        rifle.transform.parent = stage.transform;
                                        break;
                                    case C_ENEMY_TYPE_NINJA:
                                        //位置。
                                        pos.x = sstage.x + Random.Range(C_ENEMY_POST_LEFT * stageWidth, C_ENEMY_POST_RIGHT * stageWidth);
                                        // 作った忍者だけはジャンプ床を検知して自動的に歩かないための処理。
                                        GameObject ninja = Instantiate(m_Enemy2Tmpl[enemyType], pos, Quaternion.identity);
                                        // After spawning, the enemy is shifted so that its
                                        // JumpCheck child, not its pivot, sits at the platform's
                                        // y. A pivot at 1 with JumpCheck at 0.6 and a platform y
                                        // of -2 gives 1 + (-2 - 0.6) = -1.6.
                                        pos.y += sstage.y - ninja.transform.Find("JumpCheck").position.y;
                                        ninja.transform.position = pos;

                                        ninja.transform.parent = stage.transform;
                                        break;
                                    case C_ENEMY_TYPE_SPIDER:
                                        pos.x = sstage.x + Random.Range(0.0f, C_ENEMY_POST_LEFT * stageWidth);
                                        pos.y = sstage.y;
                                        GameObject spider = Instantiate(m_Enemy2Tmpl[enemyType], pos, Quaternion.identity);
                                        SpiderController runscript = spider.GetComponent<SpiderController>();
                                        // These are the same bounds as the rifle case: from the
                                        // spawn point to half a width to its right.
                                        runscript.m_RightPost = pos.x + stageWidth * 0.5f;
                                        runscript.m_LeftPost = pos.x;
                                        spider.transform.parent = stage.transform;
                                        break;
                                    case C_ENEMY_TYPE_RUNNER:
                                        pos.x = sstage.x + Random.Range(0.0f, C_ENEMY_POST_LEFT * stageWidth);

                                        GameObject runner = Instantiate(m_Enemy2Tmpl[enemyType], pos, Quaternion.identity);
                                        pos.y += sstage.y - runner.transform.Find("JumpCheck").position.y;
                                        runner.transform.position = pos;

                                        // Runners are parented to this controller, not to the
                                        // platform, so the cleanup of m_LandStage does not reach
                                        // them. Only OnEnemyClear's loop over this object's own
                                        // children does.
                                        runner.transform.parent = this.transform;
                                        break;
                                    case C_ENEMY_TYPE_BLADE:
                                        //位置。
                                        pos.x = sstage.x + Random.Range(0.0f, C_ENEMY_POST_LEFT) * stageWidth;
                                        pos.y = sstage.y;

                                        GameObject blade = Instantiate(m_Enemy2Tmpl[enemyType], pos, Quaternion.identity);
                                        BladeManController bladeManController = blade.GetComponent<BladeManController>();
                                        // This enemy is given the platform's Left and Right
                                        // transforms themselves, not fixed x values.
                                        bladeManController.m_RightPost = stage.transform.Find("Right");
                                        bladeManController.m_LeftPost = stage.transform.Find("Left");

                                        blade.transform.parent = stage.transform;
                                        break;
                                }
                            }
                        }
                        // ----------------------------------------
                        // ジェムの出現。
                        m_GemCounter++;
                        // With m_GemInterval at 3, platforms 3, 6, 9 and so on each produce a
                        // sphere. Ground platforms count, but gap skips do not.
                        if (m_GemCounter == m_GemInterval)
                        {
                            // カウンター消す。
                            m_GemCounter = 0;
                            // 配置。
                            Vector3 post1 = m_WeaponTmpl.transform.position;
                            post1.x = m_LandSpawn.position.x;
                            // The sphere appears at the spawn line, at the height of a random
                            // non-ground lane, because Range(1, Length) leaves out index 0.
                            post1.y = m_LaneStage[Random.Range(1, m_LaneStage.Length)].position.y;

                            // 出現。
                            GameObject jewel = Instantiate(m_WeaponTmpl, post1, Quaternion.identity);
                            SphereController jscript = jewel.GetComponent<SphereController>();
                            jscript.m_TargetStage = LevelController.C_STAGE_JUNGLE;
                            jewel.transform.parent = m_LandStage.transform;
                        }

                        // ------------------------------------------
                        // ジャンプ足場はこちら。
                        stage.transform.parent = m_LandStage.transform;
                        // The marker moves to start plus width, so the next platform on this lane
                        // begins one jump space beyond this one.
                        post.x += stageWidth;
                        m_LaneStage[i].position = post;

                        // ------------------------------------------
                        // ラスボス出現間隔を決める。
                        m_BossCounter++;
                        // The check is strictly greater, so with an interval of 10 the boss
                        // appears on the 11th platform, counting every lane together. It takes the
                        // x of m_BossSpawn and the template's own y.
                        if (m_BossCounter > m_BossInterval)
                        {
                            Vector3 pos = m_BossTmpl.transform.position;
                            pos.x = m_BossSpawn.position.x;

                            GameObject boss = Instantiate(m_BossTmpl, pos, Quaternion.identity);

                            boss.transform.SendMessage("SetTargetStage", LevelController.C_STAGE_JUNGLE);
                            boss.transform.parent = this.transform;

                            m_BossCounter = 0;
                        }
                    }
                }
            }

        }

        public void OnEnemyClear()
        {
            // Jungleの敵。
            if (m_LandStage.transform.childCount > 0)
            {
                // Only the direct children of each platform are checked, from the last one down,
                // and each one tagged Bazoka gets OnEnemyDead(100).
                for (int i = 0; i < m_LandStage.transform.childCount; i++)
                {
                    if (m_LandStage.transform.GetChild(i).childCount > 0)
                    {
                        for (int j = m_LandStage.transform.GetChild(i).childCount - 1; j >= 0; j--)
                        {
                            if (m_LandStage.transform.GetChild(i).GetChild(j).tag == "Bazoka")
                            {
                                m_LandStage.transform.GetChild(i).GetChild(j).GetComponent<EnemyController>().OnEnemyDead(100);

                            }
                        }
                    }
                }
            }
            // 自分の子にある敵。
            if (this.transform.childCount > 0)
            {
                // This covers runners and bosses parented to this object, as long as they carry
                // the Bazoka tag.
                for (int i = this.transform.childCount - 1; i >= 0; i--)
                {
                    if (this.transform.GetChild(i).tag == "Bazoka")
                    {
                        this.transform.GetChild(i).GetComponent<EnemyController>().OnEnemyDead(100);
                    }
                }
            }
        }
    }
}
