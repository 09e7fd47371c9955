/*
 * Boss that stays hidden with its collider off until GameController reports the boss roll-in
 * state, then cycles through moving, aiming and a cooldown. It patrols between the camera walls,
 * turns to face the player, fires three lasers in a fan and rests before moving again.
 * m_FireDirect is both the movement sign and the facing, and each change to it comes with a 180
 * degree turn.
 */
using System;

using UnityEngine;

public class WaspController: VehicleController {
	
	// Use this for initialization
	void Start () {
		OnStart();
		
		m_PlayerPost = GameObject.Find("PlayerView").transform.Find("Body");
		m_RightWall = Camera.main.transform.Find("RightWall");
		m_LeftWall = Camera.main.transform.Find("LeftWall");
		GetComponent<BoxCollider2D>().enabled = false;
		m_EnemyState = C_BOSS_HIDE;
		m_FireDirect = C_FIRE_AHEAD;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_EnemyState == C_BOSS_HIDE) {	//boss is hided
			if(m_GameControl.m_BossState == C_BOSS_INROLL) {
				GetComponent<BoxCollider2D>().enabled = true;
				m_EnemyState = C_ENEMY_MOVE;
				// Each patrol covers half to one and a half screen widths, counted down by
				// distance moved.
				m_MoveRange = Mathf.Abs(m_RightWall.position.x - m_LeftWall.position.x);
				m_MoveDist = UnityEngine.Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_MoveRange;
			}
		}
		else if(m_EnemyState == C_ENEMY_MOVE) {	//move freely on both side
			float t_MoveSpeed = Time.deltaTime * m_SpeedMove;
			m_MoveDist -= t_MoveSpeed;
			if(m_MoveDist < 0) {
				m_EnemyState = C_BOSS_AIM;
				m_AttackDist = m_AttackFreq;
			}
			else {
				//update turn border
				Vector3 t_NewPost = gameObject.transform.position;
				// The direction flips only when the next step would pass a wall while heading
				// toward it, so it does not flip again on the following frame.
				if(t_NewPost.x + t_MoveSpeed > m_RightWall.position.x && m_FireDirect == C_FIRE_BACK) {
					m_FireDirect = C_FIRE_AHEAD;
					gameObject.transform.Rotate(0, 180, 0);
				}
				else if(t_NewPost.x - t_MoveSpeed < m_LeftWall.position.x && m_FireDirect == C_FIRE_AHEAD) {
					m_FireDirect = C_FIRE_BACK;
					gameObject.transform.Rotate(0, 180, 0);
				}
				t_NewPost.x += m_FireDirect * t_MoveSpeed;
				transform.position = t_NewPost;
			}
		}
		else if(m_EnemyState == C_BOSS_AIM) {	//update lasers attack
			// The aim delay and the later cooldown each last m_AttackFreq divided by m_SpeedAttack
			// seconds.
			m_AttackDist -= Time.deltaTime * m_SpeedAttack;
			if(m_AttackDist < 0) {
				
				//update look ahead
				if(m_FireDirect == C_FIRE_AHEAD) {
					if(transform.position.x < m_PlayerPost.position.x) {
						m_FireDirect = C_FIRE_BACK;
						transform.Rotate(0, 180, 0);
					}
				}
				// If the first check has just turned the boss toward a player on its right, this
				// check is false, so the two cannot undo each other.
				if(m_FireDirect == C_FIRE_BACK) {
					if(transform.position.x > m_PlayerPost.position.x) {
						m_FireDirect = C_FIRE_AHEAD;
						transform.Rotate(0, 180, 0);
					}
				}
	
				float[] t_LaserAngle = new float[3] {30, 60, 105};
				if(m_FireDirect == C_FIRE_BACK) {
					t_LaserAngle = new float[3] {150, 120, 75};
				}
				for(int i = 0; i < 3; ++i) {
					// Converts degrees to radians. The velocity is the negated unit direction, so
					// 30 degrees gives about (-0.87, -0.5) times the bullet speed, down and to the
					// left; the back set uses 180 minus each angle.
					float t_AnglePi = t_LaserAngle[i] * 0.017453292f;
					Vector2 t_LookRight = new Vector2(Mathf.Cos(t_AnglePi), Mathf.Sin(t_AnglePi));
					// Only the middle laser leaves from m_FirePost; the outer two share
					// m_Fire2Post.
					GameObject t_Barrier = Instantiate(m_LaserBullet, i == 1? m_FirePost.position: m_Fire2Post.position, Quaternion.identity) as GameObject;
					t_Barrier.transform.rotation = Quaternion.Euler(0, 0, t_LaserAngle[i]);
					t_Barrier.GetComponent<Rigidbody2D>().velocity = -m_SpeedBullet * t_LookRight;
				}
				m_EnemyState = C_BOSS_ATTACK;
				m_AttackDist = m_AttackFreq;
			}
		}
		else if(m_EnemyState == C_BOSS_ATTACK) {
			m_AttackDist -= Time.deltaTime * m_SpeedAttack;
			if(m_AttackDist < 0) {
				m_EnemyState = C_ENEMY_MOVE;
				m_MoveDist = UnityEngine.Random.Range(C_MOVE_LOWER, C_MOVE_UPPER) * m_MoveRange;
			}
		}
	}
	
	public float m_SpeedAttack;
	private float m_AttackDist;
	public float m_AttackFreq;
	
	private int m_FireDirect;
	private const int C_FIRE_AHEAD = -1;
	private const int C_FIRE_BACK = 1;
	
	private Transform m_PlayerPost;
	public float m_SpeedMove;
	public Transform m_FirePost;
	public Transform m_Fire2Post;
	public GameObject m_LaserBullet;
	private Transform m_RightWall;
	private Transform m_LeftWall;
	
	//move between range
	private float m_MoveDist;
	private const float C_MOVE_LOWER = 0.5f;
	private const float C_MOVE_UPPER = 1.5f;
	private float m_MoveRange;
	
	private const int C_BOSS_AIM = 1;
	private const int C_BOSS_ATTACK = 11;
	private const int C_BOSS_HIDE = 12;
	public float m_SpeedBullet;
}
