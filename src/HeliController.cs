/*
 * Controls a helicopter enemy built on VehicleController that alternates between two phases. In
 * the fire phase it hovers in place and shoots fans of bullets toward the player's side. In the
 * spawn phase it patrols between the camera's wall markers and drops m_ParaEnemy objects. It
 * starts in C_ENEMY_IDLE and does neither until the first phase ends; each phase lasts until a
 * counter of 0.5 to 1.5 times the wall gap is used up at m_SpeedMove per second.
 */
using UnityEngine;

public class HeliController : VehicleController
{
    public GameObject m_ParaEnemy;

    public GameObject m_BulletType;
    public float m_BulletSpeed;
    public float m_SpeedAttack;
    private float m_AttackDist;
    public float m_AttackFreq;
    /// <summary>
    /// Direction sign: C_FIRE_AHEAD (-1) faces left and C_FIRE_BACK (1) faces right. It sets both
    /// the patrol direction and which side the bullet fan covers.
    /// </summary>
    private int m_FireDirect;
    private const int C_FIRE_AHEAD = -1;
    private const int C_FIRE_BACK = 1;

    private Transform m_PlayerPost;
    public float m_SpeedMove;
    private Transform m_FirePost;
    private Transform m_SpawnPost;

    private Transform m_TrashView;
    private Transform m_RightWall;
    private Transform m_LeftWall;
    private const int C_FIRE_BAND = 5; //amount of bullet formed
    private float m_MoveDist;
    private const float C_MOVE_LOWER = 0.5f;
    private const float C_MOVE_UPPER = 1.5f;
    private float m_MoveRange;
    private const float C_FIRE_ROTATE = 30f; //bullet rotate angle

    public float m_SpawnSpeed;
    public float m_SpawnInterval;
    private float m_SpawnDist;
    /// <summary>
    /// Total drops for this helicopter's lifetime; it is never refilled.
    /// </summary>
    public int m_SpawnSize;

    private Transform m_SpawnStop;
    private Transform m_SpawnStart;

    public const int C_ENEMY_FIRE = 10;
    public const int C_ENEMY_SPAWN = 11;

    void Start()
    {
        OnStart();
        m_PlayerPost = GameObject.Find("PlayerView").transform.Find("Body");
        m_FirePost = transform.Find("Fire");
        m_SpawnPost = transform.Find("Spawn");

        m_TrashView = GameObject.Find("TrashView").transform;
        m_RightWall = Camera.main.transform.Find("RightWall");
        m_LeftWall = Camera.main.transform.Find("LeftWall");

        m_SpawnStop = Camera.main.transform.Find("StageTrash");
        m_SpawnStart = Camera.main.transform.Find("StageSpawn");

        m_EnemyState = C_ENEMY_IDLE;
        m_FireDirect = C_FIRE_AHEAD;
        m_MoveRange = m_RightWall.position.x - m_LeftWall.position.x;

        m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_MoveRange;
        m_SpawnDist = m_SpawnInterval;
    }

    void Update()
    {
        var t_MoveStep = Time.deltaTime * m_SpeedMove;
        m_MoveDist -= t_MoveStep;
        if (m_MoveDist < 0.0f)
        {
            if (m_EnemyState == C_ENEMY_FIRE)
            {
                m_EnemyState = C_ENEMY_SPAWN;
            }
            else if (m_EnemyState != C_ENEMY_FIRE)
            {
                m_EnemyState = C_ENEMY_FIRE;
            }
            m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_MoveRange;
            // At a phase change, a helicopter left of the StageTrash marker is moved back to the
            // StageSpawn marker's x, keeping its y.
            if (transform.position.x < m_SpawnStop.position.x)
            {
                var t_PostX = transform.position;
                t_PostX.x = m_SpawnStart.position.x;
                transform.position = t_PostX;
            }
        }

        if (m_EnemyState == C_ENEMY_SPAWN)
        {
            var t_HeliMove = gameObject.transform.position;
            if (t_HeliMove.x + t_MoveStep > m_RightWall.position.x
                && m_FireDirect == C_FIRE_BACK)
            {
                m_FireDirect = C_FIRE_AHEAD;
                gameObject.transform.Rotate(0f, 180f, 0f);
            }
            else if (t_HeliMove.x - t_MoveStep < m_LeftWall.position.x
                && m_FireDirect == C_FIRE_AHEAD)
            {
                m_FireDirect = C_FIRE_BACK;
                gameObject.transform.Rotate(0f, 180f, 0f);
            }
            t_HeliMove.x += m_FireDirect * t_MoveStep;
            transform.position = t_HeliMove;

            // The drop timer runs only while the inherited game state equals C_GAME_PLAY. It drops
            // one enemy every m_SpawnInterval / m_SpawnSpeed seconds until m_SpawnSize reaches 0.
            if (m_GameControl.gameState == C_GAME_PLAY)
            {
                m_SpawnDist -= Time.deltaTime * m_SpawnSpeed;
                if (m_SpawnDist < 0.0f && m_SpawnSize > 0)
                {
                    var t_BombEnemy = Instantiate(m_ParaEnemy,
                        m_SpawnPost.position, Quaternion.identity);
                    t_BombEnemy.transform.parent = GetStageSpawn();
                    m_SpawnDist = m_SpawnInterval;
                    m_SpawnSize--;
                }
            }
        }
        else if (m_EnemyState == C_ENEMY_FIRE)
        {
            var t_AttackStep = Time.deltaTime * m_SpeedAttack;
            m_AttackDist -= t_AttackStep;
            // m_AttackDist starts at 0 and is not reset between phases. So with a positive
            // m_SpeedAttack, the first fire phase shoots on its first frame, and later phases
            // carry over the remaining wait.
            if (m_AttackDist < 0.0f)
            {
                m_AttackDist = m_AttackFreq;
                // Turns toward the player's side only when a volley is due.
                if (m_FireDirect == C_FIRE_AHEAD)
                {
                    if (transform.position.x < m_PlayerPost.position.x)
                    {
                        m_FireDirect = C_FIRE_BACK;
                        transform.Rotate(0f, 180f, 0f);
                    }
                }
                else if (m_FireDirect == C_FIRE_BACK)
                {
                    if (transform.position.x > m_PlayerPost.position.x)
                    {
                        m_FireDirect = C_FIRE_AHEAD;
                        transform.Rotate(0f, 180f, 0f);
                    }
                }
                // Fan of C_FIRE_BAND bullets, C_FIRE_ROTATE degrees apart. Facing right, it spans
                // -90, -60, -30, 0 and 30 degrees. Facing left, the start drops by 120 to -210,
                // giving -210 through -90, the mirror image.
                var t_FireAngle = -90f; //bullet vertical down
                if (m_FireDirect == C_FIRE_AHEAD)
                {
                    t_FireAngle -= C_FIRE_ROTATE * (C_FIRE_BAND - 1); //bullet angle start point
                }
                for (int count = 0; count < C_FIRE_BAND; ++count)
                {
                    float t_Radian = t_FireAngle * Mathf.Deg2Rad; //compute vector direction
                    var t_Vector = new Vector2(Mathf.Cos(t_Radian), Mathf.Sin(t_Radian));
                    var t_WhizBullet = Instantiate(m_BulletType,
                        m_FirePost.position, Quaternion.identity);
                    t_WhizBullet.GetComponent<Rigidbody2D>().velocity
                        = m_BulletSpeed * t_Vector;
                    t_FireAngle += C_FIRE_ROTATE;
                    t_WhizBullet.transform.parent = m_TrashView;
                }
            }
        }
    }
}
