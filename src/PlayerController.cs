/*
 * Moves, aims and animates the player on each physics step. A small overlap probe at the foot,
 * checked against ground and water layers, decides whether the character has landed, is in the air
 * or is swimming. The resulting m_AnimState picks which of five animation objects is shown and
 * which sprite set its "Shoot" child plays. CheckJoyStick turns a button and phase into facing,
 * aim (m_ShootState), pose and a horizontal step kept between two wall transforms, and applies
 * jumps as a Rigidbody2D force. WeaponController reads m_AnimState, m_ShootState and m_MoveDirect
 * to aim bullets, while Update spends the armour blink countdown kept in
 * WeaponController.m_BlindTime.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] LayerMask m_WhatIsGround;
    [SerializeField] LayerMask m_WhatIsWater;
    Transform m_GroundCheck;   // A position marking where to check if the player is grounded.
    const float k_GroundedRadius = .02f; // Radius of the overlap circle to determine if grounded

    public float speedMove;
    public float jumpForce;

    /// <summary>
    /// Facing, either C_MOVE_LEFT or C_MOVE_RIGHT. It is kept in step with a 180° Y rotation of the
    /// transform, and WeaponController reads it to choose the sign of the bullet's x direction.
    /// </summary>
    public int m_MoveDirect;
    public const int C_MOVE_LEFT = 1;
    public const int C_MOVE_RIGHT = 2;

    /// <summary>
    /// The state FixedUpdate last displayed. Animation objects are swapped only when m_AnimState
    /// differs from it. Both fields start at 0, which is C_PLAYER_IDLE.
    /// </summary>
    int m_AnimLastState;

    /// <summary>
    /// Pose, one of the C_PLAYER_* values. It is written by CheckJoyStick and FixedUpdate and read
    /// by WeaponController.
    /// </summary>
    public int m_AnimState;
    /// <summary>
    /// Aim, one of the C_SHOOT_* values. It picks the sprite set here, and the bullet direction and
    /// muzzle point in WeaponController.
    /// </summary>
    public int m_ShootState;

    public const int C_PLAYER_IDLE = 0;
    public const int C_PLAYER_LAND = 2;
    public const int C_PLAYER_RUN = 3;
    public const int C_PLAYER_DEAD = 20;
    public const int C_PLAYER_JUMP = 6;
    public const int C_PLAYER_SWIM = 7;

    public const int C_SHOOT_STANDUP = 1;
    public const int C_SHOOT_MOVEUP = 4;
    public const int C_SHOOT_MOVEDOWN = 5;
    public const int C_SHOOT_STAND = 8;  
    public const int C_SHOOT_STANDDOWN = 30;

    /// <summary>
    /// True when the previous physics step found a landing contact. Most input changes the pose
    /// only while this is true.
    /// </summary>
    bool m_JumpCheck;
    /// <summary>
    /// True when the previous step found no ground collider and no water under the foot. It raises
    /// the horizontal step by C_FLY_SPEED.
    /// </summary>
    bool m_flyCheck;
    bool m_SwimCheck;
    /// <summary>
    /// True when the last landing contact had the "Floor" tag. It lets a prone player start a jump
    /// that adds no force.
    /// </summary>
    bool m_DownCheck;
    bool m_SandCheck;
    /// <summary>
    /// Position at the previous physics step. It is compared with the current one to tell a landing
    /// from rising through a collider.
    /// </summary>
    Vector3 m_PrevPost;

    public GameController m_GameController;
    public WeaponController m_WeaponController;
    public Transform m_LeftWall;
    public Transform m_RightWall;
    public Transform m_PlayerSpawn;

    CircleCollider2D m_Foot;
    GameObject m_Armour;
    Transform m_Body;
    Transform m_Hand;

    public GameObject m_IdleAnim;
    public GameObject m_MoveAnim;
    public GameObject m_LandAnim;

    public Sprite m_DownAnim;
    public Sprite[] m_FireLandAnim;

    public Sprite m_RunUpAnim;
    public Sprite[] m_FireRunUpAnim;

    public Sprite m_RunDownAnim;
    public Sprite[] m_FireRunDownAnim;

    public Sprite m_StandUpAnim;
    public Sprite[] m_FireStandUpAnim;

    public Sprite m_StandDownAnim;
    public Sprite[] m_FireStandDownAnim;

    public Sprite m_StandAnim;
    public Sprite[] m_FireStandAnim;

    public GameObject m_JumpAnim;
    public GameObject m_SwimAnim;

    /// <summary>
    /// Both values count blinks, not seconds. Each count is one armour toggle, and toggles are
    /// m_BlindInterval seconds apart.
    /// </summary>
    public const int C_BLIND_TIME = 100;
    public const int C_SPAWN_TIME = 20;

    public float m_BlindInterval;
    /// <summary>
    /// Seconds gathered since the last armour toggle.
    /// </summary>
    float m_BlindFreq;

    /// <summary>
    /// Multipliers on the horizontal step per input call: one for swimming or sand, one for being
    /// in the air.
    /// </summary>
    const float C_SWIM_SPEED = 0.6f;
    const float C_FLY_SPEED = 1.25f;

    /// <summary>
    /// Caches children by name, so the object needs "jumpCheck", "Armour", "Body" and "Hand"
    /// children. m_JumpCheck starts true so the player counts as grounded for input before the
    /// first physics step.
    /// </summary>
    void Start()
    {
        m_Foot = gameObject.transform.Find("jumpCheck").GetComponent<CircleCollider2D>();
        m_Armour = transform.Find("Armour").gameObject;
        m_Body = transform.Find("Body");
        m_Hand = transform.Find("Hand");

        m_GroundCheck = transform.Find("jumpCheck");

        m_PrevPost = transform.position;

        m_MoveDirect = C_MOVE_RIGHT;

        m_JumpCheck = true;

        // WeaponController.OnFire does nothing outside GAME_START, so this line is what allows
        // shooting.
        m_GameController.gameState = GameController.GAME_START;

        // Starts the short armour blink of C_SPAWN_TIME toggles, as OnPlayerSpawn also does.
        m_WeaponController.m_BlindTime = C_SPAWN_TIME;
        m_Armour.SetActive(true);
    }

    /// <summary>
    /// Each time m_BlindFreq reaches m_BlindInterval, the armour renderer flips and one count is
    /// spent. Example: with an interval of 0.1 and a count of 20, the armour flashes for about 2
    /// seconds.
    /// </summary>
    void Update()
    {
        if (m_WeaponController.m_BlindTime > 0)
        {
            m_BlindFreq += Time.deltaTime;

            if(m_BlindFreq >= m_BlindInterval)
            {
                m_Armour.GetComponent<SpriteRenderer>().enabled = !m_Armour.GetComponent<SpriteRenderer>().enabled;
                m_BlindFreq = 0;

                m_WeaponController.m_BlindTime--;
            }
            // The renderer is re-enabled before the object is hidden, so the next SetActive(true)
            // shows the armour at once, whatever the toggle parity was.
            if(m_WeaponController.m_BlindTime <= 0)
            {
                m_Armour.GetComponent<SpriteRenderer>().enabled = true;
                m_Armour.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Probes contacts, derives transitions by comparing with the previous step, then refreshes the
    /// visible animation and its firing frames. A dead player is frozen here, with the animations
    /// left hidden by OnPlayerDead.
    /// </summary>
    void FixedUpdate()
    {
        if (m_AnimState == C_PLAYER_DEAD)
            return;

        bool wallCheck = false;
        bool sandCheck = false;
        bool newPlate = false;
        bool swimCheck = false;
        // The player is assumed airborne until a ground collider other than itself turns up. A
        // water contact also clears this flag further down.
        bool flyCheck = true;
        Vector3 crtPos = transform.position;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject != gameObject)
            {
                flyCheck = false;

                if (colliders[i].gameObject.tag == "Sand")
                    sandCheck = true;

                // A contact counts as a landing only if the player has not risen more than
                // k_GroundedRadius since the last step. Example: previous y 1.00 and current y
                // 1.05 give 1.00 >= 1.03, which is false, so jumping up through a platform records
                // no landing.
                if (m_PrevPost.y >= crtPos.y - k_GroundedRadius)
                {
                    newPlate = true;

                    // A landing on a "Floor"-tagged collider is remembered in m_DownCheck.
                    if (colliders[i].gameObject.tag == "Floor")
                        wallCheck = true;
                }
            }
        }
        // Water is probed only when no landing was found, so ground under the foot wins over
        // water. Water uses the same rising test.
        if (!newPlate)
        {
            colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsWater);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject != gameObject)
                {
                    if (m_PrevPost.y >= crtPos.y - k_GroundedRadius)
                    {
                        flyCheck = false;
                        swimCheck = true;
                    }
                }
            }
        }
        // Stored before the transitions so that the next step compares against this position.
        m_PrevPost = crtPos;

        if (newPlate)
        {
            // A landing edge: grounded now but not on the previous step. The foot collider, which
            // a jump turned into a trigger, becomes solid again.
            if (!m_JumpCheck)
            {
                m_Foot.isTrigger = false;
                m_AnimState = C_PLAYER_IDLE;
            }
        }
        else
        {
            if (flyCheck)
            {
                // Entering the air without a jump, for example by walking off an edge, also
                // switches to the jump pose. This happens only on the first airborne step.
                if(!m_flyCheck)
                    m_AnimState = C_PLAYER_JUMP;
            }
            else
            {
                // An entry edge into water. As with a landing, the foot becomes solid and the pose
                // changes only once.
                if (swimCheck && !m_SwimCheck)
                {
                    m_Foot.isTrigger = false;
                    m_AnimState = C_PLAYER_SWIM;
                }
            }
        }           

        // These values become the previous-step flags for the next call. CheckJoyStick also reads
        // them.
        m_SandCheck = sandCheck;
        m_DownCheck = wallCheck;
        m_JumpCheck = newPlate;
        m_flyCheck = flyCheck;
        m_SwimCheck = swimCheck;

        // In GAME_CONGA the aim is forced level and a grounded player is forced to idle, whatever
        // the input says.
        if(m_GameController.gameState == GameController.GAME_CONGA)
        {
            if (m_JumpCheck)
                m_AnimState = C_PLAYER_IDLE;

            m_ShootState = C_SHOOT_STAND;
        }

        // All five animation objects are hidden and only the one for the new state is shown.
        // States with no object here, such as C_PLAYER_DEAD, show nothing.
        if (m_AnimLastState != m_AnimState)
        {
            m_AnimLastState = m_AnimState;

            m_IdleAnim.SetActive(false);
            m_JumpAnim.SetActive(false);
            m_SwimAnim.SetActive(false);
            m_MoveAnim.SetActive(false);
            m_LandAnim.SetActive(false);

            if (m_AnimState == C_PLAYER_IDLE)
                m_IdleAnim.SetActive(true);
            else if (m_AnimState == C_PLAYER_RUN)
                m_MoveAnim.SetActive(true);
            else if (m_AnimState == C_PLAYER_JUMP)
            {
                m_JumpAnim.SetActive(true);
                // Restarts the jump animation's "Foot" child each time the jump pose is entered.
                JumpAnimation jumpAnim = m_JumpAnim.transform.Find("Foot").GetComponent<JumpAnimation>();
                jumpAnim.Jump();
            }
            else if (m_AnimState == C_PLAYER_LAND)
                m_LandAnim.SetActive(true);
            else if (m_AnimState == C_PLAYER_SWIM)
                m_SwimAnim.SetActive(true);

            // Body, armour and hand take the height of the active animation object. Run and any
            // other pose use the idle object's height.
            Vector3 bodyPos = m_Body.position;
            if (m_AnimState == C_PLAYER_SWIM)
                bodyPos.y = m_SwimAnim.transform.position.y;
            else if (m_AnimState == C_PLAYER_LAND)
                bodyPos.y = m_LandAnim.transform.position.y;
            else if (m_AnimState == C_PLAYER_JUMP)
                bodyPos.y = m_JumpAnim.transform.position.y;
            else
                bodyPos.y = m_IdleAnim.transform.position.y;
            m_Body.position = bodyPos;
            m_Armour.transform.position = bodyPos;
            m_Hand.transform.position = bodyPos;
        }

        // Every step refreshes the "Shoot" child's FrameAnimation. m_IdleFrame and m_Frame come
        // from the aim, and m_Enable copies WeaponController.m_ShootState, which is true while a
        // burst runs.
        if (m_AnimState == C_PLAYER_IDLE)
        {
            FrameAnimation fireAnim = m_IdleAnim.transform.Find("Shoot").GetComponent<FrameAnimation>();
            if (m_ShootState == C_SHOOT_STANDUP)
            {
                fireAnim.m_IdleFrame = m_StandUpAnim;
                fireAnim.m_Frame = m_FireStandUpAnim;
            }
            else
            {
                fireAnim.m_IdleFrame = m_StandAnim;
                fireAnim.m_Frame = m_FireStandAnim;
            }
            fireAnim.m_Enable = m_WeaponController.m_ShootState;
        }
        else if (m_AnimState == C_PLAYER_LAND)
        {
            // The prone pose ignores aim and always uses the down sprite set.
            FrameAnimation fireAnim = m_LandAnim.transform.Find("Shoot").GetComponent<FrameAnimation>();
            fireAnim.m_IdleFrame = m_DownAnim;
            fireAnim.m_Frame = m_FireLandAnim;
            fireAnim.m_Enable = m_WeaponController.m_ShootState;
        }
        else if (m_AnimState == C_PLAYER_JUMP)
        {
            FrameAnimation fireAnim = m_JumpAnim.transform.Find("Shoot").GetComponent<FrameAnimation>();
            // The jump pose supports all five aims. Any other value falls back to the level set.
            if (m_ShootState == C_SHOOT_MOVEUP)
            {
                fireAnim.m_IdleFrame = m_RunUpAnim;
                fireAnim.m_Frame = m_FireRunUpAnim;
            }
            else if(m_ShootState == C_SHOOT_STANDUP)
            {
                fireAnim.m_IdleFrame = m_StandUpAnim;
                fireAnim.m_Frame = m_FireStandUpAnim;
            }
            else if (m_ShootState == C_SHOOT_MOVEDOWN)
            {
                fireAnim.m_IdleFrame = m_RunDownAnim;
                fireAnim.m_Frame = m_FireRunDownAnim;
            }
            else if (m_ShootState == C_SHOOT_STANDDOWN)
            {
                fireAnim.m_IdleFrame = m_StandDownAnim;
                fireAnim.m_Frame = m_FireStandDownAnim;
            }
            else 
            {
                fireAnim.m_IdleFrame = m_StandAnim;
                fireAnim.m_Frame = m_FireStandAnim;
            }
            fireAnim.m_Enable = m_WeaponController.m_ShootState;
        }
        else if (m_AnimState == C_PLAYER_RUN)
        {
            FrameAnimation fireAnim = m_MoveAnim.transform.Find("Shoot").GetComponent<FrameAnimation>();
            // Running shows only the diagonal aims. Straight up or down falls back to the level
            // set.
            if (m_ShootState == C_SHOOT_MOVEUP)
            {
                fireAnim.m_IdleFrame = m_RunUpAnim;
                fireAnim.m_Frame = m_FireRunUpAnim;
            }
            else if (m_ShootState == C_SHOOT_MOVEDOWN)
            {
                fireAnim.m_IdleFrame = m_RunDownAnim;
                fireAnim.m_Frame = m_FireRunDownAnim;
            }
            else
            {
                fireAnim.m_IdleFrame = m_StandAnim;
                fireAnim.m_Frame = m_FireStandAnim;
            }
            fireAnim.m_Enable = m_WeaponController.m_ShootState;
        }
        else if (m_AnimState == C_PLAYER_SWIM)
        {
            // Swimming hides the shoot sprite while aiming down. WeaponController.OnFire also
            // refuses to fire in this case.
            if((m_ShootState == C_SHOOT_MOVEDOWN) || (m_ShootState == C_SHOOT_STANDDOWN))
            {
                m_SwimAnim.transform.Find("Shoot").gameObject.SetActive(false);
            }
            else
            {
                m_SwimAnim.transform.Find("Shoot").gameObject.SetActive(true);

                FrameAnimation fireAnim = m_SwimAnim.transform.Find("Shoot").GetComponent<FrameAnimation>();
                if(m_ShootState == C_SHOOT_MOVEUP)
                {
                    fireAnim.m_IdleFrame = m_RunUpAnim;
                    fireAnim.m_Frame = m_FireRunUpAnim;
                }
                else if (m_ShootState == C_SHOOT_STANDUP)
                {
                    fireAnim.m_IdleFrame = m_StandUpAnim;
                    fireAnim.m_Frame = m_FireStandUpAnim;
                }
                else
                {
                    fireAnim.m_IdleFrame = m_StandAnim;
                    fireAnim.m_Frame = m_FireStandAnim;
                }
                fireAnim.m_Enable = m_WeaponController.m_ShootState;
            }
        }
    }

    /// <summary>
    /// Applies one input event. button is an InputController.JOYPAD_* value, and phase is BEGIN,
    /// PRESS or END. BEGIN turns the player if needed and sets aim and pose, PRESS restates them
    /// and is the only phase that moves, and END sets the aim level and a grounded player back to
    /// idle. Pose changes are skipped while m_JumpCheck is false, so in the air only aim and facing
    /// change.
    /// </summary>
    public void CheckJoyStick(int button, int phase)
    {
        // The step scales with frame time, so speedMove is in units per second. Example: speedMove
        // 2 and deltaTime 0.02 give 0.04, which becomes 0.024 in water or on sand and 0.05 in the
        // air.
        float deltaX = Time.deltaTime * speedMove;
        if (m_SwimCheck || m_SandCheck)
        {
            deltaX *= C_SWIM_SPEED;
        }
        else if (m_flyCheck)
        {
            deltaX *= C_FLY_SPEED;
        }

        float moveX = 0;

        Vector3 playerPos = gameObject.transform.position;
        switch (button)
        {
            case InputController.JOYPAD_RIGHTUP:
                if (phase == InputController.JOYPAD_BEGIN)
                {
                    if (m_MoveDirect == C_MOVE_LEFT)
                    {
                        // Turning is done only when facing changes. This keeps the transform's
                        // rotation and m_MoveDirect in step.
                        gameObject.transform.Rotate(0f, 180f, 0f);
                        m_MoveDirect = C_MOVE_RIGHT;
                    }
                    m_ShootState = C_SHOOT_MOVEUP;
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;
                }
                else if (phase == InputController.JOYPAD_END)
                {
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_IDLE;

                    m_ShootState = C_SHOOT_STAND;
                }
                else if (phase == InputController.JOYPAD_PRESS)
                {
                    if (m_ShootState != C_SHOOT_MOVEUP)
                        m_ShootState = C_SHOOT_MOVEUP;

                    if (m_AnimState != C_PLAYER_RUN && m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;

                    // Diagonal input moves at the same horizontal speed as plain left or right.
                    // The vertical part only aims.
                    moveX = deltaX;
                }
                break;
            case InputController.JOYPAD_RIGHTDOWN:
                if (phase == InputController.JOYPAD_BEGIN)
                {
                    if (m_MoveDirect == C_MOVE_LEFT)
                    {
                        gameObject.transform.Rotate(0f, 180f, 0f);
                        m_MoveDirect = C_MOVE_RIGHT;
                    }
                    m_ShootState = C_SHOOT_MOVEDOWN;
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;
                }
                else if (phase == InputController.JOYPAD_END)
                {
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_IDLE;

                    m_ShootState = C_SHOOT_STAND;
                }
                else if (phase == InputController.JOYPAD_PRESS)
                {
                    if (m_ShootState != C_SHOOT_MOVEDOWN)
                        m_ShootState = C_SHOOT_MOVEDOWN;

                    if (m_AnimState != C_PLAYER_RUN && m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;

                    moveX = deltaX;
                }
                break;
            case InputController.JOYPAD_LEFTUP:
                if (phase == InputController.JOYPAD_BEGIN)
                {
                    if (m_MoveDirect == C_MOVE_RIGHT)
                    {
                        gameObject.transform.Rotate(0f, 180f, 0f);
                        m_MoveDirect = C_MOVE_LEFT;
                    }
                    m_ShootState = C_SHOOT_MOVEUP;
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;

                }
                else if (phase == InputController.JOYPAD_END)
                {
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_IDLE;

                    m_ShootState = C_SHOOT_STAND;
                }
                else if (phase == InputController.JOYPAD_PRESS)
                {
                    if (m_ShootState != C_SHOOT_MOVEUP)
                        m_ShootState = C_SHOOT_MOVEUP;

                    if (m_AnimState != C_PLAYER_RUN && m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;

                    moveX = -deltaX;
                }
                break;
            case InputController.JOYPAD_LEFTDOWN:
                if (phase == InputController.JOYPAD_BEGIN)
                {
                    if (m_MoveDirect == C_MOVE_RIGHT)
                    {
                        gameObject.transform.Rotate(0f, 180f, 0f);
                        m_MoveDirect = C_MOVE_LEFT;
                    }
                    m_ShootState = C_SHOOT_MOVEDOWN;
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;
                }
                else if (phase == InputController.JOYPAD_END)
                {
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_IDLE;

                    m_ShootState = C_SHOOT_STAND;
                }
                else if (phase == InputController.JOYPAD_PRESS)
                {
                    if (m_ShootState != C_SHOOT_MOVEDOWN)
                        m_ShootState = C_SHOOT_MOVEDOWN;

                    if (m_AnimState != C_PLAYER_RUN && m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;

                    moveX = -deltaX;
                }
                break;
            // Up only aims and never moves or changes the pose.
            case InputController.JOYPAD_UP:
                if (phase == InputController.JOYPAD_BEGIN)
                    m_ShootState = C_SHOOT_STANDUP;
                else if (phase == InputController.JOYPAD_END)
                    m_ShootState = C_SHOOT_STAND;
                else if (phase == InputController.JOYPAD_PRESS)
                {
                    if (m_ShootState != C_SHOOT_STANDUP)
                        m_ShootState = C_SHOOT_STANDUP;
                }
                break;
            case InputController.JOYPAD_DOWN:
                if (phase == InputController.JOYPAD_BEGIN)
                {
                    // On the ground, Down goes prone with a level aim. In the air it aims straight
                    // down.
                    if(m_JumpCheck)
                    {
                        m_ShootState = C_SHOOT_STAND;
                        m_AnimState = C_PLAYER_LAND;
                    }
                    else
                    {
                        m_ShootState = C_SHOOT_STANDDOWN;
                    }
                }
                else if (phase == InputController.JOYPAD_END)
                {
                    if (m_JumpCheck && (m_AnimState == C_PLAYER_LAND))
                        m_AnimState = C_PLAYER_IDLE;

                    m_ShootState = C_SHOOT_STAND;
                }
                else if (phase == InputController.JOYPAD_PRESS)
                {
                    // If the player lands while Down is held, the next PRESS switches to prone. In
                    // every other case the aim becomes straight down.
                    if (m_JumpCheck && (m_AnimState != C_PLAYER_LAND))
                    {
                        m_ShootState = C_SHOOT_STAND;
                        m_AnimState = C_PLAYER_LAND;
                    }
                    else if(m_ShootState != C_SHOOT_STANDDOWN)
                        m_ShootState = C_SHOOT_STANDDOWN;
                }  
                break;
            case InputController.JOYPAD_LEFT:
                if (phase == InputController.JOYPAD_BEGIN)
                {
                    if (m_MoveDirect == C_MOVE_RIGHT)
                    {
                        gameObject.transform.Rotate(0f, 180f, 0f);
                        m_MoveDirect = C_MOVE_LEFT;
                    }
                    m_ShootState = C_SHOOT_STAND;
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;
                }
                else if (phase == InputController.JOYPAD_END)
                {
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_IDLE;

                    m_ShootState = C_SHOOT_STAND;
                }
                else if (phase == InputController.JOYPAD_PRESS)
                {
                    if (m_ShootState != C_SHOOT_STAND)
                        m_ShootState = C_SHOOT_STAND;

                    if (m_AnimState != C_PLAYER_RUN && m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;

                    moveX = -deltaX;
                }
                break;
            case InputController.JOYPAD_RIGHT:
                if (phase == InputController.JOYPAD_BEGIN)
                {
                    if (m_MoveDirect == C_MOVE_LEFT)
                    {
                        gameObject.transform.Rotate(0f, 180f, 0f);
                        m_MoveDirect = C_MOVE_RIGHT;
                    }
                    m_ShootState = C_SHOOT_STAND;
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;

                }
                else if (phase == InputController.JOYPAD_END)
                {
                    if (m_JumpCheck)
                        m_AnimState = C_PLAYER_IDLE;

                    m_ShootState = C_SHOOT_STAND;
                }
                else if (phase == InputController.JOYPAD_PRESS)
                {
                    if (m_ShootState != C_SHOOT_STAND)
                        m_ShootState = C_SHOOT_STAND;

                    if (m_AnimState != C_PLAYER_RUN && m_JumpCheck)
                        m_AnimState = C_PLAYER_RUN;

                    moveX = deltaX;
                }
                break;
            // A jump starts only on BEGIN and only while grounded, so holding B does not repeat
            // it.
            case InputController.JOYPAD_B:
                if (phase == InputController.JOYPAD_BEGIN)
                {
                    if (m_JumpCheck)
                    {
                        // A prone player may jump only if the last landing was on a "Floor"
                        // collider. Then no force is added, and only the foot becomes a trigger
                        // and drops its collision with the ground.
                        if ((m_AnimState != C_PLAYER_LAND) || m_DownCheck)
                        {
                            if (m_AnimState != C_PLAYER_LAND)
                            {
                                Vector2 jumpVelocity = new Vector2(0.0f, jumpForce);
                                // Velocity is zeroed first, so the jump force acts the same
                                // whatever the current fall speed.
                                gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                                gameObject.GetComponent<Rigidbody2D>().AddForce(jumpVelocity);
                            }
                            // The foot stays a trigger until FixedUpdate sees the next landing or
                            // water entry.
                            m_Foot.isTrigger = true;
                            m_AnimState = C_PLAYER_JUMP;
                        }
                    }
                }
                break;
            case InputController.JOYPAD_A:
                if (phase == InputController.JOYPAD_BEGIN)
                {
                    // OnFire only starts a burst once the cooldown is over, so holding A repeats
                    // at the weapon's own rate.
                    m_WeaponController.OnFire();
                }
                else if (phase == InputController.JOYPAD_PRESS)
                {
                    m_WeaponController.OnFire();
                }
                break;
            default:
                break;
        }

        // The new x is clamped between the wall transforms. Example: walls at -5 and 5, and x 4.98
        // plus 0.04 gives 5.02, which is stored as 5.
        if (moveX != 0)
        {
            playerPos.x += moveX;
            if((playerPos.x >= m_LeftWall.position.x) && (playerPos.x <= m_RightWall.position.x))
                gameObject.transform.position = playerPos;
            else if(playerPos.x > m_RightWall.position.x)
            {
                playerPos.x = m_RightWall.position.x;
                gameObject.transform.position = playerPos;
            }
            else if(playerPos.x < m_LeftWall.position.x)
            {
                playerPos.x = m_LeftWall.position.x;
                gameObject.transform.position = playerPos;
            }
        }
    }

    /// <summary>
    /// Starts the long blink of C_BLIND_TIME toggles, during which the armour overlay is shown.
    /// </summary>
    public void OnPlayerBlind()
    {
        m_WeaponController.m_BlindTime = C_BLIND_TIME;
        m_Armour.SetActive(true);
    }

    /// <summary>
    /// Moves the player to the spawn point while keeping z, restarts the short spawn blink and
    /// calls m_GameController.AnyGem.
    /// </summary>
    public void OnPlayerSpawn()
    {
        Vector3 playerPos = transform.position;
        playerPos.x = m_PlayerSpawn.position.x;
        playerPos.y = m_PlayerSpawn.position.y;
        transform.position = playerPos;

        m_WeaponController.m_BlindTime = C_SPAWN_TIME;
        m_Armour.SetActive(true);
        m_GameController.AnyGem();
    }

    /// <summary>
    /// Hides every animation and makes FixedUpdate return early. Clearing m_JumpCheck blocks
    /// grounded input, and once m_AnimState leaves C_PLAYER_DEAD the next ground contact counts as
    /// a fresh landing.
    /// </summary>
    public void OnPlayerDead()
    {
        m_JumpCheck = false;
        m_AnimState = C_PLAYER_DEAD;

        m_IdleAnim.SetActive(false);
        m_JumpAnim.SetActive(false);
        m_SwimAnim.SetActive(false);
        m_MoveAnim.SetActive(false);
        m_LandAnim.SetActive(false);
    }
}
