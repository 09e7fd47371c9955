/*
 * Drives a vehicle back and forth across the camera view, pausing at intervals and dropping
 * m_SpawnSize paratroopers from its spawn point during gameplay. Start calls the base OnStart
 * first, which sets up the game controller this class reads. Moving and pausing share one state
 * counter, and the wheel animations are stopped, restarted and reversed to match.
 */
using UnityEngine;

public class TankController: VehicleController {
	
	// Use this for initialization
	void Start () {
		OnStart();
		
		m_LeftWall = Camera.main.transform.Find("LeftWall");
		m_RightWall = Camera.main.transform.Find("RightWall");
		m_StateCounter = m_StateInterval;
		m_EnemyState = C_ENEMY_MOVE;
	}
	
	// Update is called once per frame
	void Update () {
		
		m_StateCounter -= Time.deltaTime * m_StateSpeed;
		if(m_StateCounter < 0) {
			if(m_EnemyState == C_ENEMY_MOVE) {
				// A pause lasts half the move interval. Entering a pause restarts the spawn timer,
				// so a drop comes a full spawn interval after the stop.
				m_StateCounter = m_StateInterval * 0.5f;
				m_EnemyState = C_ENEMY_IDLE;
				m_SpawnCouter = m_SpawnInterval;
				for(int i = 0; i < m_Wheels.Length; ++i) {
					m_Wheels[i].GetComponent<RotateAnimation>().m_Enable = false;
				}
			}
			else if(m_EnemyState == C_ENEMY_IDLE) {
				m_StateCounter = m_StateInterval;
				m_EnemyState = C_ENEMY_MOVE;
				for(int i = 0; i < m_Wheels.Length; ++i) {
					m_Wheels[i].GetComponent<RotateAnimation>().m_Enable = true;
				}
			}
		}
		
		//update enemy move
		if(m_EnemyState == C_ENEMY_MOVE) {
			Vector3 t_NewPost = gameObject.transform.position;
			// The direction is subtracted, so a direction of 1 moves left; the turn test uses the
			// spawn point rather than the body.
			t_NewPost.x -= m_MoveDirect * Time.deltaTime * m_SpeedMove;
			transform.position = t_NewPost;
			if((m_SpawnPost.position.x < m_LeftWall.position.x && m_MoveDirect == 1) || 
			(m_SpawnPost.position.x > m_RightWall.position.x && m_MoveDirect == -1)) {
				gameObject.transform.Rotate(0, 180, 0);
				m_MoveDirect = -m_MoveDirect;
				for(int i = 0; i < m_Wheels.Length; ++i) {
					m_Wheels[i].GetComponent<RotateAnimation>().m_Direct = -m_MoveDirect;
				}
			}
		}
		
		//spawn minion
		if(m_GameControl.gameState == C_GAME_PLAY) {
			m_SpawnCouter -= Time.deltaTime * m_SpawnSpeed;
			if(m_SpawnCouter < 0 && m_SpawnSize > 0) {
				
				// While the spawn point is right of the right wall the counter stays below zero,
				// so the drop happens on the first frame it is back at or left of that wall.
				// GetStageSpawn gives the stage's view, which the stage's clear reaches.
				if(m_SpawnPost.position.x <= m_RightWall.position.x) {
					Vector3 t_SpawnPost = m_SpawnPost.position;
					t_SpawnPost.z = m_ParaEnemy.transform.position.z;
					GameObject t_Enemy = Instantiate(m_ParaEnemy, t_SpawnPost, Quaternion.identity) as GameObject;
					
					t_Enemy.transform.parent = GetStageSpawn();
					m_SpawnCouter = m_SpawnInterval;
					m_SpawnSize -= 1;
				}
			}
		}
		
	}
	
	public GameObject m_ParaEnemy;
	public float m_SpeedMove;
	public Transform m_SpawnPost;
	private Transform m_LeftWall;
	private Transform m_RightWall;
	
	private int m_MoveDirect = 1;
	private const int C_ENEMY_LIFE_1X = 1;
	private const int C_ENEMY_LIFE_2X = 2;
	private const int C_ENEMY_LIFE_3X = 3;
	
	public float m_SpawnSpeed;
	public float m_SpawnInterval;
	private float m_SpawnCouter;
	public int m_SpawnSize;
	
	public float m_StateInterval;
	private float m_StateCounter;
	public float m_StateSpeed;
	
	public Transform[] m_Wheels;
}
