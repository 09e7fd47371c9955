/*
 * Builds an endless city level by laying platform segments on several lanes and filling them with
 * enemies, weapon pickups and periodic bosses. Each m_LaneStage transform marks where its lane's
 * next segment starts. Once a marker falls left of m_LandSpawn, Update either leaves a gap or
 * builds a segment there, fills it with enemies from two template arrays, and moves the marker by
 * the segment's width. Segments are parented under m_LandStage and destroyed once they fall left
 * of m_LandTrash. When GameController enters GAME_CONGA, generation stops for good and
 * OnEnemyClear runs a single time.
 */
using UnityEngine;

namespace City
{
    public class CityController : MonoBehaviour
    {

        /// <summary>
        /// After every m_GemInterval segments, counted across all lanes, one weapon sphere is
        /// spawned; m_GemCounter counts up to this value and resets.
        /// </summary>
        public int m_GemInterval = 3;

        public GameObject[] m_StageTmpl;
        public GameObject[] m_DustTmpl;
        public GameObject m_BossTmpl;
        /// <summary>
        /// A boss appears once more than m_BossInterval segments have been built; an interval of 5
        /// means the sixth segment.
        /// </summary>
        public int m_BossInterval;
        int m_BossCounter;

        /// <summary>
        /// These are indexes into m_EnemyTmpl.
        /// </summary>
        const int C_ENEMY_TYPE_BAKA= 2;
        const int C_ENEMY_TYPE_FLAME = 3;
        const int C_ENEMY_TYPE_BAZO = 1;
        const int C_ENEMY_TYPE_HOLE = 0;
        public GameObject[] m_EnemyTmpl;
        public GameObject[] m_Enemy2Tmpl;
        /// <summary>
        /// These are indexes into m_Enemy2Tmpl; the switch below matches on them, so the array
        /// order must follow these values.
        /// </summary>
        const int C_ENEMY_TYPE_RUNNER = 1;
        const int C_ENEMY_TYPE_RIDER = 0;
        const int C_ENEMY_TYPE_NINJA = 2;
        const int C_ENEMY_TYPE_RIFLE = 3;
        const int C_ENEMY_TYPE_BLADE = 4;
        public GameObject m_LandStage;
        public GameObject m_WeaponTmpl;
        public Transform m_BossSpawn;
        public Transform m_LandSpawn;
        public Transform m_LandTrash;
        public Transform m_RightWall;
        public Transform[] m_LaneStage;
        int m_GemCounter;
        /// <summary>
        /// Enemies per game unit per segment; the planned total is m_GameUnit * m_EnemyLot, so 2
        /// units with a lot of 2 gives 4.
        /// </summary>
        public int m_EnemyLot = 2;
        /// <summary>
        /// Fractions of a segment's width used to place enemies; most land between 10% and 75% from
        /// its left end.
        /// </summary>
        const float C_ENEMY_POST_LEFT = .1f;
        const float C_ENEMY_POST_RIGHT = .75f;
        const float C_ENEMY_MOVE_RANGE = .5f;

        const int C_LANE_SIZE = 3;

        public GameController m_GameController;
        float m_JumpSpace;
        bool m_StageClear;
        void Start()
        {
            // Needs at least three lane markers. The starting x distance between markers 1 and 2
            // becomes the spacing unit for gaps, segment offsets and ground width.
            m_JumpSpace = Mathf.Abs(m_LaneStage[2].position.x - m_LaneStage[1].transform.position.x);
        }

        // Update is called once per frame
        void Update()
        {
            // In conga, enemies are cleared once, and every later frame returns before any land
            // work.
            if (m_GameController.gameState == GameController.GAME_CONGA)
            {
                if (!m_StageClear)
                {
                    OnEnemyClear();
                    m_StageClear = true;
                }
                return;
            }
            // remove land out of screen
            if (m_LandStage.transform.childCount > 0)
            {
                // Walks the segments from last to first and destroys each one left of m_LandTrash,
                // along with everything parented to it.
                for (int i = m_LandStage.transform.childCount - 1; i >= 0; i--)
                {
                    if (m_LandStage.transform.GetChild(i).position.x < m_LandTrash.position.x)
                    {
                        Destroy(m_LandStage.transform.GetChild(i).gameObject);
                    }
                }
            }
            // create new land
            for (int i = 0; i < m_LaneStage.Length; i++)
            {
                if (m_LaneStage[i].transform.position.x < m_LandSpawn.position.x)
                {
                    // One time in four the lane gets a gap: the marker jumps 1 or 2 spacing units
                    // (the integer upper bound is exclusive) and nothing is built.
                    if (Random.Range(0, 4) == 0)
                    {
                        Vector3 pos = m_LaneStage[i].transform.position;
                        pos.x += m_JumpSpace * Random.Range(1, 3);
                        m_LaneStage[i].transform.position = pos;
                    }
                    else
                    {
                        // The lane index picks the segment type. Lane 0 gets plain ground built
                        // from empty objects; lane i uses m_StageTmpl[i - 1], so m_StageTmpl needs
                        // an entry for every upper lane.
                        int type = i;
                        Vector3 pos = m_LaneStage[i].position;
                        // A new segment starts one spacing unit past the marker, but never left of
                        // m_RightWall.
                        pos.x += m_JumpSpace;
                        if (pos.x < m_RightWall.position.x)
                        {
                            pos.x = m_RightWall.position.x;
                        }
                        GameObject tmpStage = null;
                        if (type == 0)
                        {
                            tmpStage = new GameObject("Ground");
                            tmpStage.transform.position = pos;
                            GameObject tmp = new GameObject("Left");
                            tmp.transform.position = pos;
                            tmp.transform.parent = tmpStage.transform;
                            tmp = new GameObject("Right");
                            Vector3 p = pos;
                            // Ground is 3 or 4 spacing units wide, so a spacing of 2 gives 6 or 8.
                            p.x += m_JumpSpace*Random.Range(3, 5);
                            tmp.transform.position = p;
                            tmp.transform.parent = tmpStage.transform;
                        }
                        else
                        {
                            tmpStage = Instantiate(m_StageTmpl[type - 1], pos, Quaternion.identity);
                        }

                        // Every segment needs Left and Right children; the distance between them
                        // is the width used to place enemies and to advance the marker.
                        float range = tmpStage.transform.Find("Right").position.x - tmpStage.transform.Find("Left").position.x;
                        Vector3 stageLeft = tmpStage.transform.Find("Left").position;
                        int enemyCount = m_GameController.m_GameUnit * m_EnemyLot;
                        // The full planned count is added to the game's spawn total before any
                        // enemy is created.
                        m_GameController.m_TtlSpawn += enemyCount;

                        // First pick: half the time a bazooka enemy with a ground dust effect at a
                        // random spot, which uses one from the count; otherwise a flame enemy,
                        // which does not.
                        if (Random.Range(0, 2) == 0)
                        {
                            enemyCount--;
                            int select = C_ENEMY_TYPE_BAZO;
                            Vector3 posEnemy = m_EnemyTmpl[select].transform.position;
                            posEnemy.x = stageLeft.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * range;
                            posEnemy.y = stageLeft.y;
                            GameObject enmeyTmp = Instantiate(m_EnemyTmpl[select], posEnemy, Quaternion.identity);
                            //generate ground effect
                            Vector3 posEffect = posEnemy;
                            int idx = Random.Range(0, m_DustTmpl.Length);
                            // The dust keeps its template's z, so its depth is preserved, and
                            // takes x and y from the enemy.
                            posEffect.z = m_DustTmpl[idx].transform.position.z;
                            GameObject groundEffect = Instantiate(m_DustTmpl[idx], posEffect, Quaternion.identity);
                            enmeyTmp.transform.parent = tmpStage.transform;
                            groundEffect.transform.parent = tmpStage.transform;
                        }
                        else
                        {
                            int select = C_ENEMY_TYPE_FLAME;
                            Vector3 posEnemy = m_EnemyTmpl[select].transform.position;
                            posEnemy.x = pos.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * range;
                            posEnemy.y = stageLeft.y;
                            GameObject enmeyTmp = Instantiate(m_EnemyTmpl[select], posEnemy, Quaternion.identity);
                            enmeyTmp.transform.parent = tmpStage.transform;
                        }

                        // Second pick: a rider at a random spot, or a gunner that patrols between
                        // the segment's Left and Right. Either one uses one from the count.
                        if (Random.Range(0, 2) == 0)
                        {
                            enemyCount--;
                            int select = C_ENEMY_TYPE_RIDER;
                            Vector3 posEnemy = m_EnemyTmpl[select].transform.position;
                            posEnemy.x = stageLeft.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * range;
                            posEnemy.y = stageLeft.y;
                            GameObject enmeyTmp = Instantiate(m_EnemyTmpl[select], posEnemy, Quaternion.identity);
                            enmeyTmp.transform.parent = tmpStage.transform;
                        }
                        else
                        {
                            enemyCount--;
                            int select = C_ENEMY_TYPE_BAKA;
                            Vector3 posEnemy = m_EnemyTmpl[select].transform.position;
                            posEnemy.x = stageLeft.x;
                            GameObject enmeyTmp = Instantiate(m_EnemyTmpl[select], posEnemy, Quaternion.identity);
                            // Shifts the gunner so its Spawn child sits at the height of the
                            // segment's left end.
                            posEnemy.y -= enmeyTmp.transform.Find("Spawn").position.y - stageLeft.y;
                            enmeyTmp.transform.position = posEnemy;
                            enmeyTmp.GetComponent<GunnerController>().m_RightPost = tmpStage.transform.Find("Right");
                            enmeyTmp.GetComponent<GunnerController>().m_LeftPost = tmpStage.transform.Find("Left");
                            enmeyTmp.transform.parent = tmpStage.transform;
                        }
                        // The rest of the count comes from random picks in m_Enemy2Tmpl; a count
                        // of 4 after a bazooka and a rider leaves 2 here.
                        if (enemyCount > 0)
                        {
                            for (int t = 0; t < enemyCount; t++)
                            {
                                int select = Random.Range(0, this.m_Enemy2Tmpl.Length);
                                Vector3 posEnemy = this.m_Enemy2Tmpl[select].transform.position;
                                switch (select)
                                {
                                    case C_ENEMY_TYPE_NINJA:
                                        posEnemy.x = stageLeft.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * range;
                                        GameObject enmeyTmp2 = Instantiate(m_Enemy2Tmpl[select], posEnemy, Quaternion.identity);
                                        // Lifts or lowers the ninja so its JumpCheck child is
                                        // level with the segment's left end; the runner case does
                                        // the same.
                                        posEnemy.y += (stageLeft.y - enmeyTmp2.transform.Find("JumpCheck").position.y);
                                        enmeyTmp2.transform.position = posEnemy;
                                        enmeyTmp2.transform.parent = tmpStage.transform;
                                        break;
                                    case C_ENEMY_TYPE_HOLE:
                                        posEnemy.x = stageLeft.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * range;
                                        posEnemy.y = stageLeft.y;
                                        GameObject enmeyTmp3 = Instantiate(m_Enemy2Tmpl[select], posEnemy, Quaternion.identity);
                                        enmeyTmp3.transform.parent = tmpStage.transform;
                                        break;
                                    case C_ENEMY_TYPE_RUNNER:
                                        posEnemy.x = stageLeft.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * range;
                                        GameObject enmeyTmp14 = Instantiate(m_Enemy2Tmpl[select], posEnemy, Quaternion.identity);
                                        posEnemy.y += (stageLeft.y - enmeyTmp14.transform.Find("JumpCheck").position.y);
                                        enmeyTmp14.transform.position = posEnemy;
                                        // Runners are parented to this controller rather than to
                                        // the segment, so they outlive the segment's removal and
                                        // are reached by OnEnemyClear's second loop.
                                        enmeyTmp14.transform.parent = this.transform;
                                        break;
                                    case C_ENEMY_TYPE_RIFLE:
                                        // Rifles and blade men start within the first 10% of the
                                        // segment. The rifle patrols half the width to its right,
                                        // so a width of 8 starting at x 3 gives posts 3 and 7.
                                        posEnemy.x = stageLeft.x + Random.Range(0, C_ENEMY_POST_LEFT) * range;
                                        posEnemy.y = stageLeft.y;
                                        GameObject enmeyTmp4 = Instantiate(m_Enemy2Tmpl[select], posEnemy, Quaternion.identity);
                                        enmeyTmp4.GetComponent<RifleController>().m_RightPost = posEnemy.x + range*.5f;
                                        enmeyTmp4.GetComponent<RifleController>().m_LeftPost = posEnemy.x;
                                        enmeyTmp4.transform.parent = tmpStage.transform;
                                        break;
                                    case C_ENEMY_TYPE_BLADE:
                                        posEnemy.x = stageLeft.x + Random.Range(0, C_ENEMY_POST_LEFT) * range;
                                        posEnemy.y = stageLeft.y;
                                        GameObject enmeyTmp5 = Instantiate(m_Enemy2Tmpl[select], posEnemy, Quaternion.identity);
                                        // The blade man walks between the segment's Left and Right
                                        // and follows the slope between them.
                                        enmeyTmp5.GetComponent<BladeManController>().m_RightPost = tmpStage.transform.Find("Right");
                                        enmeyTmp5.GetComponent<BladeManController>().m_LeftPost = tmpStage.transform.Find("Left");
                                        enmeyTmp5.transform.parent = tmpStage.transform;
                                        break;
                                    // Indexes past C_ENEMY_TYPE_BLADE spawn nothing.
                                    default:
                                        break;
                                }
                            }
                        }

                        m_GemCounter++;
                        if (m_GemCounter == m_GemInterval)
                        {
                            m_GemCounter = 0;
                            Vector3 posSphere = m_WeaponTmpl.transform.position;
                            posSphere.x = m_LandSpawn.position.x;
                            // The sphere appears at m_LandSpawn's x on a random lane other than
                            // lane 0, and is marked as belonging to the city stage.
                            posSphere.y = m_LaneStage[Random.Range(1, m_LaneStage.Length)].position.y;
                            GameObject sphereTmp = Instantiate(m_WeaponTmpl, posSphere, Quaternion.identity);
                            sphereTmp.GetComponent<SphereController>().m_TargetStage = LevelController.C_STAGE_CITY;
                            sphereTmp.transform.parent = m_LandStage.transform;
                        }
                        tmpStage.transform.parent = m_LandStage.transform;
                        // Moves the marker to the segment's right end, so this lane builds again
                        // only when that end falls left of m_LandSpawn.
                        pos.x += range;
                        m_LaneStage[i].position = pos;

                        // generate boss
                        m_BossCounter++;
                        if (m_BossCounter > m_BossInterval)
                        {
                            // The boss is placed at lane 0's current marker and lifted or lowered
                            // so its Spawn child sits at that marker's height.
                            Vector3 pos2 = m_LaneStage[0].position;
                            GameObject tmp2 = Instantiate(m_BossTmpl, pos2, Quaternion.identity);
                            pos2.y += m_LaneStage[0].position.y - tmp2.transform.Find("Spawn").position.y;
                            tmp2.transform.position = pos2;
                            // SendMessage calls SetTargetStage on whichever component of the boss
                            // defines it.
                            tmp2.transform.SendMessage("SetTargetStage", LevelController.C_STAGE_CITY);
                            tmp2.transform.parent = transform;
                            m_BossCounter = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls OnEnemyDead(100) on every Bazoka-tagged object that is a direct child of a segment
        /// or of this controller; deeper descendants are not searched.
        /// </summary>
        public void OnEnemyClear()
        {
            if (m_LandStage.transform.childCount > 0)
            {
                for (int i = 0; i < m_LandStage.transform.childCount; i++)
                {
                    if (m_LandStage.transform.GetChild(i).childCount > 0)
                    {
                        for (int t = m_LandStage.transform.GetChild(i).childCount - 1; t >= 0; t--)
                        {
                            if (m_LandStage.transform.GetChild(i).GetChild(t).tag == "Bazoka")
                            {
                                m_LandStage.transform.GetChild(i).GetChild(t).GetComponent<EnemyController>().OnEnemyDead(100);
                            }
                        }
                    }
                }
            }
            if (transform.childCount > 0)
            {
                for (int t = transform.childCount - 1; t >= 0; t--)
                {
                    if (transform.GetChild(t).tag == "Bazoka")
                    {
                        transform.GetChild(t).GetComponent<EnemyController>().OnEnemyDead(100);
                    }
                }
            }
        }
    }
}
