/*
 * When anything enters its trigger, flags the stage as cleared on GameController, records this
 * object's position there and destroys the object that entered.
 */
using UnityEngine;

public class StageSwitchController : MonoBehaviour {

	public GameController m_GameController;


	void OnTriggerEnter2D(Collider2D other)	{
		Debug.Log ("Stage clear");
		m_GameController.m_StageState = true;
		m_GameController.m_StageTrash = transform.position;
		Destroy (other.gameObject);
	}
}
