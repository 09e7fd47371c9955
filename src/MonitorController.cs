using UnityEngine;
using UnityEngine.SceneManagement;

public class MonitorController : MonoBehaviour {
	public Transform m_Left;
	public Transform m_Right;
	public Transform m_Eyes;
	public float m_Speed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 l_EyeLoc = m_Eyes.position;
		l_EyeLoc.x += m_Speed * 60f * Time.deltaTime;
        if (l_EyeLoc.x > m_Right.position.x)
            l_EyeLoc.x = m_Left.position.x;
		m_Eyes.position = l_EyeLoc;
	}
}
