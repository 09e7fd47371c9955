using UnityEngine;

public class AutoLiftController : MonoBehaviour {
	// Platform on start will get a boxCollider, but he will be overlapped by the platform, so he won't hit someone before it completely lefts.
	// This script will disable boxCollider when it's trough through platform collider.
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D other){
		other.GetComponent<BoxCollider2D> ().enabled = false;
	}
	
}
