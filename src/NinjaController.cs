/*
 * Drives an enemy that stays in place and throws a sword horizontally at the player when the
 * player's height lies between two probe points. Idle counts down and then either starts an attack
 * or restarts the wait. Fire advances through attack sprites on a second timer, turning toward the
 * player and spawning the sword at the first frame change. It returns to idle after the last
 * frame.
 */
using UnityEngine;

public class NinjaController : MonoBehaviour
{
    public float m_SwordSpeed;

    public float m_StateSpeed;
    public float m_StateInterval;
    float m_StateCounter;

    public float m_AttackSpeed;
    public float m_AttackInterval;
    float m_AttackCounter;

    public Sprite[] m_AnimAttack;

    const int C_ENEMY_IDLE = 14;
    const int C_ENEMY_FIRE = 13;

    public GameObject m_SwordTmpl;
    public Transform m_SwordPost;

    int m_FireState;
    Transform     m_TrashView;
    int           m_EnemyDirect;
    EnemyController m_EnemyController;
    SpriteRenderer m_EnemySprite;

    const float C_FIRE_ANGLE = 45.0f;

    Transform m_LeftWall;

    public Transform m_Body;
    public Transform m_FireUp;
    public Transform m_FireDown;
    // -------------------------------------------------
    // Start is called before the first frame update
    void Start()
    {
        m_EnemyDirect = -1;
        // The enemy starts flipped to face direction -1. Each turn pairs a 180° Y rotation with a
        // sign change of m_EnemyDirect.
        gameObject.transform.Rotate(0, 180, 0);
        m_EnemyController = GetComponent<EnemyController>();
        m_TrashView = GameObject.Find("TrashView").transform;        

        m_LeftWall  = Camera.main.transform.Find("LeftWall");
        m_StateCounter  = m_StateInterval;
        m_EnemySprite   = GetComponent<SpriteRenderer>();
        m_EnemyController.m_EnemyState = C_ENEMY_IDLE;
    }

    /// <summary>
    /// Index into m_AnimAttack, reset to 0 on wrap so the sprite assignment below stays in range.
    /// </summary>
    int m_AnimIndex;
    // -------------------------------------------------
    // Update is called once per frame
    void Update()
    {
        // 檢查是否進地板
        if(m_Body.position.y > m_LeftWall.position.y)
        {
            // Nothing runs until the body is at or below the left wall's height.
            return;
        }

        if(m_EnemyController.m_EnemyState == C_ENEMY_IDLE)
        {
            m_StateCounter  -= Time.deltaTime * m_StateSpeed;
            // 同層關卡處理        
            if(m_StateCounter < 0.0f)
            {
                // An attack starts only when the player's y is strictly between m_FireDown and
                // m_FireUp. Otherwise the enemy waits a full interval again.
                if(m_FireUp.position.y > m_EnemyController.m_PlayerPost.position.y &&
                   m_FireDown.position.y < m_EnemyController.m_PlayerPost.position.y)
                {
                    // The attack timer restarts, so each sprite shows for m_AttackInterval /
                    // m_AttackSpeed seconds.
                    m_AttackCounter = m_AttackInterval;
                    m_EnemyController.m_EnemyState = C_ENEMY_FIRE;
                }
                else
                {
                    m_StateCounter = m_StateInterval;
                }
            }                     
        }
        else if(m_EnemyController.m_EnemyState == C_ENEMY_FIRE)
        {
            m_AttackCounter -= Time.deltaTime * m_AttackSpeed;
            if(m_AttackCounter < 0.0f)
            {
                m_AttackCounter = m_AttackInterval;
                m_AnimIndex++;
                // With 4 sprites, the index goes 1, 2, 3, then 4 wraps to 0 and ends the attack.
                // The sword is thrown when index 1 is reached.
                if(m_AnimIndex == m_AnimAttack.Length)
                {
                    m_AnimIndex = 0;
                    m_EnemyController.m_EnemyState = C_ENEMY_IDLE;
                    m_StateCounter = m_StateInterval;
                }
                else if(m_AnimIndex == 1)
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

                    // The sword takes its x and y from m_SwordPost and its z from the template,
                    // and moves at m_SwordSpeed along the facing. Swords thrown to the left are
                    // flipped, and each sword is placed under TrashView.
                    Vector3 swordPost = m_SwordTmpl.transform.position;
                    swordPost.x = m_SwordPost.position.x;
                    swordPost.y = m_SwordPost.position.y;
                    GameObject sword = Instantiate(m_SwordTmpl, swordPost, Quaternion.identity);
                    Vector2 dir = new Vector2(m_EnemyDirect, 0);
                    sword.GetComponent<Rigidbody2D>().velocity = m_SwordSpeed * dir;
                    if(m_EnemyDirect == -1)
                    {
                        sword.transform.Rotate(0, 180, 0);
                    }

                    sword.transform.parent = m_TrashView;
                }

                // On wrap, sprite 0 is shown again as the enemy returns to idle.
                m_EnemySprite.sprite = m_AnimAttack[m_AnimIndex];
            }
        }
    }
}
