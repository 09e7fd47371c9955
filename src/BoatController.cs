/*
 * A boat vehicle that keeps its right edge pinned to the camera's right wall, shuffles back and
 * forth firing lobbed bullets, and stops to drop off enemies. In the move state it drifts left
 * until m_Right reaches the wall, then reverses. When m_Left passes the wall going right, it
 * enters a spawn state holding a batch of C_SPAWN_LOT enemies. The spawn state releases one
 * m_NavyEnemy each time the spawn counter expires, until the batch or the m_SpawnSize budget runs
 * out, then it returns to moving. State codes come from VehicleController, with C_ENEMY_SPAWN
 * added here.
 */
using UnityEngine;

public class BoatController : VehicleController
{
    //base component
    public GameObject m_NavyEnemy;
    //pre define side
    public Transform m_Left;
    public Transform m_Right;
    public Transform m_RightWall;
    public Transform m_Spawn;
    public Transform m_Fire;
    //condition boat spawn
    public float m_SpawnSpeed;
    public float m_SpawnInterval;
    float m_SpawnCounter;
    public int m_SpawnSize;
    /// <summary>
    /// Enemies per stop, while m_SpawnSize caps the total across stops. A size of 6 gives one stop
    /// of 4 and one of 2; after that, each spawn state ends in the frame it begins.
    /// </summary>
    const int C_SPAWN_LOT = 4;
    int m_EnemyCounter;

    //moving boat
    public float m_MoveSpeed;
    int m_MoveDirect;
    const int C_ENEMY_SPAWN = 23;

    //boat attack
    public float m_AttackSpeed;
    public float m_AttackInterval;
    float m_AttackCounter;
    Transform m_TrashView;

    public GameObject m_BulletType;
    public float m_BulletForce;
    // Use this for initialization
    void Start()
    {
        OnStart();
        m_TrashView = GameObject.Find("TrashView").transform;
        m_RightWall = Camera.main.transform.Find("RightWall");
        m_EnemyState = C_ENEMY_MOVE;
        m_SpawnCounter = m_SpawnInterval;
        m_AttackCounter = m_AttackInterval;
        m_MoveDirect = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_EnemyState == C_ENEMY_DEAD) { return; }
        Vector3 contPos = transform.position;
        // If the camera's right wall has moved past the boat's right edge, the boat is shifted so
        // that edge sits on the wall again.
        if (m_Right.position.x < m_RightWall.position.x)
        {
            contPos.x += m_RightWall.position.x - m_Right.position.x;
            transform.position = contPos;
        }
        if (m_EnemyState == C_ENEMY_MOVE)
        {
            float distance = (Time.deltaTime * m_MoveSpeed);
            if (m_Left.position.x + distance > m_RightWall.position.x && m_MoveDirect == 1)
            {
                m_EnemyState = C_ENEMY_SPAWN;
                m_MoveDirect = -1;
                m_EnemyCounter = C_SPAWN_LOT;
            }
            else if (m_Right.position.x - distance < m_RightWall.position.x && m_MoveDirect == -1)
            {
                m_MoveDirect = 1;
            }
            contPos.x += m_MoveDirect * distance; transform.position = contPos;

            // Create bullet
            m_AttackCounter -= Time.deltaTime * m_AttackSpeed;
            if (m_AttackCounter < 0)
            {
                GameObject tmpBullet = (GameObject)Instantiate(m_BulletType, m_Fire.position, Quaternion.identity);
                // An x between -0.75 and -0.25 with y of 1 sends each bullet upward and back to
                // the left, and the Rigidbody2D carries it from there.
                Vector2 dir = new Vector2(Random.Range(-.75f, -.25f), 1);
                tmpBullet.GetComponent<Rigidbody2D>().velocity = dir * m_BulletForce;
                tmpBullet.transform.parent = m_TrashView;
                m_AttackCounter = m_AttackInterval;
            }
        }
        else if (m_EnemyState == C_ENEMY_SPAWN)
        {
            m_SpawnCounter -= Time.deltaTime * m_SpawnSpeed;
            // The spawn counter is reloaded only when an enemy actually appears.
            if (m_SpawnCounter < 0 && m_EnemyCounter > 0 && m_SpawnSize > 0)
            {
                Debug.Log("Enemy Spawn");
                Vector3 posEnemy = m_NavyEnemy.transform.position;
                posEnemy.x = m_Spawn.position.x;
                posEnemy.y = m_Spawn.position.y;
                GameObject enemyTempl = (GameObject)Instantiate(m_NavyEnemy, posEnemy, Quaternion.identity);
                enemyTempl.transform.parent = GetStageSpawn();
                m_SpawnCounter = m_SpawnInterval;
                m_EnemyCounter--;
                m_SpawnSize--;
            }
            if(m_EnemyCounter <= 0 || m_SpawnSize <= 0)
            {
                m_EnemyState = C_ENEMY_MOVE;
            }
        }
    }
}
