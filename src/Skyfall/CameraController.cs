/*
 * Moves the main camera vertically toward a target height that changes one lane step at a time as
 * the player climbs or drops. It also recycles a stack of water background tiles so they always
 * surround the camera. When the game controller enters C_BOSS_ATTACK, FixedUpdate switches it to
 * C_BOSS_FIRE and shifts the target once. Update then stops following the player and stops raising
 * the boss switch.
 */
using UnityEngine;
using Skyfall;

namespace Skyfall {
    public class CameraController : MonoBehaviour {

        //ゲームコントローラー
        public GameController m_GameController;

        // プレイヤー位置（親）
        public Transform m_PlayerPost;

        //背景
        public Transform[] m_WaterBack;

        //スポーン位置
        public Transform m_PlayerSpawn;

        //移動スピード
        public float m_CameraSpeed;

        // レーン３
        public Transform m_Lane3;

        // レーン２
        public Transform m_Lane2;

        // レーン１
        public Transform m_Lane1;

        // ボスフェーズ切り替え用のスイッチ
        public Transform m_BossSwitch;

        //背景の距離
        private float m_BackDist;

        //レーン移動範囲
        private float m_LaneOffset;

        //移動予測座標
        private Vector3 m_CameraPost;

        // Use this for initialization
        void Start() {
            // The tile height comes from the first two backgrounds, and the lane step is lane 2's
            // y minus lane 1's y. The target starts at the camera's current position.
            m_BackDist = Mathf.Abs(m_WaterBack[1].position.y - m_WaterBack[0].position.y);
            m_CameraPost = Camera.main.transform.position;
            m_LaneOffset = m_Lane2.position.y - m_Lane1.position.y;
        }

        void FixedUpdate() {

            //ボスの生成準備時
            if (m_GameController.m_BossState == GameController.C_BOSS_ATTACK) {
                //カメラ位置をスライドさせる
                m_GameController.m_BossState = GameController.C_BOSS_FIRE;
                // The camera's remaining travel (target minus current) is added to lane 2's y.
                // dist is the gap from that height to the boss spawn height, and adding it to the
                // target closes the gap. Setting C_BOSS_FIRE first makes this happen only once.
                float dist = m_GameController.m_BossSpawn.y - (m_Lane2.position.y + (m_CameraPost.y - Camera.main.transform.position.y));
                m_CameraPost.y += dist;
            }
        }

        void Update() {

            //ステージ準備中は行わない
            if (m_GameController.gameState == GameController.GAME_START) {

                //予測座標に移動

                //移動
                Vector3 post = Camera.main.transform.position;
                // The camera moves at most m_CameraSpeed units per second and snaps to the target
                // instead of overshooting. Example: y 0, target 1, speed 4, dt 0.02 moves the
                // camera to 0.08.
                float size = Time.deltaTime * m_CameraSpeed;

                if (post.y < m_CameraPost.y) {
                    //下から上
                    if (post.y + size > m_CameraPost.y) {
                        post.y = m_CameraPost.y;
                    }
                    else {
                        post.y += size;
                    }
                    Camera.main.transform.position = post;
                }
                else if (post.y > m_CameraPost.y) {
                    //上から下
                    if (post.y - size < m_CameraPost.y) {
                        post.y = m_CameraPost.y;
                    }
                    else {
                        post.y -= size;
                    }
                    Camera.main.transform.position = post;
                }


                //背景移動
                Transform back_upper = m_WaterBack[0];
                // After the loop, back_upper holds the lowest tile and back_downer holds the
                // highest tile.
                Transform back_downer = m_WaterBack[0];
                for (int down = 1; down < m_WaterBack.Length; down++) {
                    //下に移動
                    if (back_upper.position.y > m_WaterBack[down].position.y) {
                        back_upper = m_WaterBack[down];
                    }
                    //上に移動
                    if (back_downer.position.y < m_WaterBack[down].position.y) {
                        back_downer = m_WaterBack[down];
                    }
                }
                // Half the stack height is m_BackDist × count / 2. When the lowest tile drops
                // below that distance under the camera, it moves one tile above the highest.
                // Example: 3 tiles of 10 with the camera at 0 and tiles at −16, −6 and 4 sends −16
                // to 14. The else branch mirrors this downward.
                if (back_upper.position.y < post.y - (m_BackDist * m_WaterBack.Length) / 2
                    && back_downer.position.y < post.y + m_BackDist + (m_BackDist * m_WaterBack.Length) / 2) {
                    Vector3 reset_post = back_downer.position;
                    reset_post.y += m_BackDist;
                    back_upper.transform.position = reset_post;
                }
                else if (back_downer.position.y > post.y + (m_BackDist * m_WaterBack.Length) / 2
                    && back_upper.position.y > post.y - (m_BackDist + (m_BackDist * m_WaterBack.Length) / 2)) {
                    Vector3 reset_post = back_upper.position;
                    reset_post.y -= m_BackDist;
                    back_downer.transform.position = reset_post;
                }


                // ボスフェーズ中はプレイヤー位置の確認を行わない
                if (m_GameController.m_BossState == GameController.C_BOSS_FIRE) {
                    // While the boss is firing, the camera target stays where FixedUpdate set it.
                    return;
                }

                // ボスフェーズ切り換え用のスイッチに、プレイヤーの位置で更新する
                if (m_PlayerPost.position.y > m_BossSwitch.position.y) {
                    // The boss switch only ever moves up, to the player's highest y so far.
                    Vector3 change_post = m_BossSwitch.position;
                    change_post.y = m_PlayerPost.position.y;
                    m_BossSwitch.position = change_post;
                }

                //予測座標の変更
                if (m_PlayerPost.position.y > m_Lane2.position.y + (m_LaneOffset*0.5f) + m_CameraPost.y - post.y) {
                    // The thresholds sit half a lane step beyond lane 2 (above) and lane 1
                    // (below), shifted by the camera's remaining travel. Each frame moves the
                    // target by at most one lane step.
                    m_CameraPost.y += m_LaneOffset;
                }
                else if (m_PlayerPost.position.y < m_Lane1.position.y - (m_LaneOffset*0.5f) + m_CameraPost.y - post.y) {
                    m_CameraPost.y -= m_LaneOffset;
                }
            }
        }
    }
}
