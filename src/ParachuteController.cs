/*
 * Drives an enemy that drops in from the air, runs on ground, swims in water and stops to shoot,
 * keeping its mode in the shared EnemyController.m_EnemyState. FixedUpdate probes the foot point
 * against the ground and water layers and records what changed in the three check flags. It also
 * triggers follow jumps toward the player, and swaps collider shape and animation objects whenever
 * the state differs from m_PrevState. Update stays idle until that probe first finds ground or
 * water, then spends a random distance budget walking or swimming between the camera walls before
 * switching to firing and back.
 */
using UnityEngine;

public class ParachuteController : MonoBehaviour
{	
	[SerializeField] private LayerMask m_WhatIsGround;
	[SerializeField] private LayerMask m_WhatIsWater;

	public Transform m_GroundCheck;
	const float k_GroundedRadius = .02f;

	public Transform m_FloorCheck;

	public float m_SpeedMove;
	public float m_JumpForce;

	public GameObject m_JumpAnim;
	public GameObject m_MoveAnim;
	public GameObject m_SwimAnim;

	/// <summary>
	/// State codes written into EnemyController.m_EnemyState; m_PrevState holds the one the visuals
	/// were last set up for.
	/// </summary>
	const int C_ENEMY_RUN  = 21;
	const int C_ENEMY_JUMP = 20;
	const int C_ENEMY_SWIM = 22;
	const int C_ENEMY_FIRE = 23;

	public Sprite[] m_FireAnim;

	private bool 		m_JumpCheck;
	private bool 		m_flyCheck;
	private bool 		m_SwimCheck;
	private Vector3 	m_PrevPost;

	private int 		m_PrevState;

	private CircleCollider2D m_Foot;

	/// <summary>
	/// Collider shape used while standing; Start derives the swimming shape from it.
	/// </summary>
	private Vector2		m_StandSize;
	private Vector2		m_StandOffset;

	private Vector2		m_SwimSize;
	private Vector2		m_SwimOffset;

	private int 		m_EnemyDirect;

	private Transform	m_RightWall;
	private Transform	m_LeftWall;

	/// <summary>
	/// Walk distance left before switching between moving and firing, refilled with 25% to 75% of
	/// the camera wall span, e.g. span 8 gives 2 to 6.
	/// </summary>
	private float 		m_MoveDist;
	const float C_MOVE_LOWER = 0.25f;
	const float C_MOVE_UPPER = 0.75f;

	private float		m_MoveRange;

	private EnemyController m_EnemyController;

	public GameObject bulletPrefab;
	public float speedBullet;
	public float speedAttack;

	/// <summary>
	/// Countdown to the next shot, lowered by speedAttack per second; it is not set in Start, so it
	/// begins at zero and the first firing frame can shoot at once.
	/// </summary>
	private float m_AttackDist;
	public float m_AttackFreq;

	private Transform	m_TrashView;

	/// <summary>
	/// Indexes into m_FirePost; the swim points 3 and 4 mean the array needs at least five entries.
	/// </summary>
	const int C_POST_HOZUP   = 1;
	const int C_POST_HOZ     = 0;
	const int C_POST_HOZDOWN = 2;
	const int C_POST_SWIM_HOZUP = 4;
	const int C_POST_SWIM_HOZ= 3;

	public Transform[] m_FirePost;

	public float m_FollowInterval;
	public float m_FollowSpeed;
	/// <summary>
	/// Time left before another follow jump is allowed; reset on landing, after each follow jump
	/// and when firing ends, and lowered in Update only while running or swimming.
	/// </summary>
	private float m_FollowCounter;

	public Transform m_Shoot;

	// Use this for initialization
	void Start () 
	{
		m_EnemyController = GetComponent<EnemyController>();

		m_TrashView = GameObject.Find("TrashView").transform;

		m_EnemyDirect = 1;

		m_Foot = m_GroundCheck.GetComponent<CircleCollider2D>();

		m_StandSize   = transform.GetComponent<BoxCollider2D>().size;
		m_StandOffset = transform.GetComponent<BoxCollider2D>().offset;

		// Same width, half height and half the y offset, e.g. size (1, 2) with offset (0, 0.4)
		// becomes (1, 1) with (0, 0.2).
		m_SwimSize    = new Vector2(m_StandSize.x,   m_StandSize.y/2);
		m_SwimOffset  = new Vector2(m_StandOffset.x, m_StandOffset.y/2);

		m_RightWall = Camera.main.transform.Find("RightWall");
		m_LeftWall = Camera.main.transform.Find("LeftWall");

		m_MoveRange = m_RightWall.position.x - m_LeftWall.position.x;
		m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_MoveRange;

		// Starting airborne keeps Update idle and makes the first ground or water contact count as
		// a landing.
		m_flyCheck = true;
	}
	
	void FixedUpdate () 
	{
		bool jumpCheck = false;
		bool swimCheck = false;
		bool flyCheck = true;

		Vector3 currentPost = transform.position;

		// Grounded only when touching ground and not risen more than the probe radius since the
		// last step: previous y 1.00 and current 1.01 pass (1.00 >= 0.99), current 1.05 fails,
		// leaving the enemy touching but not grounded.
		Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);	
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].gameObject != gameObject)
			{
				flyCheck = false;

				if (m_PrevPost.y >= currentPost.y-k_GroundedRadius)
				{
					jumpCheck = true;
					break;
				}
			}
		}

		// Water is probed only when not grounded, so ground wins where both overlap.
		if (!jumpCheck)
		{
			colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsWater);
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i].gameObject != gameObject)
				{	
					flyCheck = false;
					swimCheck = true;
					break;
				}
			}		
		}

		m_PrevPost = currentPost;

		if (jumpCheck)
		{
			// Acts on the first grounded step only; setting m_PrevState to the mode being left
			// makes the comparison further down rebuild the visuals for running.
			if (!m_JumpCheck)
			{
				// The foot collider is solid on ground or in water and a trigger only while
				// airborne.
				m_Foot.isTrigger = false;

				if (m_flyCheck)
				{
					m_PrevState = C_ENEMY_JUMP;
				}
				else if (swimCheck)
				{
					m_PrevState = C_ENEMY_SWIM;
				}

				m_FollowCounter = m_FollowInterval;
				m_EnemyController.m_EnemyState = C_ENEMY_RUN;
			}
		}
		else if (flyCheck)
		{
			// Losing all contact switches to jumping once, on the step it happens.
			if (!m_flyCheck)
			{
				m_Foot.isTrigger = true;

				m_PrevState = C_ENEMY_RUN;
				m_EnemyController.m_EnemyState = C_ENEMY_JUMP;	
			}
		}
		else if (swimCheck)
		{
			if (!m_SwimCheck)
			{
				m_Foot.isTrigger = false;

				if (m_flyCheck)
				{
					m_PrevState = C_ENEMY_JUMP;
				}
				else if (m_JumpCheck)
				{
					m_PrevState = C_ENEMY_RUN;
				}

				m_EnemyController.m_EnemyState = C_ENEMY_SWIM;							
			}
		}

		m_JumpCheck   = jumpCheck;
		m_flyCheck    = flyCheck;
		m_SwimCheck   = swimCheck;

		// Follow jump: after the cooldown while running, if the floor probe is below the player
		// and touches ground, velocity is cleared and one upward force applied.
		if (m_EnemyController.m_EnemyState == C_ENEMY_RUN && m_FollowCounter <= 0)
		{
			if (m_FloorCheck.position.y < m_EnemyController.m_PlayerPost.position.y)
			{
				colliders = Physics2D.OverlapCircleAll(m_FloorCheck.position, k_GroundedRadius, m_WhatIsGround);
				for (int i = 0; i < colliders.Length; i++)
				{
					if (colliders[i].gameObject != gameObject)
					{
						m_PrevState = C_ENEMY_RUN;
						m_EnemyController.m_EnemyState = C_ENEMY_JUMP;

						GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, m_JumpForce));

						m_FollowCounter = m_FollowInterval;
						break;
					}
				}
			}
		}

		// Visuals are rebuilt only on a state change: all three animation objects are hidden, the
		// collider takes the swim or stand shape, and one object is shown.
		if (m_PrevState != m_EnemyController.m_EnemyState)
		{
			m_PrevState = m_EnemyController.m_EnemyState;

			m_MoveAnim.SetActive(false);
			m_JumpAnim.SetActive(false);
			m_SwimAnim.SetActive(false);

			if (m_PrevState == C_ENEMY_SWIM)
			{
				GetComponent<BoxCollider2D>().size   = m_SwimSize;
				GetComponent<BoxCollider2D>().offset = m_SwimOffset;
			}
			else
			{
				GetComponent<BoxCollider2D>().size   = m_StandSize;
				GetComponent<BoxCollider2D>().offset = m_StandOffset;
			}

			if (m_PrevState == C_ENEMY_JUMP)
			{
				m_JumpAnim.SetActive(true);
				m_JumpAnim.transform.Find("Foot").GetComponent<FrameAnimation>().m_Enable = true;
			}
			else if (m_PrevState == C_ENEMY_RUN)
			{
				m_MoveAnim.SetActive(true);
				m_MoveAnim.transform.Find("Foot").GetComponent<FrameAnimation>().m_Enable = true;
				// Running resets the body to the sprite for aim key 0.
				m_MoveAnim.transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_FireAnim[0];
			}
			else if (m_PrevState == C_ENEMY_SWIM)
			{
				m_SwimAnim.SetActive(true);
				m_SwimAnim.transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_FireAnim[0];
			}
			else if (m_PrevState == C_ENEMY_FIRE)
			{
				// Firing reuses the swim or run object and moves m_Shoot to the height of the
				// matching level fire point; on ground the feet animation stops.
				if (swimCheck)
				{
					m_SwimAnim.SetActive(true);
					Vector3 pos = m_Shoot.position;
					pos.y = m_FirePost[C_POST_SWIM_HOZ].position.y;
					m_Shoot.position = pos;
				}
				else if (jumpCheck)
				{
					m_MoveAnim.SetActive(true);
					Vector3 pos = m_Shoot.position;
					pos.y = m_FirePost[C_POST_HOZ].position.y;
					m_Shoot.position = pos;
					m_MoveAnim.transform.Find("Foot").GetComponent<FrameAnimation>().m_Enable = false;
				}
			}
		}
	}

	void Update() 
	{
		// Nothing moves until FixedUpdate has seen ground or water.
		if (m_flyCheck)
		{
			return;
		}

		float distance = Time.deltaTime * m_SpeedMove;

		// Budget spent: firing returns to running or swimming according to the last contact, any
		// other state starts firing, and a new budget is drawn.
		m_MoveDist -= distance;
		if (m_MoveDist < 0)
		{
			if (m_EnemyController.m_EnemyState == C_ENEMY_FIRE)
			{
				// Restarting the cooldown keeps a follow jump from firing right after shooting
				// ends.
				m_FollowCounter = m_FollowInterval;

				if (m_JumpCheck)
				{
					m_EnemyController.m_EnemyState = C_ENEMY_RUN;
				}
				else if (m_SwimCheck)
				{
					m_EnemyController.m_EnemyState = C_ENEMY_SWIM;
				}
			}
			else
			{
				m_EnemyController.m_EnemyState = C_ENEMY_FIRE;
			}

			m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_MoveRange;
		}

		if (m_EnemyController.m_EnemyState == C_ENEMY_RUN || m_EnemyController.m_EnemyState == C_ENEMY_SWIM)
		{
			if (m_FollowCounter > 0)
			{
				m_FollowCounter -= Time.deltaTime * m_FollowSpeed;
			}

			Vector3 pos = gameObject.transform.position;
			// The flip happens when the next step would cross the wall in the current direction;
			// the step then uses the new direction.
			if (pos.x + distance > m_RightWall.position.x && m_EnemyDirect == 1)
			{
				m_EnemyDirect = -1;
				gameObject.transform.Rotate(0, 180, 0);
			}
			else if (pos.x - distance < m_LeftWall.position.x && m_EnemyDirect == -1)
			{
				m_EnemyDirect = 1;
				gameObject.transform.Rotate(0, 180, 0);
			}
			pos.x += m_EnemyDirect * distance;
			gameObject.transform.position = pos;
		}
		else if (m_EnemyController.m_EnemyState == C_ENEMY_FIRE)
		{
			// prevAnimKey is local and starts at -1, so the body sprite is set on every firing
			// frame.
			int prevAnimKey = -1;

			// Facing and aim key are read from the controller after calling OnChange.
			m_EnemyController.OnChange();

			if (m_EnemyDirect != m_EnemyController.m_DirectNext)
			{
				transform.Rotate(0, 180, 0);
				m_EnemyDirect = m_EnemyController.m_DirectNext;
			}

			if (prevAnimKey != m_EnemyController.m_AnimKeyNext)
			{
				prevAnimKey = m_EnemyController.m_AnimKeyNext;
			
				if (m_JumpCheck)
				{
					m_MoveAnim.transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_FireAnim[prevAnimKey];
				}
				else if (m_SwimCheck)				
				{
					// In water, aim keys 2 and above fall back to sprite 0.
					m_SwimAnim.transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_FireAnim[(prevAnimKey>=C_POST_HOZDOWN ? 0 : prevAnimKey)];
				}
			}			

			float deltaDistance = Time.deltaTime * speedAttack;
			m_AttackDist -= deltaDistance;

			if (m_AttackDist < 0)
			{
				m_AttackDist = m_AttackFreq;

				// Shots fire only inside the camera walls; the timer resets either way.
				if (transform.position.x >= m_LeftWall.position.x && transform.position.x <= m_RightWall.position.x)
				{
					int firePost;

					// Aim key 1 picks point 1 on ground or 4 in water, key 2 picks 2 or 3, any
					// other key picks 0 or 3, so downward aim in water shoots level.
					if (prevAnimKey == C_POST_HOZUP)
					{
						if (m_JumpCheck)
						{
							firePost = C_POST_HOZUP;
						}
						else
						{
							firePost = C_POST_SWIM_HOZUP;
						}
					}
					else if (prevAnimKey == C_POST_HOZDOWN)
					{
						if (m_JumpCheck)
						{
							firePost = C_POST_HOZDOWN;
						}
						else
						{
							firePost = C_POST_SWIM_HOZ;
						}
					}
					else
					{
						if (m_JumpCheck)
						{
							firePost = C_POST_HOZ;
						}
						else
						{
							firePost = C_POST_SWIM_HOZ;
						}
					}

					// Level shots go (±1, 0); upward points use (m_AxisBase × direction,
					// m_AxisBase) and the ground downward point uses a negative y, all scaled by
					// speedBullet.
					Vector2 direct = new Vector2(m_EnemyDirect, 0);

					if (firePost == C_POST_HOZUP || firePost == C_POST_SWIM_HOZUP)
					{
						direct.y = m_EnemyController.m_AxisBase;
						direct.x = m_EnemyController.m_AxisBase * m_EnemyDirect;
					}

					if (firePost == C_POST_HOZDOWN)
					{
						direct.y = - m_EnemyController.m_AxisBase;
						direct.x = m_EnemyController.m_AxisBase * m_EnemyDirect;
					}

					GameObject bulletIns = Instantiate(bulletPrefab, m_FirePost[firePost].position, Quaternion.identity);
					bulletIns.GetComponent<Rigidbody2D>().velocity = speedBullet * direct;

					// Bullets are parented under the TrashView object found in Start.
					bulletIns.transform.parent = m_TrashView;
				}
			}
		}
	}
}
