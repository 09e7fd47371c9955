/*
 * Spawns m_SpawnSize copies of the spider prefab once at its own position, keeping the prefab's
 * depth and parenting each copy to itself.
 */
using UnityEngine;

using Enemy;

namespace Enemy {
public class WebController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		Vector3 t_SpawnPost = transform.position;
		t_SpawnPost.z = m_Spider2.transform.position.z;
		
		for(int i = 0; i < m_SpawnSize; ++i) {
			GameObject t_Spider = Instantiate(m_Spider2, t_SpawnPost, Quaternion.identity, transform) as GameObject;
		}
		
	}
	
	public Transform m_TopLeft;
	public Transform m_BottomRight;
	public GameObject m_Spider2;
	public int m_SpawnSize;
}

}
