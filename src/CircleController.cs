/*
 * Spins a turbine transform at a steady rate in a random direction from a random start angle. Each
 * physics step it also drags each floor body onto the circle transform at the same index.
 */
using UnityEngine;

public class CircleController : MonoBehaviour {

	public Transform[] m_TwinFloor;
	public Transform[] m_TwinCircle;
	public float m_Speed;
	int m_Direct;
	float m_Angle;
	public Transform m_TurbinCircle;

	void Start() {
		m_Direct = Random.Range(0, 2) == 0 ? -1 : 1;
		m_Angle = Random.Range(-360, 360);
	}
	
	void FixedUpdate() {
		// In FixedUpdate deltaTime is the fixed step, so with speed 1 and a 0.02 step the angle
		// moves 1.2 degrees per step.
		m_Angle -= m_Direct * m_Speed * 60f * Time.deltaTime;
		while (m_Angle > 360f) {
			m_Angle -= 360f;
		}
		while (m_Angle < -360f) {
			m_Angle += 360f;
		}
		m_TurbinCircle.rotation = Quaternion.Euler(0f, 0f, m_Angle);
		for (int z=0;z<m_TwinFloor.Length;z++) {
			// The two arrays are paired by index, so m_TwinCircle needs at least as many entries
			// as m_TwinFloor.
			m_TwinFloor[z].GetComponent<Rigidbody2D>().MovePosition(m_TwinCircle[z].position);
		}
	}
}
