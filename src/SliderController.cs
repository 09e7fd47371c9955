/*
 * Moves m_Slider back and forth along X between the left and right markers by driving its
 * rigidbody each physics step.
 */
using UnityEngine;

public class SliderController : MonoBehaviour {

	public float m_Speed;

	public Transform m_Right;

	public Transform m_Left;

	public Transform m_Slider;

	public int m_Direct = 1;


	void FixedUpdate () {
		float shift = m_Speed*Time.deltaTime;
		// Direction flips when this step would cross the marker ahead. The flip takes effect in
		// the same step, so the slider moves back instead of past it.
		if (shift + m_Slider.position.x > m_Right.position.x && m_Direct == 1) {
			m_Direct = -1;
		} else if (m_Slider.position.x - shift < m_Left.position.x && m_Direct == -1) {
			m_Direct = 1;
		}
		Vector3 post = m_Slider.position;
		post.x += m_Direct*shift;

		m_Slider.GetComponent<Rigidbody2D>().MovePosition(post);
	}
}
