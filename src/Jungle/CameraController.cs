/*
 * Scrolls the main camera right toward a target x that follows the player, and moves a background
 * group at half the camera's step. It also moves the leftmost ruin and ground pieces to the right
 * end once they fall behind the left wall. Start records the spacing between pieces and takes the
 * camera's starting position as the first target. Update runs only while the game is in
 * GAME_START. Once the shared boss state reaches fire, Update stops moving the boss switch and the
 * target forward.
 */
using UnityEngine;

namespace Jungle
{
    public class CameraController : MonoBehaviour
    {
        public Transform m_PlayerBody;                  // プレイヤー座標。
        public GameController m_GameController;         // プレイヤーが座標Ａに来たらボス場面へ切り替える。

        public Transform m_BossSwitch;                  // ボスゾーンの発動座標（ステージ終わり）。
        public Transform m_LeftWall;                    // 戦場跡の終わり（左端）。背景と地面は折り返す。

        public float m_CamSpeed;                        // カメラ早さ（前のみ）。
        private Vector3 m_CameraPost;                   // カメラ停止座標。

        public Transform m_BackGroup;                   // 背景（一緒に移動する）。
        public GameObject[] m_CityGround;               // 戦場跡（地面）、カメラ移動で左へ折り返す。
        public GameObject[] m_CityBack;                 // 戦場跡（背景）、カメラ移動で左へ折り返す。
        private float m_GroundDist;                     // 戦場跡の間隔。
        private float m_BackDist;                       // 戦場跡の間隔。
        private const float C_SPEED_BACK = 0.5f;

        // Start is called before the first frame update
        void Start()
        {
            // Spacing comes from the first two entries only, so each array needs at least two
            // pieces placed at equal intervals for the wrap to leave no gaps.
            m_GroundDist = Mathf.Abs(m_CityGround[1].transform.position.x - m_CityGround[0].transform.position.x);
            m_BackDist = Mathf.Abs(m_CityBack[1].transform.position.x - m_CityBack[0].transform.position.x);
            
            // The start position is the first stop target, and Update only ever raises its x.
            m_CameraPost = Camera.main.transform.position;
            
        }

        // Update is called once per frame
        private void FixedUpdate()
        {
            // Moving from attack to fire here makes Update skip the boss switch and target
            // tracking from then on.
            if (m_GameController.m_BossState == GameController.C_BOSS_ATTACK)
            {
                m_GameController.m_BossState = GameController.C_BOSS_FIRE;
            }
        }
        void Update()
        {
            if(m_GameController.gameState != GameController.GAME_START)
                return;
    

            Vector3 camPost = Camera.main.transform.position;
            // The camera moves only to the right, and only while it is behind the target x.
            if (camPost.x < m_CameraPost.x)         // 停止座標に近づる時。
            {
                float xPost = m_CamSpeed * Time.deltaTime;
                // The step is clamped so the camera never overshoots: with a target of 10, a
                // position of 9.9 and a step of 0.3, x becomes 10, not 10.2.
                if (camPost.x + xPost > m_CameraPost.x)
                    camPost.x = m_CameraPost.x;
                else
                    camPost.x += xPost;
                
                // カメラと背景一緒に移動。
                Camera.main.transform.position = camPost;

                // 背景左移動。背景は早さを落とす。
                Vector3 backPost = m_BackGroup.position;
                // The group moves right by half the camera step, so against the camera it drifts
                // left at half speed: a 0.4 step moves it 0.2.
                backPost.x += xPost * C_SPEED_BACK;
                m_BackGroup.position = backPost;

                // --------------------------------------------------

                // 廃墟。
                GameObject bldPost = m_CityBack[0];             // 一番左側。
                GameObject bldRPost = m_CityBack[0];            // 右側。
                // A single pass finds both the leftmost and the rightmost ruin by x.
                for (int i = 0; i < m_CityBack.Length; i++)
                {                    
                    if (bldPost.transform.position.x > m_CityBack[i].transform.position.x)
                    {
                        bldPost = m_CityBack[i];
                    }
                    if (bldRPost.transform.position.x < m_CityBack[i].transform.position.x)
                    {
                        bldRPost = m_CityBack[i];
                    }
                }
                // 一番左側を右側へ移動。
                Vector3 pst = bldPost.transform.position;
                // A piece moves only once it is more than one spacing left of the wall, and it
                // lands one spacing past the rightmost piece, so the pieces keep equal gaps. This
                // wrap runs only while the camera is moving.
                if (pst.x < m_LeftWall.position.x - m_BackDist)
                {
                    pst.x =  bldRPost.transform.position.x + m_BackDist;
                    bldPost.transform.position = pst;
                }
            }

            // --------------------------------------------------

            // 地面。
            GameObject groundPost = m_CityGround[0];            // 一番左側。
            GameObject groundRPost = m_CityGround[0];           // 右側。
            // Unlike the ruins, the ground wraps on every GAME_START frame, even after the camera
            // has reached its target.
            for (int i = 1; i < m_CityGround.Length; i++)
            {                    
                if (groundPost.transform.position.x > m_CityGround[i].transform.position.x)
                {
                    groundPost = m_CityGround[i];
                }
                if (groundRPost.transform.position.x < m_CityGround[i].transform.position.x)
                {
                    groundRPost = m_CityGround[i];
                }
            }
            // 一番左側を右の方へ移動。
            if (groundPost.transform.position.x < m_LeftWall.position.x - m_GroundDist)
            {
                Vector3 pst = groundPost.transform.position;
                pst.x = groundRPost.transform.position.x + m_GroundDist;
                groundPost.transform.position = pst;
            }

            // --------------------------------------------------

            // もうボスだったら中止。
            if (m_GameController.m_BossState == GameController.C_BOSS_FIRE)
                return;

            // ボスゾーン座標へプレイヤーに付けて移動する。
            if (m_PlayerBody.position.x > m_BossSwitch.position.x)
            {
                // The switch is pulled right along with the player, so it never lies behind them,
                // and it never moves back.
                Vector3 buss = m_BossSwitch.position;
                buss.x = m_PlayerBody.position.x;
                m_BossSwitch.position = buss;
            }

            Vector3 playerPost = m_PlayerBody.position;
            // The target only grows, so the camera follows the player forward but never back.
            if (playerPost.x > m_CameraPost.x)
            {
                m_CameraPost.x = playerPost.x;
            }
            
            
        }
    }
}
