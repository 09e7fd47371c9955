/*
 * Scrolls the main camera right toward a target x that only ever grows as the player advances,
 * stepping at m_CamSpeed without passing it. While catching up, backdrop pieces drift at half the
 * camera's step, and backdrop or ground pieces left of m_LeftWall by a full spacing jump to the
 * right end of their row. Once FixedUpdate turns m_BossState from C_BOSS_ATTACK to C_BOSS_FIRE,
 * the target stops following the player.
 */
using UnityEngine;

namespace City
{
    public class CameraController : MonoBehaviour
    {
        public Transform m_PlayerBody;
        public GameController m_GameController;
        public Transform m_LeftWall;
        public Transform m_BossSwitch;
        public Transform m_PlayerSpawn;

        public GameObject[] m_CityGround;
        public GameObject[] m_CityBack;
        /// <summary>
        /// Spacing between neighbouring pieces, taken from the first two in each array, so each
        /// array needs at least two evenly spaced pieces.
        /// </summary>
        float m_GroundDist;
        float m_BackDist;
        public float m_CamSpeed;
        
        /// <summary>
        /// Target x the camera eases toward; y and z stay at the camera's start position.
        /// </summary>
        Vector3 m_CameraPost;
        const float C_SPEED_BACK = 0.5f;

        void Start()
        {
            m_GroundDist = Mathf.Abs(m_CityGround[1].transform.position.x - m_CityGround[0].transform.position.x);
            m_BackDist = Mathf.Abs(m_CityBack[1].transform.position.x - m_CityBack[0].transform.position.x);
            m_CameraPost = Camera.main.transform.position;
        }


        void FixedUpdate()
        {
            if (m_GameController.m_BossState == GameController.C_BOSS_ATTACK)
            {
                // Setting 3 here makes this run once and stops Update from raising the target
                // again; e.g. target 10, spawn 30 gives 20.
                m_GameController.m_BossState = GameController.C_BOSS_FIRE;
                m_CameraPost.x += (m_GameController.m_BossSpawn.x - m_CameraPost.x) / 2;
            }
        }
        void Update()
        {
            if (m_GameController.gameState == GameController.GAME_CONGA)
                return;

            Vector3 playerPost = m_PlayerBody.position;
            Vector3 camPost = Camera.main.transform.position;
            if (camPost.x < m_CameraPost.x)
            {
                // E.g. speed 8 at 0.02s gives 0.16 for the camera and 0.08 for the backdrop, so
                // the backdrop lags for depth.
                float moveX = m_CamSpeed * Time.deltaTime;
                float backMoveX = moveX * C_SPEED_BACK;
                // Clamps the last step so the camera lands exactly on the target.
                if (camPost.x + moveX > m_CameraPost.x)
                {
                    camPost.x = m_CameraPost.x;
                }
                else
                {
                    camPost.x += moveX;
                }
                Camera.main.transform.position = camPost;
                GameObject leftMost = m_CityBack[0];
                GameObject rightMost = m_CityBack[0];

                // Starts at 0 because every piece must also be moved.
                for (int i = 0; i < m_CityBack.Length; i++)
                {
                    if (leftMost.transform.position.x > m_CityBack[i].transform.position.x)
                    {
                        leftMost = m_CityBack[i];
                    }
                    if(rightMost.transform.position.x < m_CityBack[i].transform.position.x)
                    {
                        rightMost = m_CityBack[i];
                    }
                    Vector3 objPost = m_CityBack[i].transform.position;
                    objPost.x += backMoveX;
                    m_CityBack[i].transform.position = objPost;
                }
                Vector3 leftMostPost = leftMost.transform.position;
                if (leftMostPost.x < m_LeftWall.position.x - m_BackDist)
                {
                    // E.g. spacing 20, wall at 0: a piece below -20 goes 20 past the rightmost
                    // one.
                    leftMostPost.x = rightMost.transform.position.x + m_BackDist;
                }
                leftMost.transform.position = leftMostPost;

                GameObject leftGround = m_CityGround[0];
                GameObject rightGround = m_CityGround[0];

                // Index 0 is already the starting pick, so the search starts at 1.
                for (int i = 1; i < m_CityGround.Length; i++)
                {
                    if (leftGround.transform.position.x > m_CityGround[i].transform.position.x)
                    {
                        leftGround = m_CityGround[i];
                    }
                    if(rightGround.transform.position.x < m_CityGround[i].transform.position.x)
                    {
                        rightGround = m_CityGround[i];
                    }
                }
                if(leftGround.transform.position.x < m_LeftWall.position.x - m_GroundDist)
                {
                    Vector3 pos = leftGround.transform.position;
                    pos.x = rightGround.transform.position.x + m_GroundDist;
                    leftGround.transform.position = pos;
                }
            }

            // Runs even when the camera has caught up.
            if (m_GameController.m_BossState == GameController.C_BOSS_FIRE)
                return;

            if(m_PlayerBody.position.x > m_BossSwitch.position.x)
            {
                Vector3 bsPost = m_BossSwitch.position;
                bsPost.x = m_PlayerBody.position.x;
                m_BossSwitch.position = bsPost;
            }
            if (playerPost.x > m_CameraPost.x)
            {
                m_CameraPost.x = playerPost.x;
            }

        }
    }
}
