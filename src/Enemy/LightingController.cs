/*
 * Toggles a laser object on and off in a repeating cycle. A countdown, reduced each frame by
 * elapsed time times a speed, flips the local state between idle and fire. Entering fire shows the
 * laser and returning to idle hides it.
 */
using UnityEngine;

namespace Enemy
{
    public class LightingController : MonoBehaviour
    {
        int m_EnemyState;
        public float m_StateInterval;
        public float m_StateSpeed;
        float m_StateCounter;
        public GameObject m_Laser;
        // -------------------------------------------------
        // Start is called before the first frame update
        void Start()
        {
            m_EnemyState = EnemyController.C_ENEMY_IDLE;
            // The first switch comes after a random 25% to 100% of the interval, so with an
            // interval of 4 it falls between 1 and 4, which staggers copies that start together.
            m_StateCounter = UnityEngine.Random.Range(0.25f, 1.0f) * m_StateInterval;
        }

        // -------------------------------------------------
        void Update()
        {
            if(m_EnemyState == EnemyController.C_ENEMY_DEAD)
            {
                return;
            }

            // Each later phase lasts m_StateInterval / m_StateSpeed seconds, and a speed of zero
            // halts the cycle.
            m_StateCounter -= Time.deltaTime * m_StateSpeed;
            if(m_StateCounter < 0.0f)
            {
                if(m_EnemyState == EnemyController.C_ENEMY_IDLE)
                {
                    m_EnemyState = EnemyController.C_ENEMY_FIRE;
                    m_Laser.SetActive(true);
                }
                else
                {
                    m_EnemyState = EnemyController.C_ENEMY_IDLE;
                    m_Laser.SetActive(false);
                }
                m_StateCounter = m_StateInterval;
            }
        }
    }
}
