using UnityEngine;

public class StageCleanController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D other)	{
		Destroy (other.gameObject);
	}
}
