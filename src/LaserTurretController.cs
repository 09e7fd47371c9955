/*
 * Runs the same timed idle and fire laser cycle, but keeps the state in the referenced
 * EnemyController's shared field. Once that field is set to dead, the laser stops toggling and
 * stays as it was.
 */
using UnityEngine;

public class LaserTurretController : MonoBehaviour
{
    public EnemyController m_EnemyController;
    public float m_StateInterval;
    public float m_StateSpeed;
    float m_StateCounter;
    public GameObject m_Laser;
    // -------------------------------------------------
    // Start is called before the first frame update
    void Start()
    {
        m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_IDLE;
        // The first switch comes after a random 25% to 100% of the interval. Each later phase
        // lasts m_StateInterval / m_StateSpeed seconds.
        m_StateCounter = UnityEngine.Random.Range(0.25f, 1.0f) * m_StateInterval;
    }

    // -------------------------------------------------
    void Update()
    {
        if(m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_DEAD)
        {
            return;
        }

        m_StateCounter -= Time.deltaTime * m_StateSpeed;
        if(m_StateCounter < 0.0f)
        {
            if(m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_IDLE)
            {
                m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_FIRE;
                m_Laser.SetActive(true);
            }
            else
            {
                m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_IDLE;
                m_Laser.SetActive(false);
            }
            m_StateCounter = m_StateInterval;
        }
    }
}
