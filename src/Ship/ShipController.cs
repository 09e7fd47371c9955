/*
 * Builds an endless, left-to-right run of floor pieces in several horizontal lanes and fills each
 * new piece with enemies. It also drops a gem every few pieces and spawns a boss after a set
 * number of pieces. Each lane keeps a marker transform that holds the x where its next piece
 * starts. Once a frame, every marker that has fallen behind the land spawn point gets either a gap
 * or a new piece, and the marker then moves past what was placed. Spawned pieces and gems are
 * parented under m_LandStage, and pieces are destroyed once they pass m_LandTrash. Bosses are
 * parented under this object. When the game controller reports GAME_CONGA, OnEnemyClear runs once
 * and generation stops.
 */
using UnityEngine;
using Ship;

namespace Ship {
    public class ShipController : MonoBehaviour {

        // BOSSテンプレート
        public GameObject[] m_StageTmpl;
        public GameObject m_BossTmpl;

        // ボス出現トリガー
        public int m_BossInterval;

        // ボスカウンター
        private int m_BossCounter;

        // チューリング
        private const int C_ENEMY_TYPE_TURRET = 1;

        // レーザー
        private const int C_ENEMY_TYPE_LASER = 0;

        // エレキセル
        private const int C_ENEMY_TYPE_ELECTRIC = 2;

        // 敵テンプレート
        public GameObject[] m_EnemyTmpl;

        // 配置ユニットテンプレート
        public GameObject[] m_Enemy2Tmpl;

        // ランナー
        private const int C_ENEMY_TYPE_RUNNER = 1;

        // ライダー
        private const int C_ENEMY_TYPE_RIDER = 2;

        // ニンジャ
        private const int C_ENEMY_TYPE_NINJA = 3;

        // ライフル
        private const int C_ENEMY_TYPE_RIFLE = 0;

        // ブレード
        private const int C_ENEMY_TYPE_BLADE = 4;

        // 陸地
        public GameObject m_LandStage;
        // 宝石
        public GameObject m_WeaponTmpl;

        // ボス出現座標
        public Transform m_BossSpawn;

        // 陸地出現座標
        public Transform m_LandSpawn;
        // 陸地消滅座標
        public Transform m_LandTrash;

        // 宝石出現座標
        public Transform m_RightWall;

        // レーン
        public Transform[] m_LaneStage;

        // 宝石カウンター
        private int m_GemCounter;

        // 間隔
        public int m_GemInterval = 3;

        // ロット数
        public int m_EnemyLot = 3;

        // 左敵配置オフセット
        private const float C_ENEMY_POST_LEFT = 0.1f;
        // 右敵配置オフセット
        private const float C_ENEMY_POST_RIGHT = 0.75f;
        // 敵の動作範囲
        private const float C_ENEMY_MOVE_RANGE = 0.5f;

        // レーンの数
        private const int C_LANE_SIZE = 3;

        // ゲームコントローラー
        public GameController m_GameController;

        // ジャンプ間隔
        private float m_JumpSpace;

        // ステージクリアフラグ
        private bool m_StageClear;

        // Use this for initialization
        void Start() {
            // One horizontal step is the x distance between the lane 2 and lane 1 markers, so at
            // least three lanes must be assigned. Every gap, piece offset and rifle spacing below
            // is a multiple of this value.
            m_JumpSpace = Mathf.Abs(m_LaneStage[2].position.x - m_LaneStage[1].transform.position.x);
        }

        // Update is called once per frame
        void Update() {
            // The m_StageClear flag makes OnEnemyClear run only on the first GAME_CONGA frame.
            // Nothing in this class clears the flag, and no land is generated while in this state.
            if (m_GameController.gameState == GameController.GAME_CONGA) {
                if (!m_StageClear) {
                    OnEnemyClear();
                    m_StageClear = true;
                }
            }
            else {

                // フィールドから外れた床を削除
                if (m_LandStage.transform.childCount > 0) {
                    // Walks the pieces from the last index to the first, destroying any whose
                    // pivot x has gone left of the trash point. Gems share this parent, so they
                    // are removed the same way.
                    for (int surface = m_LandStage.transform.childCount-1; surface >= 0; surface--) {
                        if (m_LandStage.transform.GetChild(surface).position.x < m_LandTrash.position.x) {
                            Destroy(m_LandStage.transform.GetChild(surface).gameObject);
                        }
                    }
                }


                // A lane only generates when its marker x is left of m_LandSpawn. Each frame
                // handles at most one placement per lane.
                for (int lane = 0; lane < m_LaneStage.Length; lane++) {
                    if (m_LaneStage[lane].transform.position.x < m_LandSpawn.position.x) {//右へ

                        // Random.Range(0, 2) returns 0 or 1, so there is a 50% chance of a gap.
                        // Random.Range(1, 3) returns 1 or 2, so the gap is one or two jump steps.
                        // Only the marker moves in that case.
                        if (Random.Range(0, 2) == 0) {//空白
                            Vector3 post = m_LaneStage[lane].transform.position;
                            post.x += m_JumpSpace * Random.Range(1, 3);
                            m_LaneStage[lane].transform.position = post;

                        }
                        else {//陸地
                              //配置物
                            GameObject group = null;

                            //陸地生成
                            Vector3 next = m_LaneStage[lane].position;
                            // A new piece starts one jump step after the marker, which leaves a
                            // one-step hole between neighbouring pieces.
                            next.x += m_JumpSpace;

                            //壁よりも先を出さない
                            if (next.x < m_RightWall.position.x) {
                                // Pulls the start up to the right wall when it would fall short of
                                // it. Example: marker 10, step 2, wall 15 gives next = 12, which
                                // is clamped to 15.
                                next.x = m_RightWall.position.x;
                            }

                            // Lane 0 gets a bare "Ground" object holding only Left and Right
                            // marker children, spaced 3 or 4 jump steps apart. Other lanes use a
                            // random stage template, which must contain children named Left and
                            // Right because dist and left are read from them.
                            switch (lane) {
                                case 0:
                                    group = new GameObject("Ground");
                                    group.transform.position = next;

                                    GameObject objl = new GameObject("Left");
                                    objl.transform.position = next;
                                    objl.transform.parent = group.transform;

                                    objl = new GameObject("Right");
                                    Vector3 r = next;
                                    r.x += m_JumpSpace * Random.Range(3, 5);
                                    objl.transform.position = r;
                                    objl.transform.parent = group.transform;
                                    break;

                                case 2:
                                    group = Instantiate(m_StageTmpl[Random.Range(0, m_StageTmpl.Length)], next, Quaternion.identity);
                                    break;

                                default:
                                    group = Instantiate(m_StageTmpl[Random.Range(0, m_StageTmpl.Length)], next, Quaternion.identity);
                                    break;
                            }

                            //距離
                            float dist = group.transform.Find("Right").position.x - group.transform.Find("Left").position.x;
                            //左適正位置
                            Vector3 left = group.transform.Find("Left").position;

                            //必要数
                            int lot = m_GameController.m_GameUnit * m_EnemyLot;

                            //生成数を数える
                            m_GameController.m_TtlSpawn += lot;

                            //上段はライフルを等間隔
                            if (lane == 2) {

                                int post_type = C_ENEMY_TYPE_RIFLE;
                                Vector3 post = m_EnemyTmpl[post_type].transform.position;
                                // Rifles on the top lane start within the first quarter of the
                                // piece.
                                post.x = left.x + dist * Random.Range(0f, 0.25f);

                                // Shifts the rifle so that the template's Spawn child ends up at
                                // the piece's left-marker height.
                                post.y -= m_EnemyTmpl[post_type].transform.Find("Spawn").position.y - left.y;

                                // lot starts as m_GameUnit × m_EnemyLot and is also added to
                                // m_TtlSpawn. The rifle row adds plus − 1 to both and then takes
                                // one per rifle, so lot ends up one lower overall. Example: lot 3
                                // with plus 4 becomes 6, then 2 after the loop, and m_TtlSpawn
                                // gains 3 + 3.
                                int plus = Random.Range(1, 5);
                                lot += plus - 1;
                                m_GameController.m_TtlSpawn += plus - 1;
                                for (int j = 0; j < plus; j++) {
                                    lot--;
                                    GameObject enemy = Instantiate(m_EnemyTmpl[post_type], post, Quaternion.identity);
                                    enemy.transform.parent = group.transform;
                                    post.x += m_JumpSpace;
                                }


                            }

                            //下段は後方固定、前方移動イレギュラー
                            if (Random.Range(0,2) == 0) {

                                // An electric cell sits 25–75% along the piece, at the left
                                // marker's y. This branch leaves lot unchanged.
                                int post_type = C_ENEMY_TYPE_ELECTRIC;
                                Vector3 post = m_EnemyTmpl[post_type].transform.position;
                                post.x = left.x + dist * Random.Range(0.25f, C_ENEMY_POST_RIGHT);
                                post.y = left.y;

                                GameObject enemy = Instantiate(m_EnemyTmpl[post_type], post, Quaternion.identity);
                                enemy.transform.parent = group.transform;
                            }
                            else {
                                // The turret branch takes one from lot before placing a turret in
                                // the same 25–75% band.
                                lot--;

                                int post_type = C_ENEMY_TYPE_TURRET;
                                Vector3 post = m_EnemyTmpl[post_type].transform.position;
                                post.y = left.y;
                                post.x = left.x + dist * Random.Range(0.25f, C_ENEMY_POST_RIGHT);

                                GameObject enemy = Instantiate(m_EnemyTmpl[post_type], post, Quaternion.identity);
                                enemy.transform.parent = group.transform;
                            }


                            //遊撃の残りを生成
                            if (lot > 0) {
                                // Each remaining unit becomes a random m_Enemy2Tmpl entry. Index 0
                                // and index 4 get special placement, and every other index goes in
                                // the middle band.
                                for (int count = 0; count < lot; count++) {

                                    int enemy_type = Random.Range(0, m_Enemy2Tmpl.Length);
                                    Vector3 post = m_Enemy2Tmpl[enemy_type].transform.position;

                                    // The rifle starts within the first 10% of the piece and
                                    // patrols from its spawn x to half the piece length beyond it.
                                    // Example: dist 8 gives a patrol of 4.
                                    if (enemy_type == C_ENEMY_TYPE_RIFLE) {
                                        post.x = left.x + Random.Range(0f, C_ENEMY_POST_LEFT * dist);
                                        post.y = left.y;
                                        GameObject enemy = Instantiate(m_Enemy2Tmpl[enemy_type], post, Quaternion.identity);
                                        enemy.GetComponent<RifleController>().m_RightPost = post.x + (dist * C_ENEMY_MOVE_RANGE);
                                        enemy.GetComponent<RifleController>().m_LeftPost = post.x;
                                        enemy.transform.parent = group.transform;
                                    }
                                    else if (enemy_type == C_ENEMY_TYPE_BLADE) {
                                        // The blade enemy starts within the first 10% and gets the
                                        // piece's own Left and Right transforms as its bounds, so
                                        // it moves with the piece.
                                        post.x = left.x + Random.Range(0, C_ENEMY_POST_LEFT) * dist;
                                        post.y = left.y;
                                        GameObject enemy = Instantiate(m_Enemy2Tmpl[enemy_type], post, Quaternion.identity);
                                        enemy.GetComponent<BladeManController>().m_RightPost = group.transform.Find("Right");
                                        enemy.GetComponent<BladeManController>().m_LeftPost = group.transform.Find("Left");
                                        enemy.transform.parent = group.transform;
                                    }
                                    else {
                                        post.x = left.x + dist * Random.Range(0.25f, C_ENEMY_POST_RIGHT);
                                        GameObject enemy = Instantiate(m_Enemy2Tmpl[enemy_type], post, Quaternion.identity);
                                        // After spawning, the enemy is lifted or lowered so its
                                        // JumpCheck child lines up with the left marker's height.
                                        post.y += left.y - enemy.transform.Find("JumpCheck").position.y;
                                        enemy.transform.position = post;
                                        enemy.transform.parent = group.transform;
                                    }


                                }
                            }


                            //宝石カウント
                            m_GemCounter++;

                            //宝石配置
                            if (m_GemCounter == m_GemInterval) {
                                // A gem is placed on every m_GemInterval-th piece, counting pieces
                                // across all lanes. Its y comes from a random lane index from 1 up
                                // to the last, so lane 0's height is never used.
                                m_GemCounter = 0;

                                Vector3 post = m_WeaponTmpl.transform.position;
                                post.x = m_LandSpawn.position.x;
                                post.y = m_LaneStage[Random.Range(1,m_LaneStage.Length)].position.y;

                                GameObject gem = Instantiate(m_WeaponTmpl, post, Quaternion.identity);
                                gem.GetComponent<SphereController>().m_TargetStage = LevelController.C_STAGE_SHIP;
                                // Parenting the gem to m_LandStage lets the trash loop above
                                // destroy it like a piece.
                                gem.transform.parent = m_LandStage.transform;
                            }

                            group.transform.parent = m_LandStage.transform;
                            // Moves the marker to the piece's right end. Example: with next
                            // clamped to 15 and dist 6, the marker moves to 21.
                            next.x += dist;
                            m_LaneStage[lane].position = next;

                            //ボス生成
                            m_BossCounter++;

                            // The test is strictly greater than, so a boss appears on piece
                            // m_BossInterval + 1. Example: with an interval of 5, it appears on
                            // the sixth piece. The boss is placed at lane 1's marker position.
                            if (m_BossCounter > m_BossInterval) {
                                Vector3 boss_post = m_LaneStage[1].position;
                                GameObject boss = Instantiate(m_BossTmpl, boss_post, Quaternion.identity);
                                boss.transform.SendMessage("SetTargetStage", LevelController.C_STAGE_SHIP);
                                // Bosses are parented under this controller rather than
                                // m_LandStage, so the trash loop never removes them.
                                // OnEnemyClear's second loop still reaches them.
                                boss.transform.parent = this.transform;
                                m_BossCounter = 0;
                            }
                        }
                    }
                }
            }
        }

        //敵クリア時
        public void OnEnemyClear() {

            //ステージ上のバズーカを爆破する
            //陸地が1つ以上あるか
            if (m_LandStage.transform.childCount > 0) {
                // Checks every object one level below each piece. Any object tagged "Bazoka" must
                // carry an EnemyController, and it gets OnEnemyDead(100).
                for (int surface = 0; surface < m_LandStage.transform.childCount; surface++) {

                    //敵が1体以上いるか
                    if (m_LandStage.transform.GetChild(surface).childCount > 0) {
                        // Enemies are visited from the last index to the first.
                        for (int enemy = m_LandStage.transform.GetChild(surface).childCount - 1; enemy >= 0; enemy--) {

                            //タグがバズーカならば
                            if (m_LandStage.transform.GetChild(surface).GetChild(enemy).tag == "Bazoka") {
                                m_LandStage.transform.GetChild(surface).GetChild(enemy).GetComponent<EnemyController>().OnEnemyDead(100);
                            }
                        }
                    }

                }
            }

            //固定的に存在する敵
            //敵が1体以上いるか
            if (this.transform.childCount > 0) {
                // Applies the same "Bazoka" check to this controller's direct children, which
                // includes bosses spawned by Update.
                for (int enemy = this.transform.childCount - 1; enemy >= 0; enemy--) {
                
                    //タグがバズーカならば
                    if (this.transform.GetChild(enemy).tag == "Bazoka") {
                        this.transform.GetChild(enemy).GetComponent<EnemyController>().OnEnemyDead(100);
                    }
                }
            }
        }
    }
}
