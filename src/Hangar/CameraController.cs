/*
 * Scrolls a vertical hangar scene upward while the game is in its start state. The lift climbs at
 * a fixed speed through its rigidbody, and the camera eases up to keep its starting height offset
 * above the lift. Background tiles that fall below a bottom marker are moved above the highest
 * tile, which keeps the backdrop endless. While GameController's boss state is the fire state, the
 * lift and the camera target stop moving, and FixedUpdate turns the attack state into that fire
 * state.
 */
using UnityEngine;

namespace Hangar{
	public class CameraController : MonoBehaviour {

		public GameController m_GameController;	
		public Transform[] m_HangarBack;

		float m_BackDist;
		public float m_LiftSpeed;
		public Transform m_Lane1;
		public Transform m_BottomRight;
		public Transform m_Lift;

		public float m_CameraSpeed;

		Vector3 m_CameraPost = new Vector3();

		float m_CameraOffset;



		// Use this for initialization
		void Start () {
			// The gap between the first two tiles is the step used to stack a recycled tile, so at
			// least two evenly spaced tiles are needed.
			m_BackDist = Mathf.Abs (m_HangarBack [1].position.y - m_HangarBack [0].position.y);
			m_CameraPost = Camera.main.transform.position;

			// For example, a camera at y 2 and a lift at y -3 give an offset of 5, which is added
			// back to every new lift height.
			m_CameraOffset = m_CameraPost.y - m_Lift.position.y;
		}

		// Update is called once per frame
		void  FixedUpdate () {
			if (m_GameController.m_BossState == GameController.C_BOSS_ATTACK) {
				m_GameController.m_BossState = GameController.C_BOSS_FIRE;
			}
		}
		void Update () {
			if (m_GameController.gameState != GameController.GAME_START) {
				return;
			}
			Vector3 currCamPost = Camera.main.transform.position;
			// The camera only moves up and is clamped to the target. With a target of 10, a
			// position of 9.9 and a move of 0.3, it lands on 10.
			if (currCamPost.y < m_CameraPost.y) {
				float move = Time.deltaTime * m_CameraSpeed;
				if (currCamPost.y + move > m_CameraPost.y) {
					currCamPost.y = m_CameraPost.y;
				} else {
					currCamPost.y += move;
				}
				Camera.main.transform.position = currCamPost;
			}

			Transform lastBack = m_HangarBack [0];
			Transform firstBack = m_HangarBack [0];
			for (int i = 1; i < m_HangarBack.Length; ++i) {
				if (lastBack.position.y > m_HangarBack [i].position.y) {
					lastBack = m_HangarBack [i];
				}
				if (firstBack.position.y < m_HangarBack [i].position.y) {
					firstBack = m_HangarBack [i];
				}
			}
			if (lastBack.position.y < m_BottomRight.position.y) {
				Vector3 post = firstBack.position;
				post.y += m_BackDist;
				lastBack.transform.position = post;
			}

			// The fire state freezes the lift and the camera target, but the camera still finishes
			// catching up and the tiles still recycle.
			if (m_GameController.m_BossState == GameController.C_BOSS_FIRE) {
				return;
			}
			float liftMove = Time.deltaTime * m_LiftSpeed;
			Vector3 liftPost = m_Lift.position;
			liftPost.y += liftMove;
			m_Lift.GetComponent<Rigidbody2D>().MovePosition(liftPost);


			m_CameraPost.y = liftPost.y;
			m_CameraPost.y += m_CameraOffset;
		}
	}
}
