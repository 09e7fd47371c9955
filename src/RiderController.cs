/*
 * Drives a ground enemy that keeps rolling back and forth between the camera walls and hops toward
 * a player standing higher. FixedUpdate decides grounded or airborne from the foot probe and
 * writes run or jump codes into the shared EnemyController.m_EnemyState. On a state change it
 * swaps the body sprite and moves m_Wheel to the matching anchor. Update moves the enemy every
 * frame whatever its state and runs down the follow cooldown.
 */
using UnityEngine;

public class RiderController : MonoBehaviour
{	
	[SerializeField] private LayerMask m_WhatIsGround;

	public Transform m_GroundCheck;
	const float k_GroundedRadius = .02f;

	public Transform m_FloorCheck;

	public float m_SpeedMove;
	public float m_JumpForce;

	public Transform m_UpPost;
	public Transform m_HozPost;

	public Sprite m_MoveAnim;
	public Sprite m_JumpAnim;

	public Transform m_Wheel;

	private int 		m_PrevState;

	/// <summary>
	/// Codes written into EnemyController.m_EnemyState; m_PrevState holds the one the visuals last
	/// showed.
	/// </summary>
	const int C_ENEMY_RUN = 11;
	const int C_ENEMY_JUMP = 10;

	private bool 		m_JumpCheck;

	private Vector3 	m_PrevPost;

	private CircleCollider2D m_Foot;

	private int 		m_EnemyDirect;

	private Transform	m_RightWall;
	private Transform	m_LeftWall;

	private EnemyController m_EnemyController;

	private Transform[] m_FirePost;

	public float m_FollowInterval;
	public float m_FollowSpeed;
	private float m_FollowCounter;

	// Use this for initialization
	void Start () 
	{
		// The cooldown starts full, so no follow jump happens right after spawning.
		m_FollowCounter = m_FollowInterval;

		m_EnemyController = GetComponent<EnemyController>();

		m_EnemyDirect = 1;

		m_Foot = m_GroundCheck.GetComponent<CircleCollider2D>();

		m_RightWall = Camera.main.transform.Find("RightWall");
		m_LeftWall = Camera.main.transform.Find("LeftWall");

		m_EnemyController.m_EnemyState = C_ENEMY_RUN;
	}
	
	void FixedUpdate () 
	{
		bool jumpCheck = false;
		bool flyCheck = true;

		Vector3 currentPost = transform.position;

		Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);	
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].gameObject != gameObject)
			{
				flyCheck = false;

				// Grounded only when touching ground and not risen more than the probe radius
				// since the last step, e.g. previous y 2.00 with current 2.01 passes, current 2.05
				// does not.
				if (m_PrevPost.y >= currentPost.y-k_GroundedRadius)
				{
					jumpCheck = true;
					break;
				}
			}
		}

		m_PrevPost = currentPost;

		if (jumpCheck)
		{
			if (!m_JumpCheck)
			{
				m_Foot.isTrigger = false;

				m_FollowCounter = m_FollowInterval;

				// Setting m_PrevState to jump makes the visual update below switch to the run
				// sprite.
				m_PrevState = C_ENEMY_JUMP;
				m_EnemyController.m_EnemyState = C_ENEMY_RUN;
			}
		}
		else if (flyCheck)
		{
			// Only a running rider switches to jumping when contact is lost; a follow jump has
			// already set jumping.
			if (m_EnemyController.m_EnemyState == C_ENEMY_RUN)
			{
				m_PrevState = C_ENEMY_RUN;
				m_EnemyController.m_EnemyState = C_ENEMY_JUMP;	
			}
		}

		m_JumpCheck   = jumpCheck;

		if (m_EnemyController.m_EnemyState == C_ENEMY_RUN && m_FollowCounter <= 0)
		{
			// A follow jump needs the cooldown spent and the floor probe below the player and
			// touching ground; the foot turns into a trigger for the climb and becomes solid again
			// on landing.
			if (m_FloorCheck.position.y < m_EnemyController.m_PlayerPost.position.y)
			{
				colliders = Physics2D.OverlapCircleAll(m_FloorCheck.position, k_GroundedRadius, m_WhatIsGround);
				for (int i = 0; i < colliders.Length; i++)
				{
					if (colliders[i].gameObject != gameObject)
					{
						m_PrevState = C_ENEMY_RUN;
						m_EnemyController.m_EnemyState = C_ENEMY_JUMP;

						m_Foot.isTrigger = true;

						GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, m_JumpForce));

						m_FollowCounter = m_FollowInterval;
						break;
					}
				}
			}
		}

		if (m_PrevState != m_EnemyController.m_EnemyState)
		{
			m_PrevState = m_EnemyController.m_EnemyState;

			if (m_PrevState == C_ENEMY_RUN)
			{
				transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_MoveAnim;

				// The wheel sits at the level anchor when running and at the raised anchor when
				// jumping.
				m_Wheel.position = m_HozPost.position;
			}
			else if (m_PrevState == C_ENEMY_JUMP)
			{
				transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_JumpAnim;

				m_Wheel.position = m_UpPost.position;
			}
		}
	}

	void Update () 
	{
		float distance = Time.deltaTime * m_SpeedMove;
		
		if (m_FollowCounter > 0)
		{
			m_FollowCounter -= Time.deltaTime * m_FollowSpeed;
		}

		Vector3 pos = gameObject.transform.position;
		// The enemy flips and turns 180 degrees when the next step would cross the wall ahead; the
		// step then uses the new direction.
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
}
