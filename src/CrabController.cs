/*
 * Runs a boss crab through a cycle of states kept in the inherited m_EnemyState. It stays hidden,
 * with its collider and leg animations off, until the game controller's m_BossState equals
 * C_BOSS_FIRE. It then walks back and forth between the camera's wall markers for a random
 * distance, pauses, fires several volleys of sword projectiles, and walks again. Walking and
 * attacking both count down values scaled by speed and Time.deltaTime, so a phase lasts the
 * counter divided by its speed, in seconds.
 */
using UnityEngine;

public class CrabController : VehicleController
{
    public float m_BulletForce;

    public float m_SpeedAttack;
    private float m_AttackDist;
    public float m_AttackFreq;

    /// <summary>
    /// Sign of horizontal travel: C_FIRE_AHEAD (-1) moves left and C_FIRE_BACK (1) moves right,
    /// since it is multiplied into each step.
    /// </summary>
    private int m_FireDirect;
    private const int C_FIRE_AHEAD = -1;
    private const int C_FIRE_BACK = 1;

    public float m_SpeedMove;

    public Transform m_LFire;
    public Transform m_RFire;

    public GameObject m_SwordTmpl;
    private int m_SwordCounter;
    public int m_SwordInterval;
    private Transform m_TrashView;

    private Transform m_RightWall;
    private Transform m_LeftWall;

    public Transform m_BossSpawn;
    private float m_MoveDist;
    private const float C_MOVE_LOWER = 0.5f;
    private const float C_MOVE_UPPER = 1.5f;
    /// <summary>
    /// Gap between the wall markers, measured once when the boss appears and reused to size every
    /// later walk. Walks span 0.5 to 1.5 times it, so a 10-unit gap gives 5 to 15 units.
    /// </summary>
    private float m_MoveRange;

    private const int C_BOSS_ATTACK = 11;
    private const int C_BOSS_HIDE = 12;

    /// <summary>
    /// The four leg animators, enabled only while walking.
    /// </summary>
    private FrameAnimation[] m_SkelAnim;
    public Transform m_Foot;

    void Start()
    {
        OnStart();

        m_RightWall = Camera.main.transform.Find("RightWall");
        m_LeftWall = Camera.main.transform.Find("LeftWall");
        m_BossSpawn = Camera.main.transform.Find("BossSpawn");

        m_TrashView = GameObject.Find("TrashView").transform;

        // Kept off while hidden, so this collider takes no contacts until the boss appears.
        GetComponent<BoxCollider2D>().enabled = false;

        m_EnemyState = C_BOSS_HIDE;

        m_FireDirect = C_FIRE_AHEAD;
        m_SkelAnim = new FrameAnimation[4];
        m_SkelAnim[0] = m_Foot.Find("LFront").GetComponent<FrameAnimation>();
        m_SkelAnim[1] = m_Foot.Find("LBack").GetComponent<FrameAnimation>();
        m_SkelAnim[2] = m_Foot.Find("RFront").GetComponent<FrameAnimation>();
        m_SkelAnim[3] = m_Foot.Find("RBack").GetComponent<FrameAnimation>();
        for (int count = 0; count < m_SkelAnim.Length; count++)
        {
            m_SkelAnim[count].m_Enable = false;
        }
    }

    void Update()
    {
        if (m_EnemyState == C_BOSS_HIDE)
        {
            if (m_GameControl.m_BossState == GameController.C_BOSS_FIRE)
            {
                GetComponent<BoxCollider2D>().enabled = true;
                m_EnemyState = C_ENEMY_MOVE;

                // Abs keeps the range positive whichever wall lies further right.
                m_MoveRange = Mathf.Abs(m_RightWall.position.x - m_LeftWall.position.x);
                m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_MoveRange;
                for (int count = 0; count < m_SkelAnim.Length; count++)
                {
                    m_SkelAnim[count].m_Enable = true;
                }
            }
        }
        else if (m_EnemyState == C_ENEMY_MOVE)
        {
            var t_MoveStep = Time.deltaTime * m_SpeedMove;
            m_MoveDist -= t_MoveStep;
            if (m_MoveDist < 0.0f)
            {
                m_EnemyState = C_ENEMY_IDLE;
                m_AttackDist = m_AttackFreq;
                for (int count = 0; count < m_SkelAnim.Length; count++)
                {
                    m_SkelAnim[count].m_Enable = false;
                }
            }
            else
            {
                var t_BossPost = gameObject.transform.position;
                // Turns around only when the next step would carry the right fire point past the
                // right wall while heading right, or the left fire point past the left wall while
                // heading left. Checking the direction stops it flipping back every frame while it
                // is still beyond a wall. Only m_Foot is rotated.
                if (m_RFire.position.x + t_MoveStep > m_RightWall.position.x
                    && m_FireDirect == C_FIRE_BACK)
                {
                    m_FireDirect = C_FIRE_AHEAD;
                    m_Foot.Rotate(0f, 180f, 0f);
                }
                else if (m_LFire.position.x - t_MoveStep < m_LeftWall.position.x
                    && m_FireDirect == C_FIRE_AHEAD)
                {
                    m_FireDirect = C_FIRE_BACK;
                    m_Foot.Rotate(0f, 180f, 0f);
                }
                t_BossPost.x += m_FireDirect * t_MoveStep;
                gameObject.transform.GetComponent<Rigidbody2D>().MovePosition(t_BossPost);
            }
        }
        else if (m_EnemyState == C_ENEMY_IDLE)
        {
            // The idle pause lasts m_AttackFreq / m_SpeedAttack seconds, and the counter is reset
            // on leaving, so the first volley waits one more interval.
            m_AttackDist -= Time.deltaTime * m_SpeedAttack;
            if (m_AttackDist < 0.0f)
            {
                // Sets the number of volleys. Because the counter is decremented before the check,
                // at least one volley is fired even when m_SwordInterval is 0 or less.
                m_SwordCounter = m_SwordInterval;
                m_EnemyState = C_BOSS_ATTACK;
                m_AttackDist = m_AttackFreq;
            }
        }
        else if (m_EnemyState == C_BOSS_ATTACK)
        {
            m_AttackDist -= Time.deltaTime * m_SpeedAttack;
            if (m_AttackDist < 0.0f)
            {
                m_SwordCounter--;
                float t_FireAngle = 20.0f;
                // Three pairs per volley: from m_RFire at 20, 0 and -20 degrees, and from m_LFire
                // along the negated vectors, i.e. 200, 180 and 160 degrees. Each has speed
                // m_BulletForce, since the direction is a unit vector.
                for (float count = 0; count < 3; ++count)
                {
                    float t_Radian = t_FireAngle * Mathf.Deg2Rad;
                    var t_Vector = new Vector2(Mathf.Cos(t_Radian), Mathf.Sin(t_Radian));
                    var t_WhizBullet = Instantiate(m_SwordTmpl, m_RFire.position, Quaternion.identity);
                    t_WhizBullet.GetComponent<Rigidbody2D>().velocity
                        = m_BulletForce * t_Vector;
                    // Projectiles are parented under TrashView, not under the boss.
                    t_WhizBullet.transform.parent = m_TrashView;
                    t_Vector = t_Vector * -1.0f;
                    t_WhizBullet = Instantiate(m_SwordTmpl, m_LFire.position, Quaternion.identity);
                    t_WhizBullet.GetComponent<Rigidbody2D>().velocity
                        = m_BulletForce * t_Vector;
                    t_WhizBullet.transform.parent = m_TrashView;
                    t_FireAngle -= 20;
                }
                m_AttackDist = m_AttackFreq;
                if (m_SwordCounter <= 0)
                {
                    m_EnemyState = C_ENEMY_MOVE;
                    // The new walk length reuses the range measured when the boss appeared.
                    m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_MoveRange;
                    for (int count = 0; count < m_SkelAnim.Length; count++)
                    {
                        m_SkelAnim[count].m_Enable = true;
                    }
                }
            }
        }
    }
}
