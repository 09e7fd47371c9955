/*
 * Spins the object about Z each physics step, starting from a random angle, while m_Enable is set.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour {

	float m_Angle;

	public float m_Speed;

	public int m_Direct = 1;

	public bool m_Enable = true;

	// Use this for initialization
	void Start () {
		m_Angle = UnityEngine.Random.Range (-360, 360);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (!m_Enable) {
			return;
		}
		// At 60 fps, m_Speed is in degrees per step: speed 2 with deltaTime 1/60 gives 2 degrees.
		// An m_Direct of -1 reverses the spin.
		m_Angle -= m_Direct * m_Speed * 60 * Time.deltaTime;
		while (m_Angle > 360) {
			m_Angle -= 360;
		}
		while (m_Angle < - 360) {
			m_Angle += 360;
		}
		transform.rotation = Quaternion.Euler (0, 0, m_Angle);
	}
}
