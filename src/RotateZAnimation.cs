/*
 * Spins the object about its X axis from a random start angle. Each physics step it also pins
 * m_Hand to m_Arm's position. It does nothing while disabled or while no hand is set.
 */
using UnityEngine;

public class RotateZAnimation : MonoBehaviour {


	public Transform m_Hand;

	public Transform m_Arm;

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
		if (!m_Enable || m_Hand == null) {
			return;
		}
		// A speed of 3 at deltaTime 1/60 turns 3 degrees per step. The loops below keep the angle
		// within -360 to 360.
		m_Angle -= m_Direct * m_Speed * 60 * Time.deltaTime;
		while (m_Angle > 360) {
			m_Angle -= 360;
		}
		while (m_Angle < - 360) {
			m_Angle += 360;
		}
		transform.rotation = Quaternion.Euler (m_Angle, 0, 0);

		// m_Arm must be assigned whenever m_Hand is.
		m_Hand.position = m_Arm.position;
	}
}
