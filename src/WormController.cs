/*
 * Boss that plays a rising animation, shoots, then plays the animation in reverse, and spawns
 * regular enemies near the player while it is down. It waits until GameController reports the boss
 * roll-in state and does nothing once dead. Idle and attack each last one state interval. Between
 * them m_AnimFrame is stepped forward or backward, and the body collider and fire point are on
 * only while fully risen.
 */
using System;

using UnityEngine;

public class WormController: VehicleController {
	
	// Use this for initialization
	void Start () {
		OnStart();
		
		m_GameController = GameObject.Find("GameView").GetComponent<GameController>();
		m_PlayerPost = GameObject.Find("PlayerView").transform.Find("Body");
		m_TrashView = GameObject.Find("TrashView").transform;
		m_RightWall = Camera.main.transform.Find("RightWall");
		m_LeftWall = Camera.main.transform.Find("LeftWall");
		m_SpawnCounter = m_SpawnInterval;
		m_StateCounter = m_StateInterval;
		m_FireDirect = C_FIRE_AHEAD;
		m_EnemyState = C_ENEMY_IDLE;
	}
	
	// Update is called once per frame
	void Update () {
		/*
		 * boss state control
		*/
		if(m_EnemyState == C_ENEMY_DEAD) {
			return;
		}
		if(m_GameController.m_BossState != C_BOSS_INROLL) {	//wait scene
			return;
		}
		if(m_EnemyState == C_ENEMY_IDLE || m_EnemyState == C_ENEMY_ATTACK) {
			// The state counter ticks only in idle and attack, so each of those phases gets its
			// full interval after the animation that leads into it.
			m_StateCounter -= Time.deltaTime * m_StateSpeed;
			if(m_StateCounter < 0) {
				if(m_EnemyState == C_ENEMY_IDLE) {
					//direct to player
					if(m_FireDirect == C_FIRE_AHEAD) {
						if(transform.position.x < m_PlayerPost.position.x) {
							m_FireDirect = C_FIRE_BACK;
							transform.Rotate(0, 180, 0);
						}
					}
					if(m_FireDirect == C_FIRE_BACK) {
						if(transform.position.x > m_PlayerPost.position.x) {
							m_FireDirect = C_FIRE_AHEAD;
							transform.Rotate(0, 180, 0);
						}
					}
					
					m_AnimKey = 0;
					m_EnemyState = C_ENEMY_MOVE_OUT;
				}
				else if(m_EnemyState == C_ENEMY_ATTACK) {
					m_AnimKey = m_AnimFrame.Length - 1;
					m_Body.enabled = false;
					m_Fire.SetActive(false);
					m_EnemyState = C_ENEMY_MOVE_IN;
				}
				// The first or last frame is shown at once, so with four frames rising shows 0, 1,
				// 2 and 3, and attack begins on the step after 3.
				m_AnimBody.sprite = m_AnimFrame[m_AnimKey];
				m_AnimCounter = m_AnimInterval;
				m_StateCounter = m_StateInterval;
			}
		}
		
		/*
		 * boss move progress
		*/
		if(m_EnemyState == C_ENEMY_MOVE_OUT) {
			m_AnimCounter -= Time.deltaTime * m_AnimSpeed;
			if(m_AnimCounter < 0) {
				m_AnimKey += 1;
				if(m_AnimKey < m_AnimFrame.Length) {
					m_AnimBody.sprite = m_AnimFrame[m_AnimKey];
					m_AnimCounter = m_AnimInterval;
				}
				else {
					m_EnemyState = C_ENEMY_ATTACK;
					m_Body.enabled = true;
					m_Fire.SetActive(true);
				}
			}
		}
		else if(m_EnemyState == C_ENEMY_MOVE_IN) {
			m_AnimCounter -= Time.deltaTime * m_AnimSpeed;
			if(m_AnimCounter < 0) {
				m_AnimKey -= 1;
				if(m_AnimKey >= 0) {
					m_AnimBody.sprite = m_AnimFrame[m_AnimKey];
					m_AnimCounter = m_AnimInterval;
				}
				else {
					// Retracting ends on frame 0, which stays shown while idle.
					m_EnemyState = C_ENEMY_IDLE;
				}
			}
		}
		
		/* 
		 * worm attack control
		*/
		else if(m_EnemyState == C_ENEMY_ATTACK) {
			m_AttackCounter -= Time.deltaTime * m_AttackSpeed;
			// m_AttackCounter starts at zero, so the first shot fires on the first attack frame.
			// Later shots are one attack interval apart, and any leftover count carries into the
			// next rise.
			if(m_AttackCounter < 0) {
				GameObject t_Bullet = Instantiate(m_BulletType, m_Fire.transform.position, Quaternion.identity) as GameObject;
				// Shots head downward with a random sideways part no larger than 0.99 either way,
				// then are scaled by m_BulletForce.
				Vector2 t_Velocity = new Vector2(UnityEngine.Random.Range(0.99f * m_FireDirect, -0.99f * m_FireDirect), -1);
				t_Bullet.GetComponent<Rigidbody2D>().velocity = t_Velocity * m_BulletForce;
				t_Bullet.transform.parent = m_TrashView;
				m_AttackCounter = m_AttackInterval;
			}
		}
		else if(m_EnemyState == C_ENEMY_IDLE) {
			// Spawning advances only during play and only while idle, so no enemies appear while
			// the worm is risen.
			if(m_GameController.gameState != C_GAME_PLAY) {	//do nothing
				return;
			}
			//emit regular enemy
			m_SpawnCounter -= Time.deltaTime * m_SpawnSpeed;
			if(m_SpawnCounter < 0 && m_SpawnSize > 0) {
				Debug.Log("Enemy Spawn");
				Vector3 t_SpawnPost = transform.position;
				
				// The spawn lands within ten percent of the screen width either side of the
				// player.
				t_SpawnPost.x = m_PlayerPost.position.x + 
					UnityEngine.Random.Range(-0.1f, 0.1f) * 
					Mathf.Abs(m_RightWall.position.x - m_LeftWall.position.x);
				GameObject t_Enemy = Instantiate(m_SpawnEnemy, t_SpawnPost, Quaternion.identity) as GameObject;
				// Moves the spawned enemy so that its Attack child sits at the LeftWall height;
				// with the Attack child at y 1 and the wall at 5, it moves up by 4.
				t_SpawnPost.y += m_LeftWall.position.y - t_Enemy.transform.Find("Attack").position.y;
				t_Enemy.transform.position = t_SpawnPost;
				
				t_Enemy.transform.parent = GetStageSpawn();
				m_SpawnCounter = m_SpawnInterval;
				m_SpawnSize -= 1;
			}
		}
	}
	
	public GameObject m_SpawnEnemy;
	
	public Sprite[] m_AnimFrame;
	private int m_AnimKey;
	public float m_AnimSpeed;
	public float m_AnimInterval;
	private float m_AnimCounter;
	
	public float m_StateSpeed;
	public float m_StateInterval;
	private float m_StateCounter;
	
	private const int C_ENEMY_LIFE_1X = 1;
	private const int C_ENEMY_LIFE_2X = 2;
	private const int C_ENEMY_LIFE_3X = 3;
	
	public float m_SpawnSpeed;
	public float m_SpawnInterval;
	private float m_SpawnCounter;
	public int m_SpawnSize;
	public SpriteRenderer m_AnimBody;
	
	//attack
	private const int C_ENEMY_MOVE_OUT = 21;
	private const int C_ENEMY_MOVE_IN = 22;
	private const int C_ENEMY_ATTACK = 23;
	public GameObject m_Fire;
	public BoxCollider2D m_Body;
	public float m_AttackSpeed;
	public float m_AttackInterval;
	private float m_AttackCounter;
	private Transform m_TrashView;
	public GameObject m_BulletType;
	public float m_BulletForce;
	
	private int m_FireDirect;
	private const int C_FIRE_AHEAD = -1;
	private const int C_FIRE_BACK = 1;
	//general enemy spawn
	private Transform m_PlayerPost;
	private Transform m_RightWall;
	private Transform m_LeftWall;
	private GameController m_GameController;
}
