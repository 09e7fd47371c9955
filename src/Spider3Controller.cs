/*
 * Moves a sprite up and down between two heights taken from the camera's wall markers, playing an
 * up or a down frame set to match its direction. Start must run before Update, because it fills
 * the wall references, the bounds and the starting state. Update does nothing while the shared
 * EnemyController state reads attack.
 */
using UnityEngine;
using Enemy;

public class Spider3Controller: MonoBehaviour {

	// Use this for initialization
	void Start () {
		m_EnemyDirect = -1;
		m_EnemyController = this.GetComponent<EnemyController>();
		m_LeftWall = Camera.main.transform.Find("LeftWall");
		m_RightWall = Camera.main.transform.Find("RightWall");
		m_EnemyController.m_EnemyState = C_SPIDER_MOVE;
		m_CurrentAnim = m_DownAnim;
		m_AnimCounter = m_AnimInterval;
		// The band sits between a quarter and three quarters of the way down from the LeftWall
		// height to the RightWall height; with walls at 4 and -4 the top is 2 and the bottom is
		// -2.
		m_TopPost = m_LeftWall.position.y - (m_LeftWall.position.y - m_RightWall.position.y) * 1 / 4;
		m_BottomPost = m_LeftWall.position.y - (m_LeftWall.position.y - m_RightWall.position.y) * 3 / 4;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_EnemyController.m_EnemyState == C_SPIDER_ATTACK) {
			return;
		}
		float t_MoveSpeed = Time.deltaTime * m_EnemySpeed;
		// Direction turns before any step that would cross a bound, so the sprite stays inside the
		// band.
		if( 	(transform.position.y + t_MoveSpeed > m_TopPost && m_EnemyDirect == 1)	||
				(transform.position.y - t_MoveSpeed < m_BottomPost && m_EnemyDirect == -1)) {
			m_EnemyDirect = -m_EnemyDirect;
			m_CurrentAnim =  (m_EnemyDirect == 1)? m_UpAnim: m_DownAnim;
		}
		Vector3 t_NewPost = gameObject.transform.position;
		t_NewPost.y += m_EnemyDirect * t_MoveSpeed;
		gameObject.transform.position = t_NewPost;
		
		m_AnimCounter -= Time.deltaTime * m_AnimSpeed;
		if(m_AnimCounter < 0) {
			m_AnimKey += 1;
			if(m_AnimKey > m_CurrentAnim.Length - 1) {
				m_AnimKey = 0;
			}
			GetComponent<SpriteRenderer>().sprite = m_CurrentAnim[m_AnimKey];
			m_AnimCounter = m_AnimInterval;
		}
		
		
	}
	
	public float m_EnemySpeed;
	private int m_EnemyDirect;
	private EnemyController m_EnemyController;
	private Transform m_LeftWall;
	private Transform m_RightWall;
	
	public Sprite[] m_UpAnim;
	public Sprite[] m_DownAnim;
	public float m_AnimSpeed;
	public int m_AnimKey;
	public float m_AnimInterval;
	private float m_AnimCounter;
	private Sprite[] m_CurrentAnim;
	
	private float m_TopPost;
	private float m_BottomPost;
	
	private const int C_SPIDER_ATTACK = 12;
	private const int C_SPIDER_MOVE = 13;
}
