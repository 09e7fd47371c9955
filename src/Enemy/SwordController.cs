/*
 * Hurts the player on contact for one interval, then hides its sprite and removes itself after a
 * second interval. Both phases count down the same timer at m_FireSpeed per second, and touching
 * the player while hidden does nothing.
 */
using UnityEngine;

using Enemy;

namespace Enemy {
public class SwordController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		m_LifeController = GameObject.Find("GameView").GetComponent<LifeController>();
		m_FireCounter = m_FireInterval;
		m_SwordState = C_SWORD_LIVE;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_SwordState == C_SWORD_EXPIRE) {
			m_FireCounter -= m_FireSpeed * Time.deltaTime;
			if(m_FireCounter < 0) {
				Destroy(gameObject);
			}
			return;
		}
		
		m_FireCounter -= m_FireSpeed * Time.deltaTime;
		if(m_FireCounter < 0) {
			GetComponent<SpriteRenderer>().enabled = false;
			m_SwordState = C_SWORD_EXPIRE;
			m_FireCounter = m_FireInterval;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		
		if(other.tag == "Player" && m_SwordState == C_SWORD_LIVE) {
			// Each new trigger entry while live counts as one hit.
			m_LifeController.OnCatchBullet();
		}
	}
	
	private LifeController m_LifeController;
	public float m_FireSpeed;
	public float m_FireInterval;
	private float m_FireCounter;
	private int m_SwordState;
	private const int C_SWORD_LIVE = 1;
	private const int C_SWORD_EXPIRE = 2;
}

}
