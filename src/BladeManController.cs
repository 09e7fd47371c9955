/*
 * Walks an enemy back and forth along the sloped line between two post transforms, turning 180
 * degrees at each end. It does nothing until it is at or below the camera's LeftWall height. After
 * that, each frame moves it horizontally by speed times delta time and vertically by that distance
 * times the slope between the posts. It destroys itself once it passes left of the camera's
 * StageTrash point.
 */
using UnityEngine;

public class BladeManController : MonoBehaviour
{
    public float m_EnemySpeed;
    float m_FireFreq;
    EnemyController m_EnemyController;
    public Transform m_FirePost;
    Transform m_RightWall;
    Transform m_LeftWall;
    Transform m_SpawnStop;
    int m_EnemyDirect = 1;
    public Transform m_RightPost;
    public Transform m_LeftPost;
    float m_YAxisRatio;
    // Use this for initialization
    void Start()
    {
        m_EnemyDirect = 1;
        m_EnemyController = GetComponent<EnemyController>();
        m_RightWall = Camera.main.transform.Find("RightWall");
        m_LeftWall = Camera.main.transform.Find("LeftWall");
        m_SpawnStop = Camera.main.transform.Find("StageTrash");
        m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_MOVE;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y > m_LeftWall.position.y) { return; }
        float distance = (Time.deltaTime * m_EnemySpeed);
        if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_MOVE)
        {
            if (transform.position.x + distance > m_RightPost.position.x && m_EnemyDirect == 1)
            {
                m_EnemyDirect = -1;
                gameObject.transform.Rotate(0, 180, 0);
            }
            else if (transform.position.x - distance < m_LeftPost.position.x && m_EnemyDirect == -1)
            {
                m_EnemyDirect = 1;
                gameObject.transform.Rotate(0, 180, 0);
            }
            // The slope is worked out on the first move; posts at (0,0) and (4,1) give 0.25, so
            // moving 0.4 in x also rises 0.1. A flat path gives 0 and is simply recomputed.
            if (m_YAxisRatio == 0)
            {
                m_YAxisRatio = (m_RightPost.position.y - m_LeftPost.position.y) / (m_RightPost.position.x - m_LeftPost.position.x);
            }
            Vector3 temp = gameObject.transform.position;
            temp.x += m_EnemyDirect * distance;
            temp.y += m_EnemyDirect * distance * m_YAxisRatio;
            gameObject.transform.position = temp;
            if (transform.position.x < m_SpawnStop.position.x)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
