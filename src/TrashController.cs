/*
 * Destroys any child that moves outside the area framed by the main camera's RightWall and
 * LeftWall children, with a small margin around them.
 */
using UnityEngine;

public class TrashController : MonoBehaviour {

	Transform m_RightWall;

	Transform m_LeftWall;

	float m_Margin;


	// Use this for initialization
	void Start () {
		m_RightWall = Camera.main.transform.Find ("RightWall");
		m_LeftWall = Camera.main.transform.Find ("LeftWall");
		// The margin is 2% of the width between the walls: walls at x -5 and 5 give a margin of
		// 0.2.
		m_Margin = (m_RightWall.position.x - m_LeftWall.position.x) * 0.02f;
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.childCount > 0) {
			// Iterates from the last child down to the first.
			for (int i = transform.childCount - 1; i >= 0; --i) {
				// The top bound comes from LeftWall's y and the bottom bound from RightWall's y,
				// so the walls' pivots also set the vertical limits.
				if (transform.GetChild (i).position.x < m_LeftWall.position.x-m_Margin
				    || transform.GetChild (i).position.x > m_RightWall.position.x+m_Margin
				    || transform.GetChild (i).position.y > m_LeftWall.position.y+m_Margin
				    || transform.GetChild (i).position.y < m_RightWall.position.y-m_Margin) {
					Destroy (transform.GetChild (i).gameObject);
				}
			}
		}
	}

}
