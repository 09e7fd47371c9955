/*
 * Moves a boss sideways across the view along a cosine curve between two snow lanes and, after
 * travelling a random stretch, lobs a fan of four shells upward. Start reads the lane heights and
 * camera walls once, so those objects must exist when it runs. The state counter is drained by
 * distance moved, not by time.
 */
using UnityEngine;
using System;

public class VolcanoController: MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		m_TrashView = GameObject.Find("TrashView").transform;
		m_RightWall = Camera.main.transform.Find("RightWall");
		m_LeftWall = Camera.main.transform.Find("LeftWall");
		m_BasePost = GameObject.Find("SnowView").transform.Find("Lane_2").position.y;
		// Height follows cos(x) around Lane_2, with an amplitude equal to the gap between Lane_2
		// and Lane_1.
		m_BaseEdge = m_BasePost - GameObject.Find("SnowView").transform.Find("Lane_1").position.y;
		m_StateInterval = m_RightWall.position.x - m_LeftWall.position.x;
		m_FirePost = transform.Find("Fire");
		m_EnemyState = C_VOLCANO_MOVE;
		// Each stretch before firing is half to one full screen width of travel.
		m_StateCounter = m_StateInterval * UnityEngine.Random.Range(0.5f, 1);
	}
	
	void OnEnemyDestroy() {
		Debug.Log("Kill boss master");
		GameObject.Find("GameView").GetComponent<GameController>().OnBossDead();
	}
	
	// Update is called once per frame
	void Update () {

		if(m_EnemyState == C_VOLCANO_MOVE) {	//update progress
			Vector3 t_MoveState = transform.position;
			float t_MoveDist = Time.deltaTime * m_StateSpeed;
			m_StateCounter -= t_MoveDist;
			t_MoveState.x += m_EnemyDirect * t_MoveDist;
			t_MoveState.y = Mathf.Cos(t_MoveState.x) * m_BaseEdge + m_BasePost;
			transform.position = t_MoveState;
			
			if((t_MoveState.x < m_LeftWall.position.x && m_EnemyDirect == -1)||
				(t_MoveState.x > m_RightWall.position.x && m_EnemyDirect == 1)) {
				m_EnemyDirect = -m_EnemyDirect;
			}
			
			if(m_StateCounter < 0) {
				m_EnemyState = C_VOLCANO_ATTACK;
				m_StateCounter = m_StateInterval * UnityEngine.Random.Range(0.5f, 1);
			}
		}
		else if(m_EnemyState == C_VOLCANO_ATTACK) {
			// While the body is above the LeftWall height or below the RightWall height, it holds
			// its fire and moves on for another stretch.
			if(transform.position.y > m_LeftWall.position.y || transform.position.y < m_RightWall.position.y) {
				m_EnemyState = C_VOLCANO_MOVE;
				return;
			}
			//fire bazookas
			float t_Edge = -0.45f;
			float t_Fwd = 0.3f;
			for(int i = 0; i < 4; ++i) {
				GameObject t_BulletGO = Instantiate(m_BulletBazoka, m_FirePost.position, Quaternion.identity) as GameObject;
				// The x parts run -0.45, -0.15, 0.15 and 0.45 with a fixed upward 1.25, then all
				// are scaled by m_BulletForce.
				Vector2 t_BulletForce = new Vector2(t_Edge + t_Fwd * i, 1.25f);
				t_BulletGO.GetComponent<Rigidbody2D>().velocity = t_BulletForce * m_BulletForce;
				t_BulletGO.transform.parent = m_TrashView;
			}
			m_EnemyState = C_VOLCANO_MOVE;
		}
	}
	
	public GameObject m_BulletBazoka;
	public float m_BulletForce;
	
	public float m_StateSpeed;
	private float m_StateInterval;
	private float m_StateCounter;
	private Transform m_RightWall;
	private Transform m_LeftWall;
	private Transform m_TrashView;
	private Transform m_FirePost;
	private int m_EnemyState;
	
	public int m_EnemyDirect;
	private float m_BasePost;
	private float m_BaseEdge;
	
	private const int C_VOLCANO_ATTACK = 11;
	private const int C_VOLCANO_MOVE = 14;
}
