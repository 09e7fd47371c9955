/*
 * Moves a ground enemy horizontally at constant speed toward the side the player was on at spawn,
 * but only while its EnemyController is in the move state. The direction is never changed
 * afterwards.
 */
using UnityEngine;

public class CroachController : MonoBehaviour
{
    public float m_EnemySpeed;
    private int m_EnemyDirect;
    private EnemyController m_EnemyController;

    void Start()
    {
        m_EnemyController = GetComponent<EnemyController>();
        m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_MOVE;

        if (transform.position.x < m_EnemyController.m_PlayerPost.position.x)
        {
            m_EnemyDirect = EnemyController.C_DIRECT_RIGHT;
            // Rotating 180 degrees about y mirrors the enemy to face right.
            gameObject.transform.Rotate(0f, 180f, 0f);
        }
        else
        {
            m_EnemyDirect = EnemyController.C_DIRECT_LEFT;
        }
    }
    void Update()
    {
        if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_MOVE)
        {
            var t_CrtObject = gameObject.transform.position;
            t_CrtObject.x += m_EnemyDirect * m_EnemySpeed * Time.deltaTime;
            gameObject.transform.position = t_CrtObject;
        }
    }
}
