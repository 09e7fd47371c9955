/*
 * Controls a ground gunner that walks along a slope between two marker transforms and stops from
 * time to time to fire bazooka shells at the player, using the state code on its EnemyController.
 * Each phase lasts 0.75 to 1.25 times the horizontal gap between the markers, used up at
 * m_MoveSpeed per second. The body animation runs while firing and the foot animation while
 * walking.
 */
using UnityEngine;

public class GunnerController : MonoBehaviour
{
    public GameObject m_BulletBazoka;
    public float m_BulletForce;
    public float m_AttackSpeed;
    public float m_AttackInterval;
    private float m_AttackCounter;
    private Transform m_PlayerPost;
    private EnemyController m_EnemyController;

    private Transform m_RightWall;
    private Transform m_LeftWall;
    private Transform m_FirePost;

    private int m_MoveDirect;
    public float m_MoveSpeed;
    public Transform m_RightPost;
    public Transform m_LeftPost;
    private float m_MoveDist;
    private const float C_MOVE_LOWER = 0.75f;
    private const float C_MOVE_UPPER = 1.25f;

    private float m_YAxisRatio;
    public Transform m_Foot;
    public Transform m_Body;
    public Transform m_Spawn;

    void Start()
    {
        m_PlayerPost = GameObject.Find("PlayerView").transform.Find("Body");
        m_EnemyController = GetComponent<EnemyController>();

        m_RightWall = Camera.main.transform.Find("RightWall");
        m_LeftWall = Camera.main.transform.Find("LeftWall");
        m_FirePost = transform.Find("Fire");

        // Starts heading left, and the rotation mirrors the model to match.
        m_MoveDirect = -1;
        transform.Rotate(0f, 180f, 0f);

        m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_MOVE;
        m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * (m_RightPost.position.x - m_LeftPost.position.x);
    }

    void Update()
    {
        if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_DEAD)
        {
            return;
        }

        // Everything waits, phase counters included, while m_Spawn is above the LeftWall marker's
        // height or the Fire child is below the RightWall marker's height.
        if (m_Spawn.position.y > m_LeftWall.position.y || m_FirePost.position.y < m_RightWall.position.y)
        {
            return;
        }
        var t_MoveStep = Time.deltaTime * m_MoveSpeed;
        m_MoveDist -= t_MoveStep;
        if (m_MoveDist < 0.0f)
        {
            if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_FIRE)
            {
                m_Body.GetComponent<FrameAnimation>().m_Enable = false;
                m_Foot.GetComponent<FrameAnimation>().m_Enable = true;
                m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_MOVE;
            }
            else if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_MOVE)
            {
                m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_FIRE;
                m_AttackCounter = m_AttackInterval;
                m_Body.GetComponent<FrameAnimation>().m_Enable = true;
                m_Foot.GetComponent<FrameAnimation>().m_Enable = false;
            }

            m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * (m_RightPost.position.x - m_LeftPost.position.x);
        }

        if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_FIRE)
        {
            // The on-screen check uses the EnemyController's aim point (its Shoot child or its
            // transform), not this class's Fire child. While that point is outside the walls, the
            // attack counter does not tick.
            if (m_EnemyController.m_FirePost.position.x < m_LeftWall.position.x ||
                m_EnemyController.m_FirePost.position.x > m_RightWall.position.x)
            {
                return;
            }

            m_AttackCounter -= Time.deltaTime * m_AttackSpeed;
            if (m_AttackCounter < 0.0f)
            {
                m_AttackCounter = m_AttackInterval;
                // Turns to face the player only when a shot is due, so between shots it keeps its
                // walking facing.
                if (transform.position.x > m_PlayerPost.position.x && m_MoveDirect == 1)
                {
                    m_MoveDirect = -1;
                    gameObject.transform.Rotate(0f, 180f, 0f);
                }
                else if (transform.position.x < m_PlayerPost.position.x && m_MoveDirect == -1)
                {
                    m_MoveDirect = 1;
                    gameObject.transform.Rotate(0f, 180f, 0f);
                }
                var t_WhizBullet = Instantiate(m_BulletBazoka, m_FirePost.position, Quaternion.identity);
                // Shell velocity is (±0.75, 1.25) times m_BulletForce, forward and upward relative
                // to the facing.
                var t_NextStep = new Vector2(m_MoveDirect * 0.75f, 1.25f);
                t_WhizBullet.GetComponent<Rigidbody2D>().velocity = t_NextStep * m_BulletForce;
            }
        }
        else if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_MOVE)
        {
            // Reverses at a marker only when the next step would pass it in the current direction.
            if (transform.position.x + t_MoveStep > m_RightPost.position.x && m_MoveDirect == 1)
            {
                m_MoveDirect = -1;
                transform.Rotate(0f, 180f, 0f);
            }
            else if (transform.position.x - t_MoveStep < m_LeftPost.position.x && m_MoveDirect == -1)
            {
                m_MoveDirect = 1;
                transform.Rotate(0f, 180f, 0f);
            }
            // The slope is computed on first use; a flat path gives 0 and is simply computed again
            // each frame. Example: markers at (0, 0) and (4, 2) give 0.5, so a 0.1 step right also
            // raises y by 0.05.
            if (m_YAxisRatio == 0.0f)
            {
                m_YAxisRatio = (m_RightPost.position.y - m_LeftPost.position.y) / (m_RightPost.position.x - m_LeftPost.position.x);
            }
            var t_MoveObject = gameObject.transform.position;
            t_MoveObject.x += m_MoveDirect * t_MoveStep;
            t_MoveObject.y += m_MoveDirect * t_MoveStep * m_YAxisRatio;
            transform.position = t_MoveObject;
        }
    }
}
