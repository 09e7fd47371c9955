/*
 * A boss vehicle made of a laser cell that slides between the camera walls and two doors that
 * release spider enemies. It waits hidden until the cell drops below the camera's LeftWall height,
 * then shows the cell and switches on a timer between moving and idle. While moving, the cell
 * slides at m_SpeedMove and turns back when its left or right edge passes a wall. While idle, a
 * spawn counter runs: the next door shows its open sprite during the last quarter of the interval,
 * and when the counter expires a SpiderController enemy appears at that door. The doors take
 * turns, and m_SpawnSize caps the total.
 */
using UnityEngine;

public class CellController : VehicleController
{
    public GameObject m_RobotEnemy;
    public Transform m_Door1;
    public Transform m_Door2;
    public Transform m_LeftWall;
    public Transform m_RightWall;
    public Transform m_LeftCell;
    public Transform m_RightCell;
    const int C_ENEMY_LIFE_1X = 1;
    const int C_ENEMY_LIFE_2X = 2;
    const int C_ENEMY_LIFE_3X = 3;
    int m_MoveDirect;
    public float m_SpeedMove;
    public Transform m_LazerCell;
    public float m_SpawnSpeed;
    public float m_SpawnInterval;
    float m_SpawnCounter;
    public int m_SpawnSize;
    int m_DoorIndex;
    public Sprite m_DoorOpen;
    public Sprite m_DoorLock;

    public float m_StateSpeed;
    public float m_StateInterval;
    float m_StateCouter;
    Transform m_TrashView;

    /// <summary>
    /// A local state code for the waiting phase before the boss appears; the other codes come from
    /// VehicleController.
    /// </summary>
    const int C_BOSS_HIDE = 12;
    // Use this for initialization
    void Start()
    {
        OnStart();
        m_MoveDirect = 1;
        //--cell
        m_RightWall = Camera.main.transform.Find("RightWall");
        m_LeftWall = Camera.main.transform.Find("LeftWall");
        m_TrashView = GameObject.Find("TrashView").transform;
        //lazer setup
        m_DoorIndex = 1;
        m_SpawnCounter = m_SpawnInterval;
        m_LazerCell.gameObject.SetActive(false);
        m_EnemyState = C_BOSS_HIDE;
        m_StateCouter = m_StateInterval;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_EnemyState == C_ENEMY_DEAD) { return; }
        if (m_EnemyState == C_BOSS_HIDE)
        {
            if (m_LeftWall.position.y > m_LazerCell.position.y)
            {
                m_LazerCell.gameObject.SetActive(true);
                m_EnemyState = C_ENEMY_MOVE;
            }
        }
        else
        {
            // This timer runs only after the reveal, and each expiry flips between idle and move,
            // so the cell moves for one interval and then pauses for one.
            m_StateCouter -= Time.deltaTime * m_StateSpeed;
            if (m_StateCouter < 0)
            {
                if (m_EnemyState == C_ENEMY_IDLE)
                {
                    m_EnemyState = C_ENEMY_MOVE;
                }
                else
                {
                    m_EnemyState = C_ENEMY_IDLE;
                }
                m_StateCouter = m_StateInterval;
            }
            // The edge checks use the m_LeftCell and m_RightCell markers, while the movement
            // shifts m_LazerCell, so the markers are expected to move with it.
            if (m_EnemyState == C_ENEMY_MOVE)
            {
                if (m_LeftCell.position.x < m_LeftWall.position.x && m_MoveDirect == -1)
                {
                    m_MoveDirect = 1;
                }
                else if (m_RightCell.position.x > m_RightWall.position.x && m_MoveDirect == 1)
                {
                    m_MoveDirect = -1;
                }
                Vector3 tmp = m_LazerCell.position;
                tmp.x += Time.deltaTime * m_SpeedMove * m_MoveDirect;
                m_LazerCell.position = tmp;
            }
            if (m_EnemyState == C_ENEMY_IDLE)
            {
                m_SpawnCounter -= Time.deltaTime * m_SpawnSpeed;

                // Example: an interval of 4 at spawn speed 1 opens the door after 3 seconds of
                // idle and spawns at 4. The counter is not reset when the state changes, so a
                // countdown begun in one idle phase carries into the next.
                if (m_SpawnCounter < m_SpawnInterval * .25f)
                {
                    if (m_DoorIndex == 1)
                    {
                        m_Door1.GetComponent<SpriteRenderer>().sprite = m_DoorOpen;
                    }
                    else if (m_DoorIndex == 2)
                    {
                        m_Door2.GetComponent<SpriteRenderer>().sprite = m_DoorOpen;
                    }
                }
                // Each spawn relocks the door it used and points m_DoorIndex at the other door for
                // the next spawn.
                if (m_SpawnCounter < 0 && m_SpawnSize > 0)
                {
                    Debug.Log("Enemy Spawn");
                    Vector3 posEnemy = m_RobotEnemy.transform.position;
                    if (m_DoorIndex == 1)
                    {
                        posEnemy.x = m_Door1.position.x;
                        posEnemy.y = m_Door1.position.y;
                        m_Door1.GetComponent<SpriteRenderer>().sprite = m_DoorLock;
                        m_DoorIndex = 2;
                    }
                    else
                    {
                        posEnemy.x = m_Door2.position.x;
                        posEnemy.y = m_Door2.position.y;
                        m_Door2.GetComponent<SpriteRenderer>().sprite = m_DoorLock;
                        m_DoorIndex = 1;
                    }
                    GameObject enemyTempl = (GameObject)Instantiate(m_RobotEnemy, posEnemy, Quaternion.identity);
                    // The spider patrols between the two doors' x positions.
                    enemyTempl.GetComponent<SpiderController>().m_LeftPost = m_Door1.position.x;
                    enemyTempl.GetComponent<SpiderController>().m_RightPost = m_Door2.position.x;
                    enemyTempl.transform.parent = GetStageSpawn();
                    m_SpawnCounter = m_SpawnInterval;
                    m_SpawnSize--;
                }
            }
        }
    }
}
