/*
 * Generates an endless upward climb of platform rows for the vertical stage and populates each row
 * with enemies. When the highest row height m_LaneTop falls below m_LandSpawn, one new row is made
 * above it. That row is either a single center piece or a pair of side pieces whose sides swap
 * each row. The row's pieces are kept in m_StageNext for enemy placement. The game controller
 * drives old-piece cleanup through its m_StageState flag. Center rows count toward a boss, which
 * arrives with four hidden lift pieces handed to it by message. GAME_CONGA triggers OnEnemyClear
 * once.
 */
using UnityEngine;
using Skyfall;

namespace Skyfall {
    public class SkyfallController : MonoBehaviour {

        // 左に寄った陸地テンプレート
        public GameObject m_LeftTmpl;
        // 右に寄った陸地テンプレート
        public GameObject m_RightTmpl;
        // 中心の陸地テンプレート
        public GameObject m_CenterTmpl;
        // 背景テンプレート
        public GameObject[] m_TreeTmpl;

        // ボステンプレート
        public GameObject m_BossTmpl;

        // ボス出現トリガー
        public int m_BossInterval = 6;

        // ボスカウンター
        private int m_BossCounter;

        // 空中戦
        private const int C_ENEMY_TYPE_HOLE = 3;

        // ボンバー
        private const int C_ENEMY_TYPE_BOMB = 0;

        // バカ
        private const int C_ENEMY_TYPE_BAKA = 2;

        // チューリング
        private const int C_ENEMY_TYPE_TURRET = 1;

        // 宝石出現トリガー
        public int m_GemInterval = 4;

        // 敵テンプレート
        public GameObject[] m_EnemyTmpl;

        //地上の複数部に配置する敵
        public int m_EnemyLot = 1;

        //地上の複数部に配置する敵
        public GameObject[] m_Enemy2Tmpl;

        //地上の複数部に配置する敵
        //ニンジャ
        private const int C_ENEMY_TYPE_NINJA1 = 1;

        //ライフル
        private const int C_ENEMY_TYPE_RIFLE2 = 0;

        //ブレード
        private const int C_ENEMY_TYPE_BLADE = 2;

        // 地上ステージ
        public GameObject m_LandStage;
        // 宝石
        public GameObject m_WeaponTmpl;

        // 陸地出現座標
        public Transform m_LandSpawn;
        // 陸地消滅座標
        public Transform m_LandTrash;

        // 宝石出現座標
        public Transform m_RightWall;

        // 左壁
        public Transform m_LeftWall;

        // 平面２レーン
        public Transform m_Lane1;
        // 平面１レーン
        public Transform m_Lane2;
        // 奈落の底
        public Transform m_Lane3;

        // 宝石カウンター
        private int m_GemCounter;

        // 陸地の間隔
        private const float C_STAGE_SPACE = 0.25f;

        // 左敵配置オフセット
        private const float C_ENEMY_POST_LEFT = 0.25f;
        // 右敵配置オフセット
        private const float C_ENEMY_POST_RIGHT = 0.75f;
        // 敵の動作範囲
        private const float C_ENEMY_MOVE_RANGE = 0.5f;

        // 敵出現Y座標
        private const float C_ENEMY_POST_Y = 0.8f;

        // ゲームコントローラー
        public GameController m_GameController;

        // 左レーンの高さ
        private float m_LaneTop;
        // レーン間の間隔
        private float m_LaneSpace;
        // 陸地と陸地の間隔
        private float m_LandSpace;
        // レーンが上下する割合
        private int m_LaneStep;
        //前回作られた陸地
        private GameObject[] m_StageNext;
        //陸地の数
        private int m_StageSize;

        // ステージクリアフラグ
        private bool m_StageClear;

        // 中央陸地を作るステップ数
        private int C_GROUND_CHECK = 5;

        //関数
        void Start()
        {
            // Row height starts at lane 3's y, and each row rises by half the vertical gap between
            // lanes 3 and 1. Horizontal offsets are fractions of lane 1's x minus lane 3's x.
            m_LaneTop = m_Lane3.position.y;
            m_LaneSpace = (m_Lane3.position.y-m_Lane1.position.y) / 2;
            m_LandSpace = m_Lane1.position.x - m_Lane3.position.x;
            // Starting the step at 2 makes the first two rows pairs and the third a center row.
            m_LaneStep = 2;
            //2陸地分 左、右陸地
            m_StageNext = new GameObject[2];
        }

        void Update()
        {
            // OnEnemyClear fires only on the first GAME_CONGA frame, and no rows are built while
            // in this state.
            if (m_GameController.gameState == GameController.GAME_CONGA)
            {
                if (!m_StageClear)
                {
                    OnEnemyClear();
                    m_StageClear = true;
                }
            }
            else
            {
                // The game controller sets m_StageState, and this block clears it. Each time it is
                // set, one pass destroys every piece whose y is below m_StageTrash.
                if (m_GameController.m_StageState)
                {
                    // フィールドから外れた床を削除
                    if (m_LandStage.transform.childCount > 0)
                    {
                        for (int surface = m_LandStage.transform.childCount - 1; surface >= 0; surface--)
                        {
                            if (m_LandStage.transform.GetChild(surface).position.y < m_GameController.m_StageTrash.y)
                            {
                                Destroy(m_LandStage.transform.GetChild(surface).gameObject);
                            }
                        }
                    }

                    m_GameController.m_StageState = false;
                }

                // At most one row is created per frame, even when m_LaneTop is more than one step
                // behind.
                if (m_LaneTop < m_LandSpawn.position.y)
                {
                    //左レーンを上に移動
                    m_LaneTop += m_LaneSpace;

                    //左レーンから生成開始
                    Vector3 center_post = m_CenterTmpl.transform.position;
                    center_post.x = m_Lane1.position.x;
                    Vector3 left_post = m_LeftTmpl.transform.position;
                    Vector3 right_post = m_RightTmpl.transform.position;

                    m_LaneStep++;

                    // Every fifth step is a center row, after which the step resets to 0. Only
                    // center rows advance the boss counter.
                    if (m_LaneStep >= C_GROUND_CHECK)
                    {
                        //ボスカウンター
                        m_BossCounter++;

                        //中央陸地
                        m_LaneStep = 0;
                        m_StageSize = 1;
                        GameObject center = Instantiate(m_CenterTmpl, center_post, Quaternion.identity);
                        // Moves the center piece so its Spawn child sits exactly at m_LaneTop.
                        center_post.y += m_LaneTop - center.transform.Find("Spawn").position.y;
                        center.transform.position = center_post;
                        center.transform.parent = m_LandStage.transform;
                        m_StageNext[0] = center;
                    }
                    else
                    {
                        //２陸地
                        m_StageSize = 2;
                        // Odd steps put the left template near lane 3's x and the right template
                        // further out from lane 1's x. Even steps swap the two. Example: with
                        // m_LandSpace 10, the near offset is 0–2 and the far offset is 2–4.
                        if (m_LaneStep % 2 == 1)
                        {
                            left_post.x = m_Lane3.position.x + Random.Range(0, m_LandSpace / 5);
                            right_post.x = m_Lane1.position.x + Random.Range(m_LandSpace / 5, m_LandSpace / 2.5f);
                        }
                        else if (m_LaneStep % 2 == 0)
                        {
                            right_post.x = m_Lane3.position.x + Random.Range(m_LandSpace / 5, m_LandSpace / 2.5f);
                            left_post.x = m_Lane1.position.x + Random.Range(0, m_LandSpace / 5);
                        }

                        GameObject left = Instantiate(m_LeftTmpl, left_post, Quaternion.identity);
                        // Lowers or raises the piece by its Left and Right marker heights. That is
                        // half their absolute sum, which is their midpoint when the sum is
                        // non-negative, brought to m_LaneTop.
                        left_post.y += m_LaneTop - Mathf.Abs(left.transform.Find("Right").position.y + left.transform.Find("Left").position.y) / 2;
                        left.transform.position = left_post;
                        left.transform.parent = m_LandStage.transform;
                        // m_StageNext holds this row's pieces. On center rows only index 0 is
                        // replaced, and the loops below read only the first m_StageSize entries.
                        m_StageNext[0] = left;

                        GameObject right = Instantiate(m_RightTmpl, right_post, Quaternion.identity);
                        right_post.y += m_LaneTop - Mathf.Abs(right.transform.Find("Right").position.y + right.transform.Find("Left").position.y) / 2;
                        right.transform.position = right_post;
                        right.transform.parent = m_LandStage.transform;
                        m_StageNext[1] = right;
                    }


                    //必要数
                    int lot = m_GameController.m_GameUnit * m_EnemyLot * m_StageSize;

                    //生成数を数える
                    m_GameController.m_TtlSpawn += lot;

                    // lot is m_GameUnit × m_EnemyLot × pieces in the row, and it is added to
                    // m_TtlSpawn. A pair row always uses one unit for a turret on a randomly
                    // chosen piece.
                    if (m_StageSize > 1)
                    {
                        lot--;

                        //どちらか選ぶ
                        int rand_size = Random.Range(0, 2);

                        Vector3 post = Vector3.Lerp(m_StageNext[rand_size].transform.Find("Left").position,
                       m_StageNext[rand_size].transform.Find("Right").position,
                        Random.Range(0.0f, 1.0f));
                        int enemy_type = C_ENEMY_TYPE_TURRET;
                        post.z = m_EnemyTmpl[enemy_type].transform.position.z;
                        // The turret goes at that piece's Spawn child, using the template's z.
                        Vector3 spawn_post = m_StageNext[rand_size].transform.Find("Spawn").position;
                        spawn_post.z = m_EnemyTmpl[enemy_type].transform.position.z;
                        GameObject enemy = Instantiate(m_EnemyTmpl[enemy_type], spawn_post, Quaternion.identity);
                        enemy.transform.parent = m_StageNext[rand_size].transform;

                        //もう片方の陸地にも配置する確立
                        if (Random.Range(0, 2) == 0)
                        {
                            lot--;
                            //もう片方の陸地
                            rand_size = 1-rand_size;
                            post = Vector3.Lerp(m_StageNext[rand_size].transform.Find("Left").position,
                           m_StageNext[rand_size].transform.Find("Right").position,
                            Random.Range(0.0f, 1.0f));
                            enemy_type = C_ENEMY_TYPE_BOMB;
                            post.z = m_EnemyTmpl[enemy_type].transform.position.z;
                            enemy = Instantiate(m_EnemyTmpl[enemy_type], post, Quaternion.identity);
                            enemy.transform.parent = m_StageNext[rand_size].transform;
                        }
                    }

                    // Each piece in the row independently has a 50% chance of one extra enemy, and
                    // each attempt uses a unit from lot.
                    for (int rand = 0; rand < m_StageSize; rand++)
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            lot--;
                            Vector3 post = Vector3.Lerp(m_StageNext[rand].transform.Find("Left").position,
                           m_StageNext[rand].transform.Find("Right").position,
                            Random.Range(0.0f, 1.0f));
                            // The type is drawn from C_ENEMY_TYPE_BAKA up to the template count,
                            // so indices 0 and 1 are never chosen here.
                            int enemy_type = Random.Range(C_ENEMY_TYPE_BAKA, m_EnemyTmpl.Length);
                            post.z = m_EnemyTmpl[enemy_type].transform.position.z;
                            switch (enemy_type)
                            {
                                case C_ENEMY_TYPE_BAKA:
                                    GameObject gunner = Instantiate(m_EnemyTmpl[enemy_type], post, Quaternion.identity);
                                    // Shifts the gunner so its Spawn child lands on the chosen
                                    // point. It then patrols between the piece's Left and Right
                                    // transforms.
                                    post.y -= gunner.transform.Find("Spawn").position.y - post.y;
                                    gunner.transform.position = post;
                                    gunner.GetComponent<GunnerController>().m_RightPost = m_StageNext[rand].transform.Find("Right");
                                    gunner.GetComponent<GunnerController>().m_LeftPost = m_StageNext[rand].transform.Find("Left");
                                    gunner.transform.parent = m_StageNext[rand].transform;
                                    break;
                                case C_ENEMY_TYPE_HOLE:
                                    GameObject hole = Instantiate(m_EnemyTmpl[enemy_type], post, Quaternion.identity);
                                    hole.transform.parent = m_StageNext[rand].transform;
                                    break;
                                default:
                                    // Indices other than BAKA and HOLE spawn nothing here, though
                                    // a unit has already been taken from lot.
                                    break;
                            }
                        }
                    }

                    //残りを
                    if (lot > 0)
                    {
                        for (int rand = 0; rand < lot; rand++)
                        {

                            // Each remaining unit goes on a random piece of the row at a random
                            // point between its markers. Rifle2 and blade enemies get that piece's
                            // Left and Right transforms as bounds.
                            int rand_size = Random.Range(0, m_StageSize);
                            Vector3 post = Vector3.Lerp(m_StageNext[rand_size].transform.Find("Left").position,
                           m_StageNext[rand_size].transform.Find("Right").position,
                            Random.Range(0.0f, 1.0f));
                            int enemy_type = Random.Range(0, m_Enemy2Tmpl.Length);
                            post.z = m_Enemy2Tmpl[enemy_type].transform.position.z;

                            switch (enemy_type)
                            {
                                case C_ENEMY_TYPE_NINJA1:
                                    GameObject ninja1 = Instantiate(m_Enemy2Tmpl[enemy_type], post, Quaternion.identity);
                                    ninja1.transform.parent = m_StageNext[rand_size].transform;
                                    break;
                                case C_ENEMY_TYPE_RIFLE2:
                                    GameObject rifle2 = Instantiate(m_Enemy2Tmpl[enemy_type], post, Quaternion.identity);
                                    rifle2.GetComponent<Rifle2Controller>().m_RightPost = m_StageNext[rand_size].transform.Find("Right");
                                    rifle2.GetComponent<Rifle2Controller>().m_LeftPost = m_StageNext[rand_size].transform.Find("Left");
                                    rifle2.transform.parent = m_StageNext[rand_size].transform;
                                    break;
                                case C_ENEMY_TYPE_BLADE:
                                    GameObject blade = Instantiate(m_Enemy2Tmpl[enemy_type], post, Quaternion.identity);
                                    blade.GetComponent<BladeManController>().m_RightPost = m_StageNext[rand_size].transform.Find("Right");
                                    blade.GetComponent<BladeManController>().m_LeftPost = m_StageNext[rand_size].transform.Find("Left");
                                    blade.transform.parent = m_StageNext[rand_size].transform;
                                    break;

                                default:
                                    break;
                            }
                        }
                    }

                    //宝石カウント
                    m_GemCounter++;

                    //宝石配置
                    if (m_GemCounter == m_GemInterval)
                    {
                        // Every m_GemInterval-th row places a gem at the right wall's x, 0.8 above
                        // lane 3's y, regardless of the row type.
                        m_GemCounter = 0;

                        Vector3 post = m_WeaponTmpl.transform.position;
                        post.x = m_RightWall.position.x;
                        post.y = m_Lane3.position.y + C_ENEMY_POST_Y;

                        GameObject gem = Instantiate(m_WeaponTmpl, post, Quaternion.identity);
                        gem.GetComponent<SphereController>().m_TargetStage = LevelController.C_STAGE_SKYFALL;
                        gem.transform.parent = m_LandStage.transform;
                    }

                    //ボス生成
                    if (m_BossCounter >= m_BossInterval)
                    {
                        // The boss check runs every row, but the counter only changes on center
                        // rows. With the default interval of 6, a boss appears on every sixth
                        // center row, at lane 1's x.
                        Vector3 boss_post = m_Lane1.position;
                        GameObject boss = Instantiate(m_BossTmpl, boss_post, Quaternion.identity);
                        boss.transform.SendMessage("SetTargetStage", LevelController.C_STAGE_SKYFALL);
                        // The boss is aligned so its Spawn child is at the current row height. It
                        // is parented here, so the second loop of OnEnemyClear covers it.
                        boss_post.y += m_LaneTop - boss.transform.Find("Spawn").position.y;
                        boss.transform.position = boss_post;
                        boss.transform.parent = this.transform;
                        m_BossCounter = 0;

                        //リフトステージ作成
                        GameObject[] lifts = new GameObject[4];

                        //左レーンを上に移動（クローンと同じことを行う）

                        //左レーンを上に移動
                        m_LaneTop += m_LaneSpace;

                        //左レーンから生成開始
                        left_post = m_LeftTmpl.transform.position;
                        // The lifts repeat the pair-row layout for two further rows above the
                        // boss, raising m_LaneTop and m_LaneStep each time. The boss spawns on a
                        // center row where the step was reset to 0, so these become steps 1 and 2,
                        // one of each orientation.
                        right_post = m_RightTmpl.transform.position;

                        m_LaneStep++;


                        //２陸地
                        if (m_LaneStep % 2 == 1)
                        {
                            left_post.x = m_Lane3.position.x + Random.Range(0, m_LandSpace / 5);
                            right_post.x = m_Lane1.position.x + Random.Range(m_LandSpace / 5, m_LandSpace / 2.5f);
                        }
                        else if (m_LaneStep % 2 == 0)
                        {
                            right_post.x = m_Lane3.position.x + Random.Range(m_LandSpace / 5, m_LandSpace / 2.5f);
                            left_post.x = m_Lane1.position.x + Random.Range(0, m_LandSpace / 5);
                        }

                        lifts[0] = Instantiate(m_LeftTmpl, left_post, Quaternion.identity);
                        left_post.y += m_LaneTop - Mathf.Abs(lifts[0].transform.Find("Right").position.y + lifts[0].transform.Find("Left").position.y) / 2;
                        lifts[0].transform.position = left_post;
                        lifts[0].transform.parent = m_LandStage.transform;
                        // Lift pieces are created inactive, hold no enemies and add nothing to
                        // m_TtlSpawn or the gem counter.
                        lifts[0].SetActive(false);

                        lifts[1] = Instantiate(m_RightTmpl, right_post, Quaternion.identity);
                        right_post.y += m_LaneTop - Mathf.Abs(lifts[1].transform.Find("Right").position.y + lifts[1].transform.Find("Left").position.y) / 2;
                        lifts[1].transform.position = right_post;
                        lifts[1].transform.parent = m_LandStage.transform;
                        lifts[1].SetActive(false);


                        //左レーンを上に移動
                        m_LaneTop += m_LaneSpace;

                        //左レーンから生成開始
                        left_post = m_LeftTmpl.transform.position;
                        right_post = m_RightTmpl.transform.position;

                        m_LaneStep++;


                        //２陸地
                        if (m_LaneStep % 2 == 1)
                        {
                            left_post.x = m_Lane3.position.x + Random.Range(0, m_LandSpace / 5);
                            right_post.x = m_Lane1.position.x + Random.Range(m_LandSpace / 5, m_LandSpace / 2.5f);
                        }
                        else if (m_LaneStep % 2 == 0)
                        {
                            right_post.x = m_Lane3.position.x + Random.Range(m_LandSpace / 5, m_LandSpace / 2.5f);
                            left_post.x = m_Lane1.position.x + Random.Range(0, m_LandSpace / 5);
                        }

                        lifts[2] = Instantiate(m_LeftTmpl, left_post, Quaternion.identity);
                        left_post.y += m_LaneTop - Mathf.Abs(lifts[2].transform.Find("Right").position.y + lifts[2].transform.Find("Left").position.y) / 2;
                        lifts[2].transform.position = left_post;
                        lifts[2].transform.parent = m_LandStage.transform;
                        lifts[2].SetActive(false);

                        lifts[3] = Instantiate(m_RightTmpl, right_post, Quaternion.identity);
                        right_post.y += m_LaneTop - Mathf.Abs(lifts[3].transform.Find("Right").position.y + lifts[3].transform.Find("Left").position.y) / 2;
                        lifts[3].transform.position = right_post;
                        lifts[3].transform.parent = m_LandStage.transform;
                        // All four lifts are then sent to the boss through a SetLiftStage message,
                        // which the boss must handle.
                        lifts[3].SetActive(false);


                        //陸地生成
                        boss.transform.SendMessage("SetLiftStage", lifts);
                    }
                }
            }
		}

        //敵クリア時
        public void OnEnemyClear()
        {

            //ステージ上のバズーカを爆破する
            //陸地が1つ以上あるか
            if (m_LandStage.transform.childCount > 0)
            {
                // Looks one level below each piece for objects tagged "Bazoka", each of which must
                // have an EnemyController.
                for (int surface = 0; surface < m_LandStage.transform.childCount; surface++)
                {

                    //敵が1体以上いるか
                    if (m_LandStage.transform.GetChild(surface).childCount > 0)
                    {
                        for (int enemy = m_LandStage.transform.GetChild(surface).childCount - 1; enemy >= 0; enemy--)
                        {

                            //タグがバズーカならば
                            if (m_LandStage.transform.GetChild(surface).GetChild(enemy).tag == "Bazoka")
                            {
                                //デッドゾーンより上にいる場合のみ破壊する
                                if (m_LandStage.transform.GetChild(surface).GetChild(enemy).position.y < m_LeftWall.position.y)
                                {
                                    // Only tagged enemies whose y is below the left wall's y
                                    // receive OnEnemyDead(100). Others on the pieces are left
                                    // alone.
                                    m_LandStage.transform.GetChild(surface).GetChild(enemy).GetComponent<EnemyController>().OnEnemyDead(100);
                                }
                            }
                        }
                    }

                }
            }
			
			//固定的に存在する敵
			//敵が1体以上いるか
			if (this.transform.childCount > 0) {
				// Tagged direct children of this controller, such as bosses, are killed regardless
				// of their height.
				for (int enemy = this.transform.childCount - 1; enemy >= 0; enemy--) {
				
					//タグがバズーカならば
					if (this.transform.GetChild (enemy).tag == "Bazoka") {
						this.transform.GetChild (enemy).GetComponent<EnemyController> ().OnEnemyDead (100);
					}
				}
			}
        }
    }
}
