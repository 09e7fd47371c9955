/*
 * Drives an enemy that stays in place, turns to face the player and lobs a bullet at them in an
 * arc. While idle and within the camera walls it counts down. It then fires only if the player is
 * outside a steep angle band above or below the fire point, and it records the player's position
 * and sets the shared EnemyController state to fire. In fire it steps through attack sprites on a
 * second timer. Once the last frame has passed, it spawns a bullet with a ballistic velocity
 * toward the recorded position and goes back to idle.
 */
using UnityEngine;

public class HoleController : MonoBehaviour
{
    public GameObject m_BulletTmpl;

    public float m_StateSpeed;
    public float m_StateInterval;
    float m_StateCounter;
    public float m_AnimSpeed;
    public float m_AnimInterval;
    float m_AnimCounter;
    int m_AnimKey;
    public Sprite[] m_AnimAttack;

    int m_FireDirect;
    EnemyController m_EnemyController;
    public float m_FireAngle;

    Transform m_RightWall;
    Transform m_LeftWall;

    public Transform m_FirePost;

    const float C_MIN_ANGLE = 55.0f;
    const float C_MAX_ANGLE = 125.0f;

    SpriteRenderer m_EnemySprite;
    Vector3      m_FinalTaget;
    // -------------------------------------------------
    // Start is called before the first frame update
    void Start()
    {
        m_EnemyController = GetComponent<EnemyController>();
        m_RightWall     = Camera.main.transform.Find("RightWall");
        m_LeftWall      = Camera.main.transform.Find("LeftWall");
        m_EnemySprite   = transform.Find("Body").GetComponent<SpriteRenderer>();

        m_AnimCounter = m_AnimInterval;
        m_AnimKey     = 0;

        m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_IDLE;
        m_FireDirect = -1;
        // The body starts flipped to match m_FireDirect = -1. Each later 180° turn about Y flips
        // it again, so direction and rotation must always change together.
        gameObject.transform.Rotate(0, 180, 0);                
    }

    // -------------------------------------------------
    // Update is called once per frame
    void Update()
    {
        if(m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_DEAD)
        {
            return;
        }

        // 進入視覺範圍
        if(m_RightWall.position.y > m_FirePost.position.y ||
           m_LeftWall.position.y  < m_FirePost.position.y ||
           transform.position.x   < m_LeftWall.position.x ||
           transform.position.x   > m_RightWall.position.x)
        {
            // Nothing runs, not even the idle countdown, unless the fire point lies between the
            // right wall's height and the left wall's height and the body lies between the walls
            // horizontally.
            return;
        }

        if(m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_IDLE)
        {
            m_StateCounter -= Time.deltaTime * m_StateSpeed;

            // 目標轉面向
            if(transform.position.x > m_EnemyController.m_PlayerPost.position.x && m_FireDirect == 1)
            {
                m_FireDirect = -1;
                gameObject.transform.Rotate(0, 180, 0);
            }
            else if(transform.position.x < m_EnemyController.m_PlayerPost.position.x && m_FireDirect == -1)
            {
                m_FireDirect = 1;
                gameObject.transform.Rotate(0, 180, 0);
            }

            // 射擊目標
            if(m_StateCounter < 0.0f)
            {
                // 在死角
                float l_Angle = Mathf.Atan2(m_FirePost.position.y - m_EnemyController.m_PlayerPost.position.y,
                                            m_FirePost.position.x - m_EnemyController.m_PlayerPost.position.x) * 180.0f / Mathf.PI;
                // Atan2 of the fire point minus the player gives a direction in -180..180 degrees.
                // Between 55 and 125, or between -125 and -55, the player is too nearly straight
                // above or below, so the shot is skipped and the wait restarts. For example, a
                // player directly below gives 90 and no shot.
                if((l_Angle > C_MIN_ANGLE && l_Angle < C_MAX_ANGLE) ||
                   (l_Angle < -C_MIN_ANGLE && l_Angle > -C_MAX_ANGLE))
                {
                    m_StateCounter = m_StateInterval;
                }
                else
                {
                    // The target is captured here, so the bullet aims where the player stood when
                    // the windup began rather than where they are at release.
                    m_FinalTaget = m_EnemyController.m_PlayerPost.position;
                    m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_FIRE;
                    m_AnimCounter = m_AnimInterval;
                }
            }
        }

        if(m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_FIRE)
        {
            m_AnimCounter -= Time.deltaTime * m_AnimSpeed;
            if(m_AnimCounter < 0.0f)
            {
                m_AnimCounter = m_AnimInterval;
                m_AnimKey++;
                // Reaching the array length means every frame has shown. The key is reset to 0
                // before the sprite is set below, which keeps the index in range.
                if(m_AnimKey == m_AnimAttack.Length)
                {
                    // bullet
                    GameObject bullet = Instantiate(m_BulletTmpl, m_FirePost.position, Quaternion.identity);
                    Vector3 vt = BallisticVel(m_FinalTaget, m_FireAngle);
                    bullet.GetComponent<Rigidbody2D>().velocity = vt;

                    m_AnimKey = 0;
                    m_StateCounter = m_StateInterval;
                    m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_IDLE;
                }

                m_EnemySprite.sprite = m_AnimAttack[m_AnimKey];
            }
        }
    }

    // 拋射
    Vector3 BallisticVel(Vector3 target, float angle)
    {
        // The height difference is taken as h, y is zeroed, and dist is the remaining distance.
        // Setting dir.y = dist·tan(a) tilts dir to the launch angle, and dist is shifted by
        // h/tan(a) before the range formula v = sqrt(d·g / sin 2a) is applied. For example, an
        // angle of 45 and a level target 4 units away give v = sqrt(4·9.81) ≈ 6.26.
        var dir = target - m_FirePost.position;  
        float h = dir.y;  
        dir.y = 0;  
        float dist = dir.magnitude;  
        float a = angle * Mathf.Deg2Rad;  
        dir.y = dist * Mathf.Tan(a);  
        dist += h / Mathf.Tan(a);  

        // Calculate velocity  
        float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude / Mathf.Sin(2 * a));  
        return vel * dir.normalized;  
    }
}
