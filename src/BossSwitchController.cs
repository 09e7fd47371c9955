/*
 * Reacts when a collider enters this trigger: it tells the GameView's GameController where the
 * boss should appear, using the Spawn child under that collider's parent, then destroys the
 * entering object.
 */
using UnityEngine;

public class BossSwitchController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		Debug.Log("Boss attack");
		GameObject.Find("GameView").GetComponent<GameController>().OnBossAttack(other.transform.parent.Find("Spawn").position);
		Destroy(other.gameObject);
	}
}
