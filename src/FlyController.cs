/*
 * Controls a flying enemy that alternates between a move phase and a fire phase through the state
 * code on its EnemyController. Each phase lasts until a counter, set to 0.25 to 0.75 times the gap
 * between the camera's wall markers, is used up at m_StateSpeed per second. While moving, it
 * bounces between the walls along a cosine wave. While firing, it holds its position, turns and
 * changes sprite to follow OnChange's aim, and shoots at a fixed interval.
 */
using UnityEngine;

public class FlyController : MonoBehaviour
{
    public int m_EnemyLife;
    public float m_StateSpeed;
    private float m_StateCounter;

    public GameObject m_BulletType;
    public float m_BulletSpeed;
    public float m_AttackSpeed;
    private float m_AttackCounter;
    public float m_AttackInterval;

    public Sprite[] m_AnimSprite;
    public Transform[] m_FirePost;
    private const int C_POST_HOZ = 0;
    private const int C_POST_HOZUP = 1;
    private const int C_POST_HOZDOWN = 2;

    private Transform m_BottomRight;
    private Transform m_TopLeft;
    private Transform m_EnemyExpire;
    private EnemyController m_EnemyController;

    /// <summary>
    /// Horizontal direction sign (1 right, -1 left), shared by movement, facing and shot direction.
    /// </summary>
    private int m_EnemyDirect = 1;
    private int m_AnimKey;
    private Transform m_TrashView;
    public float m_VertiOffset;
    public float m_HorizOffset;
    private const float C_MOVE_LOWER = 0.25f;
    private const float C_MOVE_UPPER = 0.75f;

    public int m_EnemyPoint;
    private float m_StateRange;
    private SpriteRenderer m_EnemySprite;

    void Start()
    {
        m_EnemyDirect = EnemyController.C_DIRECT_RIGHT;
        m_AnimKey = EnemyController.C_FIRE_HOZ;
        m_EnemyController = gameObject.GetComponent<EnemyController>();

        m_TrashView = GameObject.Find("TrashView").transform;

        m_BottomRight = Camera.main.transform.Find("RightWall");
        m_TopLeft = Camera.main.transform.Find("LeftWall");
        m_EnemyExpire = Camera.main.transform.Find("StageTrash");

        m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_MOVE;

        m_EnemySprite = transform.Find("Body").GetComponent<SpriteRenderer>();

        // Wall gap used to scale each phase; a 12-unit gap gives counters of 3 to 9.
        m_StateRange = (m_BottomRight.position.x - m_TopLeft.position.x);
        m_StateCounter = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_StateRange;
    }

    void Update()
    {
        var t_MoveStep = Time.deltaTime * m_StateSpeed;
        m_StateCounter -= t_MoveStep;
        if (m_StateCounter < 0.0f)
        {
            if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_FIRE)
            {
                m_EnemySprite.sprite = m_AnimSprite[EnemyController.C_FIRE_HOZ];
                m_AnimKey = EnemyController.C_FIRE_HOZ;

                m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_MOVE;
            }
            else if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_MOVE)
            {
                m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_FIRE;
                m_AttackCounter = m_AttackInterval;
            }

            m_StateCounter = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_StateRange;
            // Checked only at a phase change, so an enemy left of the StageTrash marker is removed
            // at its next switch, not at once.
            if (transform.position.x < m_EnemyExpire.position.x)
            {
                Destroy(gameObject);
            }
        }
        if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_FIRE)
        {
            // Aim is recomputed every frame, but the enemy flips or swaps sprite only when
            // OnChange's result differs from what is shown.
            m_EnemyController.OnChange();
            if (m_EnemyDirect != m_EnemyController.m_DirectNext)
            {
                transform.Rotate(0f, 180f, 0f);
                m_EnemyDirect = m_EnemyController.m_DirectNext;
            }
            if (m_AnimKey != m_EnemyController.m_AnimKeyNext)
            {
                m_AnimKey = m_EnemyController.m_AnimKeyNext;
                // m_AnimSprite and m_FirePost are both indexed by the C_FIRE_ pose codes 0, 1 and
                // 2, so each needs those three entries in that order.
                m_EnemySprite.sprite = m_AnimSprite[m_AnimKey];
            }

            var t_AttackStep = Time.deltaTime * m_AttackSpeed;
            m_AttackCounter -= t_AttackStep;
            // A shot is due every m_AttackInterval / m_AttackSpeed seconds. It is skipped while
            // the enemy is outside the walls, and the interval restarts either way.
            if (m_AttackCounter < 0.0f)
            {
                m_AttackCounter = m_AttackInterval;
                if (transform.position.x >= m_TopLeft.position.x && transform.position.x <= m_BottomRight.position.x)
                {
                    // Horizontal shots travel along (±1, 0) and the up and down poses use (±0.707,
                    // ±0.707), so every shot has speed m_BulletSpeed.
                    var t_Vector = new Vector2(m_EnemyDirect, 0.0f);
                    if (m_AnimKey == EnemyController.C_FIRE_HOZUP)
                    {
                        t_Vector.y = m_EnemyController.m_AxisBase;
                        t_Vector.x = m_EnemyController.m_AxisBase * m_EnemyDirect;
                    }
                    if (m_AnimKey == EnemyController.C_FIRE_HOZDOWN)
                    {
                        t_Vector.y = -m_EnemyController.m_AxisBase;
                        t_Vector.x = m_EnemyController.m_AxisBase * m_EnemyDirect;
                    }
                    var t_WhizBullet = Instantiate(m_BulletType, m_FirePost[m_AnimKey].position, Quaternion.identity);
                    t_WhizBullet.GetComponent<Rigidbody2D>().velocity
                        = m_BulletSpeed * t_Vector;
                    t_WhizBullet.transform.parent = m_TrashView;
                }
            }
        }
        else if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_MOVE)
        {
            var t_MoveObject = transform.position;
            // Reverses only when the next step would pass a wall in the current direction.
            if (t_MoveObject.x + t_MoveStep > m_BottomRight.position.x && m_EnemyDirect == EnemyController.C_DIRECT_RIGHT)
            {
                m_EnemyDirect = EnemyController.C_DIRECT_LEFT;
                gameObject.transform.Rotate(0f, 180f, 0f);
            }
            else if (t_MoveObject.x - t_MoveStep < m_TopLeft.position.x && m_EnemyDirect == EnemyController.C_DIRECT_LEFT)
            {
                m_EnemyDirect = EnemyController.C_DIRECT_RIGHT;
                gameObject.transform.Rotate(0f, 180f, 0f);
            }
            t_MoveObject.x += m_EnemyDirect * t_MoveStep;
            // Height is set outright from world x, not accumulated: a cosine wave of amplitude
            // m_HorizOffset around m_VertiOffset, with a period of 2π world units. On returning
            // from the fire phase, the enemy snaps onto this curve.
            t_MoveObject.y = Mathf.Cos(t_MoveObject.x) * m_HorizOffset + m_VertiOffset;
            transform.position = t_MoveObject;
        }
    }
}
