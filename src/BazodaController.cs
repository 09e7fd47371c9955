/*
 * An enemy that switches on a timer between a hidden sitting pose and a standing pose, and fires
 * bullets only while standing. Update runs down a state counter. Each time it expires, Update
 * toggles EnemyController.m_EnemyState between C_ENEMY_HIDE and C_ENEMY_FIRE, swaps which body
 * object is active, and turns the box collider on or off. In the fire state it asks
 * EnemyController.OnChange for the next facing and aim pose, then mirrors itself and changes its
 * sprite to match. Each time the attack counter expires it spawns a bullet from the current pose's
 * fire point, but only while it stands between the camera's left and right walls.
 */
using UnityEngine;

public class BazodaController : MonoBehaviour
{
    //state
    public float m_StateSpeed;
    /// <summary>
    /// Counts down at m_StateSpeed per second from 0, so with a positive speed the first Update
    /// already leaves the hidden state.
    /// </summary>
    float m_StateCounter;
    public float m_StateInterval;
    //attack
    float m_FireFreq;
    public GameObject bulletPrefab;
    public float speedBullet;
    public float m_AttackSpeed;
    float m_AttackCounter;
    public float m_AttackInterval;
    //other component
    EnemyController m_EnemyController;
    //animation
    int m_AnimKey;
    public Sprite[] m_AnimFire;
    const int C_ANIM_HIDE = 1;
    const int C_ANIM_IDLE = 0;
    public Transform[] m_FirePost;
    //wall
    Transform m_RightWall;
    Transform m_LeftWall;
    Transform m_TrashView;
    //UI
    public GameObject m_BodyStand;
    public GameObject m_BodySit;
    int m_EnemyDirect;

    // Use this for initialization
    void Start()
    {
        m_EnemyController = GetComponent<EnemyController>();
        // Facing starts at -1 and the transform is turned 180 degrees to match; each later flip
        // rotates again and copies m_DirectNext, which keeps the two in step.
        m_EnemyDirect = -1;
        transform.Rotate(0, 180, 0);
        m_TrashView = GameObject.Find("TrashView").transform;
        m_RightWall = Camera.main.transform.Find("RightWall");
        m_LeftWall = Camera.main.transform.Find("LeftWall");
        m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_HIDE;
        m_AttackCounter = m_AttackInterval;
    }

    // Update is called once per frame
    void Update()
    {
        m_StateCounter -= Time.deltaTime * m_StateSpeed;
        if (m_StateCounter < 0)
        {
            if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_HIDE)
            {
                // Standing turns the collider on so it can be hit, shows pose 0 and reloads the
                // attack counter, so the first shot waits a full interval.
                GetComponent<BoxCollider2D>().enabled = true;
                m_BodyStand.SetActive(true);
                m_BodySit.SetActive(false);
                m_BodyStand.transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_AnimFire[0];
                m_AnimKey = 0;
                m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_FIRE;
                m_AttackCounter = m_AttackInterval;
            }
            else
            {
                // Sitting turns the collider off, so it cannot be hit while hidden.
                GetComponent<BoxCollider2D>().enabled = false;
                m_BodyStand.SetActive(false);
                m_BodySit.SetActive(true);
                m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_HIDE;
            }
            m_StateCounter = m_StateInterval;
        }

        // if BazodaShow, fire bazoak
        if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_FIRE)
        {
            m_EnemyController.OnChange();
            //turn direction
            if (m_EnemyDirect != m_EnemyController.m_DirectNext)
            {
                transform.Rotate(0, 180, 0);
                m_EnemyDirect = m_EnemyController.m_DirectNext;
            }
            //change animation
            if (m_AnimKey != m_EnemyController.m_AnimKeyNext)
            {
                m_AnimKey = m_EnemyController.m_AnimKeyNext;
                m_BodyStand.transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_AnimFire[m_AnimKey];
            }

            // Example: with m_AttackSpeed 2 and m_AttackInterval 1, the counter runs out after
            // about half a second.
            float m_Sec = Time.deltaTime * m_AttackSpeed;
            m_AttackCounter -= m_Sec;
            if (m_AttackCounter < 0)
            {
                m_AttackCounter = m_AttackInterval;

                // The counter was already reloaded, so a shot timed while off screen is skipped,
                // not held back.
                if (transform.position.x >= m_LeftWall.position.x &&
                    transform.position.x <= m_RightWall.position.x
                    )
                {
                    // Pose 0 fires straight along the facing. Pose 1 aims up and pose 2 aims down,
                    // each with m_AxisBase on both axes; m_AxisBase 0.7 facing -1 gives (-0.7,
                    // 0.7) for pose 1.
                    Vector2 vec = new Vector2(m_EnemyDirect, 0);
                    if (m_AnimKey == 1)
                    {
                        vec.y = m_EnemyController.m_AxisBase;
                        vec.x = m_EnemyController.m_AxisBase * m_EnemyDirect;
                    }
                    if (m_AnimKey == 2)
                    {
                        vec.y = -m_EnemyController.m_AxisBase;
                        vec.x = m_EnemyController.m_AxisBase * m_EnemyDirect;
                    }
                    GameObject bulletIns = (GameObject)Instantiate(bulletPrefab, m_FirePost[m_AnimKey].position, Quaternion.identity);
                    bulletIns.GetComponent<Rigidbody2D>().velocity = speedBullet * vec;
                    bulletIns.transform.parent = m_TrashView;
                }
            }
        }
    }
}
