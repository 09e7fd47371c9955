/*
 * Shows a fire object while a linked CellController is idle and hides it while that controller
 * moves, mirroring this in the shared EnemyController state. Start scales the enemy's life and
 * points once by two GameController factors. OnEnemyDestroy reports the death to the cell
 * controller.
 */
using UnityEngine;

public class LazerController : MonoBehaviour
{
    EnemyController m_EnemyController;
    GameController m_GameController;

    public GameObject m_Fire;
    public CellController m_CellController;
    // -------------------------------------------------
    // Start is called before the first frame update
    void Start()
    {
        m_EnemyController = GetComponent<EnemyController>();
        m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_IDLE;

        m_GameController = GameObject.Find("GameView").GetComponent<GameController>();
        // Both values are multiplied by m_GameEnemy × m_GameUnit, so life 10 with factors 2 and 3
        // becomes 60.
        m_EnemyController.m_EnemyLife    *= m_GameController.m_GameEnemy * m_GameController.m_GameUnit;
        m_EnemyController.m_EnemyPoint   *= m_GameController.m_GameEnemy * m_GameController.m_GameUnit;  
    }

    // -------------------------------------------------
    void OnEnemyDestroy()
    {
        m_CellController.OnEnemyDead(1);
    }

    // -------------------------------------------------
    void Update()
    {
        if(m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_DEAD)
        {
            return;
        }

        // Only two transitions exist: idle to fire while the cell is idle, and fire back to idle
        // once the cell moves. Other cell states leave the fire object as it is.
        if(m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_IDLE &&
           m_CellController.m_EnemyState == VehicleController.C_ENEMY_IDLE)
        {
            m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_FIRE;
            m_Fire.SetActive(true);
        }
        else if(m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_FIRE &&
                m_CellController.m_EnemyState == VehicleController.C_ENEMY_MOVE)
        {
            m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_IDLE;
            m_Fire.SetActive(false);
        }
    }
}
