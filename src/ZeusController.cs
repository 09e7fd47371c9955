/*
 * Drives a boss that stays hidden with its collider off until GameController's boss state reaches
 * fire, then cycles between walking, pausing and throwing a volley of swords. While walking it
 * turns 180 degrees at the camera's side walls; during a volley it turns toward the player before
 * each throw. Timers decrease by elapsed time times a speed, so each wait lasts m_AttackFreq /
 * m_SpeedAttack seconds; for example 1 / 2 gives half a second between throws.
 */
using UnityEngine;

public class ZeusController : VehicleController {
	public float m_SpeedAttack;
	float m_AttackDist;
	public float m_AttackFreq;
	/// <summary>
	/// Used as an x multiplier: ahead moves toward negative x, back toward positive x.
	/// </summary>
	const int C_FIRE_AHEAD = -1;
	const int C_FIRE_BACK = 1;
	int m_FireDirect;
	Transform m_PlayerPost;
	public float m_SpeedMove;
	public Transform m_FirePost;
	public GameObject m_SwordTmpl;
	int m_SwordCounter;
	public int m_SwordInterval;
	Transform m_TrashView;
	Transform m_RightWall;
	Transform m_LeftWall;
	/// <summary>
	/// Distance left in the current walk leg.
	/// </summary>
	float m_MoveDist;
	const float C_MOVE_LOWER = 0.5f;
	const float C_MOVE_UPPER = 1.5f;
	/// <summary>
	/// Wall-to-wall width, measured once when the boss appears and reused for every later walk leg.
	/// </summary>
	float m_MoveRange;
	const int C_BOSS_ATTACK = 11;
	const int C_BOSS_HIDE = 12;
	public Transform m_Foot;
	// Use this for initialization
	void Start () {
		OnStart();
		m_PlayerPost = GameObject.Find("PlayerView").transform.Find("Body");
		m_RightWall = Camera.main.transform.Find("RightWall");
		m_LeftWall = Camera.main.transform.Find("LeftWall");
		m_TrashView = GameObject.Find("TrashView").transform;
		// The collider stays off while hidden so the boss cannot be hit or hit anything.
		GetComponent<BoxCollider2D>().enabled = false;
		m_EnemyState = C_BOSS_HIDE;
		m_FireDirect = C_FIRE_BACK;
		m_Foot.GetComponent<FrameAnimation>().m_Enable = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_EnemyState == C_BOSS_HIDE) {
			if (m_GameControl.m_BossState == GameController.C_BOSS_FIRE) {
				GetComponent<BoxCollider2D>().enabled = true;
				m_EnemyState = C_ENEMY_MOVE;
				m_MoveRange = Mathf.Abs(m_RightWall.position.x - m_LeftWall.position.x);
				// Each walk leg covers 0.5 to 1.5 times the wall span, so one leg can cross the
				// screen and turn back.
				m_MoveDist = Random.Range(C_MOVE_LOWER,C_MOVE_UPPER) * m_MoveRange;
				m_Foot.GetComponent<FrameAnimation>().m_Enable = true;
			}
		} else if (m_EnemyState == C_ENEMY_MOVE) {
			float fMove = Time.deltaTime * m_SpeedMove;
			m_MoveDist -= fMove;
			if (m_MoveDist < 0) {
				m_EnemyState = C_ENEMY_IDLE;
				m_AttackDist = m_AttackFreq;
				m_Foot.GetComponent<FrameAnimation>().m_Enable = false;
			} else {
				Vector3 vPos = gameObject.transform.position;
				// Turns only when the next step would pass a wall while heading toward it.
				// Example: wall at 5, x 4.95, step 0.1 flips direction and moves to 4.85.
				if (vPos.x + fMove > m_RightWall.position.x && m_FireDirect == C_FIRE_BACK) {
					m_FireDirect = C_FIRE_AHEAD;
					gameObject.transform.Rotate(0,180,0);
				} else if (vPos.x - fMove < m_LeftWall.position.x && m_FireDirect == C_FIRE_AHEAD) {
					m_FireDirect = C_FIRE_BACK;
					gameObject.transform.Rotate(0,180,0);
				}
				vPos.x += m_FireDirect * fMove;
				transform.position = vPos;
			}
		} else if (m_EnemyState == C_ENEMY_IDLE) {
			m_AttackDist -= Time.deltaTime * m_SpeedAttack;
			if (m_AttackDist < 0) {
				// Sets how many swords this volley throws.
				m_SwordCounter = m_SwordInterval;
				m_EnemyState = C_BOSS_ATTACK;
				m_AttackDist = m_AttackFreq;
			}
		} else if (m_EnemyState == C_BOSS_ATTACK) {
			m_AttackDist -= Time.deltaTime * m_SpeedAttack;
			if (m_AttackDist < 0) {
				m_SwordCounter--;
				// Turns when the fire point is on the wrong side of the player, so each sword
				// leaves facing them.
				if (m_FireDirect == C_FIRE_AHEAD && m_FirePost.position.x < m_PlayerPost.position.x) {
					m_FireDirect = C_FIRE_BACK;
					transform.Rotate(0,180,0);
				} else if (m_FireDirect == C_FIRE_BACK && m_FirePost.position.x > m_PlayerPost.position.x) {
					m_FireDirect = C_FIRE_AHEAD;
					transform.Rotate(0,180,0);
				}
				GameObject objNeedle = Instantiate(m_SwordTmpl, m_FirePost.position, Quaternion.identity);
				// Swords go under TrashView rather than the boss, so they are not moved or turned
				// with it.
				objNeedle.transform.parent = m_TrashView;
				m_AttackDist = m_AttackFreq;
				// After the last sword the boss walks a new random leg.
				if (m_SwordCounter <= 0) {
					m_EnemyState = C_ENEMY_MOVE;
					m_MoveDist = Random.Range(C_MOVE_LOWER,C_MOVE_UPPER) * m_MoveRange;
					m_Foot.GetComponent<FrameAnimation>().m_Enable = true;
				}
			}
		}
	}
}
