using UnityEngine;

public class FloorController : MonoBehaviour {

	public Transform m_PlayerPost;
	// Use this for initialization
	void Start () {
		m_PlayerPost = GameObject.Find("PlayerView").transform.Find("Body");
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		pos.x = m_PlayerPost.position.x;
		transform.position = pos;
	}
}
