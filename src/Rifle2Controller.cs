/*
 * Drives a rifle enemy that alternates between walking along the sloped line between two marker
 * transforms and standing to shoot. Each phase lasts until a random distance budget is used up,
 * and Update stays idle while the enemy is above the camera's left wall. While firing it takes
 * facing and aim from the shared EnemyController and spawns bullets on a timer. While moving it
 * bounces between the markers, climbing or descending along their slope, and at a phase switch it
 * is destroyed if it is left of the StageTrash point.
 */
using UnityEngine;

public class Rifle2Controller : MonoBehaviour 
{
	public float m_EnemySpeed;

	private float m_FireFreq;

	public GameObject bulletPrefab;
	public float speedBullet;
	public float speedAttack;

	private float m_AttackDist;
	public float m_AttackFreq;

	private EnemyController m_EnemyController;

	public Sprite[] m_Anim;

	public Transform[] m_FirePost;

	const int FIRE_HOZ   = 0;
	const int FIRE_HOZUP = 1;
	const int FIRE_HOZDOWN = 2;

	int 	m_AnimKey;

	private Transform	m_RightWall;
	private Transform	m_LeftWall;

	private Transform	m_SpawnStop;

	private Transform	m_TrashView;

	public Transform m_RightPost;
	public Transform m_LeftPost;

	/// <summary>
	/// Starts at zero, so the first active frame ends the move phase at once and starts firing.
	/// </summary>
	private float 		m_MoveDist;
	const float C_MOVE_LOWER = 2.0f;
	const float C_MOVE_UPPER = 3.0f;

	/// <summary>
	/// Height change per unit of x between the two markers, computed on the first move frame.
	/// </summary>
	private float		m_YAxisRatio;

	private int			m_EnemyDirect = 1;

	// Use this for initialization
	void Start () 
	{
		m_EnemyDirect = 1;

		m_EnemyController = GetComponent<EnemyController>();

		m_TrashView = GameObject.Find("TrashView").transform;

		m_RightWall = Camera.main.transform.Find("RightWall");
		m_LeftWall = Camera.main.transform.Find("LeftWall");

		m_SpawnStop = Camera.main.transform.Find("StageTrash");

		m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_MOVE;
		// A full interval passes before the first shot.
		m_AttackDist = m_AttackFreq;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (transform.position.y > m_LeftWall.position.y)
		{
			return;
		}

		float distance = Time.deltaTime * m_EnemySpeed;

		m_MoveDist -= distance;
		if (m_MoveDist < 0)
		{
			if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_FIRE)
			{
				m_AnimKey = FIRE_HOZ;
				transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_Anim[m_AnimKey];
				transform.Find("Foot").GetComponent<FrameAnimation>().m_Enable = true;

				m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_MOVE;
			}
			else if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_MOVE)
			{
				m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_FIRE;
				transform.Find("Foot").GetComponent<FrameAnimation>().m_Enable = false;
			}

			// The new budget is 2 to 3 times the marker span, e.g. a span of 4 gives 8 to 12
			// units.
			m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * (m_RightPost.position.x - m_LeftPost.position.x);

			// The off-screen check runs only when a phase ends.
			if (transform.position.x < m_SpawnStop.position.x)
			{
				Destroy(gameObject);
			}
		}

		if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_FIRE)
		{
			m_EnemyController.OnChange();

			if (m_EnemyDirect != m_EnemyController.m_DirectNext)
			{
				transform.Rotate(0, 180, 0);
				m_EnemyDirect = m_EnemyController.m_DirectNext;
			}

			if (m_AnimKey != m_EnemyController.m_AnimKeyNext)
			{
				m_AnimKey = m_EnemyController.m_AnimKeyNext;
				transform.Find("Body").GetComponent<SpriteRenderer>().sprite = m_Anim[m_AnimKey];
			}			

			float deltaDistance = Time.deltaTime * speedAttack;
			m_AttackDist -= deltaDistance;

			if (m_AttackDist < 0)
			{
				m_AttackDist = m_AttackFreq;

				if (transform.position.x >= m_LeftWall.position.x && transform.position.x <= m_RightWall.position.x)
				{
					Vector2 direct = new Vector2(m_EnemyDirect, 0);

					// Aim key 0 fires level (±1, 0); keys 1 and 2 set both parts from m_AxisBase,
					// y positive or negative. The key also picks the fire point, so m_FirePost
					// needs three entries.
					if (m_AnimKey == FIRE_HOZUP)
					{
						direct.y = m_EnemyController.m_AxisBase;
						direct.x = m_EnemyController.m_AxisBase * m_EnemyDirect;
					}

					if (m_AnimKey == FIRE_HOZDOWN)
					{
						direct.y = - m_EnemyController.m_AxisBase;
						direct.x = m_EnemyController.m_AxisBase * m_EnemyDirect;
					}

					GameObject bulletIns = Instantiate(bulletPrefab, m_FirePost[m_AnimKey].position, Quaternion.identity);
					bulletIns.GetComponent<Rigidbody2D>().velocity = speedBullet * direct;

					bulletIns.transform.parent = m_TrashView;
				}
			}
		}
		else if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_MOVE)
		{
			if (transform.position.x + distance > m_RightPost.position.x && m_EnemyDirect == 1)
			{
				m_EnemyDirect = -1;
				gameObject.transform.Rotate(0, 180, 0);
			}
			else if (transform.position.x - distance < m_LeftPost.position.x && m_EnemyDirect == -1)
			{
				m_EnemyDirect = 1;
				gameObject.transform.Rotate(0, 180, 0);
			}

			// Computed only while zero, e.g. markers at (0, 0) and (4, 2) give 0.5, so a 0.1 step
			// right rises 0.05; markers at equal height keep it 0.
			if (m_YAxisRatio == 0)
			{
				m_YAxisRatio = (m_RightPost.position.y - m_LeftPost.position.y) / (m_RightPost.position.x - m_LeftPost.position.x);
			}

			Vector3 pos = gameObject.transform.position;
			pos.x += m_EnemyDirect * distance;
			// Direction -1 reverses the y change too, so the enemy stays on the marker line.
			pos.y +=  m_EnemyDirect * distance * m_YAxisRatio;
			gameObject.transform.position = pos;
		}
	}
}
