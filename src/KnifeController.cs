/*
 * Moves a ground enemy back and forth between the camera walls, jumps up when the player is
 * higher, and throws a sword horizontally when the player is at its level and close. FixedUpdate
 * detects ground, decides platform jumps, and swaps the active animation object when the shared
 * EnemyController state changes. Update moves or clamps the body, runs three countdowns and
 * switches between run, idle and fire. State codes are local constants written into
 * EnemyController.m_EnemyState.
 */
using UnityEngine;

public class KnifeController : MonoBehaviour
{
    [SerializeField]
    LayerMask m_WhatIsGround;
    public Transform m_GroundCheck;

    /// <summary>
    /// This radius is used for both overlap probes, and it is also the rise tolerance allowed
    /// between physics steps.
    /// </summary>
    const float k_GroundedRadius = .02f;

    public Transform m_FloorCheck;
    public Transform m_FireCheck;

    public float m_SwordSpeed;

    public float m_StateSpeed;
    public float m_StateInterval;
    float m_StateCounter;

    public float m_AttackSpeed;
    public float m_AttackInterval;
    float m_AttackCounter;

    public float m_FollowSpeed;
    public float m_FollowInterval;
    float m_FollowCounter;

    public float m_JumpForce;

    public GameObject m_IdleAnim;
    public GameObject m_JumpAnim;
    public GameObject m_RunAnim;
    public GameObject m_FireAnim;

    public float m_RunSpeed;

    const int C_ENEMY_RUN  = 10;
    const int C_ENEMY_IDLE = 14;
    const int C_ENEMY_JUMP = 11;
    const int C_ENEMY_FIRE = 13;

    public GameObject m_SwordTmpl;
    public Transform m_SwordPost;

    int m_FireState;
    /// <summary>
    /// Holds the previous step's grounded result, so a landing is handled only on the step where
    /// grounded turns true.
    /// </summary>
    bool m_JumpCheck;
    /// <summary>
    /// Position at the previous physics step, used to reject ground contact while the body is
    /// rising.
    /// </summary>
    Vector3 m_PrevPost;
    /// <summary>
    /// The state whose animation is currently shown, compared with the shared state to detect
    /// changes.
    /// </summary>
    int m_PrevState;
    CircleCollider2D m_Foot;
    Transform     m_TrashView;
    int           m_EnemyDirect;
    EnemyController m_EnemyController;

    Transform m_RightWall;
    Transform m_LeftWall;
    // -------------------------------------------------
    // Start is called before the first frame update
    void Start()
    {
        // The enemy starts flipped to face direction -1. Every later turn pairs a 180° Y rotation
        // with a sign change of m_EnemyDirect.
        m_EnemyDirect = -1;
        gameObject.transform.Rotate(0, 180, 0);
        m_EnemyController = GetComponent<EnemyController>();
        m_TrashView = GameObject.Find("TrashView").transform;

        m_RightWall = Camera.main.transform.Find("RightWall");
        m_LeftWall  = Camera.main.transform.Find("LeftWall");
        m_Foot = m_GroundCheck.GetComponent<CircleCollider2D>();

        m_StateCounter  = m_StateInterval;
        m_FollowCounter = m_FollowInterval;
        m_AttackCounter = m_AttackInterval;
        m_EnemyController.m_EnemyState = C_ENEMY_IDLE;
    }

    private void FixedUpdate() 
    {
        bool    wasGrounded = false;
        Vector3 curfloorPost = transform.position;

        // A contact counts as ground only if a collider other than this object overlaps the foot
        // and the body has not risen more than the radius since the last step. For example, a
        // previous y of 1.00 with a current y of 1.01 passes, but a current y of 1.05 does not.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject != gameObject && 
                m_PrevPost.y >= curfloorPost.y - k_GroundedRadius)
            {
                wasGrounded = true;
                break;
            }
        }
        m_PrevPost = curfloorPost;

        // On landing, the foot becomes solid again and the state is set to run. m_PrevState is set
        // to jump so the block below sees a change and shows the run animation even if the state
        // was already run.
        if(wasGrounded && !m_JumpCheck)
        {
            m_Foot.isTrigger        = false;
            m_PrevState             = C_ENEMY_JUMP;
            m_EnemyController.m_EnemyState = C_ENEMY_RUN;
        }
        m_JumpCheck = wasGrounded;
        // player currpost
        if(m_EnemyController.m_EnemyState == C_ENEMY_RUN && m_FollowCounter < 0.0f && m_JumpCheck)
        {
            // A platform jump needs running, an expired follow timer, ground underfoot, the player
            // above the floor probe, and a ground-layer collider at that probe. The foot is made a
            // trigger so it does not collide while rising. Velocity is cleared first so every jump
            // gets the same force, with a sideways part a quarter of the upward one.
            if(m_FloorCheck.position.y < m_EnemyController.m_PlayerPost.position.y)
            {
                colliders = Physics2D.OverlapCircleAll(m_FloorCheck.position, k_GroundedRadius, m_WhatIsGround);
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i].gameObject != gameObject)
                    {
                        //cell jump
                        m_EnemyController.m_EnemyState = C_ENEMY_JUMP;
                        m_Foot.isTrigger = true;
                        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        GetComponent<Rigidbody2D>().AddForce(new Vector2(m_JumpForce * 0.25f * m_EnemyDirect, m_JumpForce));

                        // The attack timer restarts as well, which delays the next sword throw by
                        // a full attack interval after a jump.
                        m_FollowCounter = m_FollowInterval;
                        m_AttackCounter = m_AttackInterval;
                        break;
                    }
                }
            }
        }    

        // 狀態處理
        if(m_PrevState != m_EnemyController.m_EnemyState)
        {
            // All four animation objects are hidden before one is shown, so only the new state's
            // object stays active. Jump and fire also have their FrameAnimation re-enabled.
            m_PrevState = m_EnemyController.m_EnemyState;
            m_FireAnim.SetActive(false);
            m_JumpAnim.SetActive(false);
            m_RunAnim.SetActive(false);
            m_IdleAnim.SetActive(false);

            if(m_PrevState == C_ENEMY_IDLE)
            {
                m_IdleAnim.SetActive(true);
            }
            else if(m_PrevState == C_ENEMY_JUMP)
            {
                m_JumpAnim.SetActive(true);
                m_JumpAnim.GetComponent<FrameAnimation>().m_Enable = true;
            }
            else if(m_PrevState == C_ENEMY_RUN)
            {
                m_RunAnim.SetActive(true);
            }      
            else if(m_PrevState == C_ENEMY_FIRE)
            {
                m_FireAnim.SetActive(true);
                m_FireAnim.GetComponent<FrameAnimation>().m_Enable = true;
            }  
        }
    }

    // -------------------------------------------------
    // Update is called once per frame
    void Update()
    {
        // 檢查是否進地板
        if(m_GroundCheck.position.y > m_LeftWall.position.y)
        {
            // Nothing here runs, timers included, while the ground probe is above the left wall's
            // height.
            return;
        }

        if(m_EnemyController.m_EnemyState == C_ENEMY_RUN)
        {
            Vector3 pos = transform.position;
            float dis = Time.deltaTime * m_RunSpeed;
            // The enemy turns when the next step would cross a wall, then moves m_RunSpeed units
            // per second in its facing direction. For example, a speed of 2 at 60 fps moves about
            // 0.033 per frame.
            if(pos.x + dis > m_RightWall.position.x && m_EnemyDirect == 1)
            {
                m_EnemyDirect = -1;
                gameObject.transform.Rotate(0, 180, 0);
            }
            else if(pos.x - dis < m_LeftWall.position.x && m_EnemyDirect == -1)
            {
                m_EnemyDirect = 1;
                gameObject.transform.Rotate(0, 180, 0);
            }

            pos.x += dis * m_EnemyDirect;
            transform.position = pos;
        }
        else if(m_EnemyController.m_EnemyState != C_ENEMY_IDLE)
        {
            Vector3 pos = transform.position;
            // In jump or fire the body is not driven here, so a position beyond a wall is pushed
            // back exactly onto it. Idle skips this clamp.
            if(transform.position.x < m_LeftWall.position.x)
            {
                pos.x += m_LeftWall.position.x - transform.position.x;
                transform.position = pos;
            }
            else if(transform.position.x > m_RightWall.position.x)
            {
                pos.x -= transform.position.x - m_RightWall.position.x;
                transform.position = pos;
            }
        }

        // All three timers run down every frame in every state, each scaled by its own speed.
        m_FollowCounter -= Time.deltaTime * m_FollowSpeed;
        m_StateCounter  -= Time.deltaTime * m_StateSpeed;
        m_AttackCounter -= Time.deltaTime * m_AttackSpeed;

        // 同層關卡處理        
        if(m_StateCounter < 0.0f)
        {
            // Expiry during run switches to idle for a full interval. Expiry in any other state,
            // including jump or fire, switches to run for a random 25% to 75% of the interval, so
            // an interval of 4 gives 1 to 3.
            if(m_EnemyController.m_EnemyState == C_ENEMY_RUN)
            {
                m_EnemyController.m_EnemyState = C_ENEMY_IDLE;
                m_StateCounter = m_StateInterval;
            }
            else
            {
                m_EnemyController.m_EnemyState = C_ENEMY_RUN;
                m_StateCounter = m_StateInterval * Random.Range(0.25f, 0.75f);
            }
        }

        if(m_AttackCounter < 0.0f)
        {
            // 同層攻擊
            if(m_FloorCheck.position.y > m_EnemyController.m_PlayerPost.position.y)
            {
                // A throw needs the player's y between the fire probe and the floor probe, and the
                // player horizontally nearer than the fire probe. If these fail, the attack timer
                // stays negative, so a throw happens on the first frame they hold.
                if(m_FireCheck.position.y < m_EnemyController.m_PlayerPost.position.y)
                {
                    // 距離比較近才朝地面攻擊
                    if(Mathf.Abs(m_FireCheck.position.x - transform.position.x) >
                       Mathf.Abs(m_EnemyController.m_PlayerPost.position.x - transform.position.x))
                    {
                        Vector3 pos = gameObject.transform.position;
                        if(pos.x > m_EnemyController.m_PlayerPost.position.x && m_EnemyDirect == 1)
                        {
                            m_EnemyDirect = -1;
                            gameObject.transform.Rotate(0, 180, 0);
                        }
                        else if(pos.x < m_EnemyController.m_PlayerPost.position.x && m_EnemyDirect == -1)
                        {
                            m_EnemyDirect = 1;
                            gameObject.transform.Rotate(0, 180, 0);
                        }

                        // Entering fire gives a small hop forward, with 30% of the jump force
                        // sideways and 70% upward. A sword is then spawned at m_SwordPost, keeping
                        // the template's z and moving at m_SwordSpeed along the facing.
                        m_EnemyController.m_EnemyState = C_ENEMY_FIRE;
                        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        GetComponent<Rigidbody2D>().AddForce(new Vector2(m_EnemyDirect * m_JumpForce * 0.3f, m_JumpForce * 0.7f));

                        Vector3 swordPost = m_SwordTmpl.transform.position;
                        swordPost.x = m_SwordPost.position.x;
                        swordPost.y = m_SwordPost.position.y;
                        GameObject sword = Instantiate(m_SwordTmpl, swordPost, Quaternion.identity);
                        Vector2 dir = new Vector2(m_EnemyDirect, 0);
                        sword.GetComponent<Rigidbody2D>().velocity = m_SwordSpeed * dir;
                        if(m_EnemyDirect == -1)
                        {
                            // Swords thrown to the left are flipped. Each sword is placed under
                            // TrashView instead of staying at the scene root.
                            sword.transform.Rotate(0, 180, 0);
                        }

                        sword.transform.parent = m_TrashView;
                        m_AttackCounter = m_AttackInterval;
                    }
                }
            }
        }    
    }
}
