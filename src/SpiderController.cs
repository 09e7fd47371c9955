/*
 * Makes an enemy alternate between walking sideways between two x posts and standing still, with
 * the Animator running only while it walks. It stays inert until it is at or below the LeftWall
 * height, and it shares its current state through EnemyController.
 */
using UnityEngine;
using Enemy;

public class SpiderController: MonoBehaviour {

	// Use this for initialization
	void Start () {
		m_EnemyDirect = 1;
		m_EnemyController = this.GetComponent<EnemyController>();
		m_LeftWall = Camera.main.transform.Find("LeftWall");
		m_EnemyController.m_EnemyState = C_SPIDER_ATTACK;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(transform.position.y > m_LeftWall.position.y) {
			return;
		}
		float t_MoveSpeed = Time.deltaTime * m_EnemySpeed;
		
		//update attack or move delay
		m_MoveDist -= t_MoveSpeed;
		// m_MoveDist starts at zero, so the first active frame swaps the initial attack state to
		// move. Each phase then lasts two to three times the post span; posts at 0 and 4 give 8 to
		// 12 units at m_EnemySpeed, counted down even while standing.
		if(m_MoveDist < 0) {
			if(m_EnemyController.m_EnemyState == C_SPIDER_ATTACK) {
				GetComponent<Animator>().enabled = true;
				m_EnemyController.m_EnemyState = C_SPIDER_MOVE;
			}
			else if(m_EnemyController.m_EnemyState == C_SPIDER_MOVE) {
				GetComponent<Animator>().enabled = false;
				m_EnemyController.m_EnemyState = C_SPIDER_ATTACK;
			}
			m_MoveDist = Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * (m_RightPost - m_LeftPost);
		}
		
		if(m_EnemyController.m_EnemyState == C_SPIDER_MOVE) {
			if(	(transform.position.x + t_MoveSpeed > m_RightPost && m_EnemyDirect == 1)	||
					(transform.position.x - t_MoveSpeed < m_LeftPost && m_EnemyDirect == -1)) {
				m_EnemyDirect = -m_EnemyDirect;
				gameObject.transform.Rotate(0, 180, 0);
			}
			Vector3 t_NewPost = gameObject.transform.position;
			t_NewPost.x += m_EnemyDirect * t_MoveSpeed;
			gameObject.transform.position = t_NewPost;
		}
	}
	
	public float m_EnemySpeed;
	private EnemyController m_EnemyController;
	private Transform m_LeftWall;
	public float m_RightPost;
	public float m_LeftPost;
	private float m_MoveDist;
	private const float C_MOVE_LOWER = 2.0f;
	private const float C_MOVE_UPPER = 3.0f;
	private int m_EnemyDirect = 1;
	
	private const int C_SPIDER_MOVE = 13;
	private const int C_SPIDER_ATTACK = 14;
}
