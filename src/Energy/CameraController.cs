/*
 * Moves the main camera vertically toward a target height as the player climbs or falls, one lane
 * spacing at a time, and recycles the city background pieces so they keep covering the view.
 * Update runs only while GameController reports GAME_START. FixedUpdate watches GameController's
 * boss state and, on the attack signal, moves it to the fire state and raises the target so the
 * boss spawn lines up. Once the boss is in the fire state, lane stepping and the boss-switch
 * follow stop, holding the camera on the boss area.
 */
using UnityEngine;

namespace Energy
{
	public class CameraController : MonoBehaviour {
		public Transform m_BossSwitch;
		public Transform[] m_CityBack;
		/// <summary>
		/// Spacing between background pieces, taken from the first two entries, so those two must
		/// be exactly one step apart.
		/// </summary>
		float m_BackDist;
		public float m_CameraSpeed;
		public Transform m_PlayerPost;
		public Transform m_Lane3;
		public Transform m_Lane2;
		public Transform m_Lane1;
		float m_LaneOffset;
		/// <summary>
		/// Target camera position; Update eases the real camera toward it.
		/// </summary>
		Vector3 m_CameraPost;
		public GameController m_GameController;
		// Use this for initialization
		void Start () {
			m_BackDist = Mathf.Abs(m_CityBack[0].position.y - m_CityBack[1].position.y);
			m_CameraPost = Camera.main.transform.position;
			m_LaneOffset = m_Lane3.position.y - m_Lane2.position.y;
		}
		void FixedUpdate() {
			if (m_GameController.m_BossState == GameController.C_BOSS_ATTACK) {
				m_GameController.m_BossState = GameController.C_BOSS_FIRE;
				// Adds the camera's remaining travel to Lane2's height. Example: spawn 10, Lane2
				// at 4, target 6 and camera 5 give a lift of 10 - (4 + 1) = 5, so the target
				// becomes 11.
				float aLift = m_GameController.m_BossSpawn.y - (m_Lane2.position.y + (m_CameraPost.y - Camera.main.transform.position.y));
				m_CameraPost.y += aLift;
			}
		}
		// Update is called once per frame
		void Update () {
			if (m_GameController.gameState != GameController.GAME_START) {
				return;
			}
			Vector3 pos = Camera.main.transform.position;
			float aCameraMove = Time.deltaTime * m_CameraSpeed;
			if (pos.y < m_CameraPost.y) {
				// Clamps so the camera stops exactly on the target instead of overshooting.
				// Example: at 4.9 with target 5 and a 0.2 step, it lands on 5.
				if(pos.y + aCameraMove > m_CameraPost.y) {
					pos.y = m_CameraPost.y;
				} else {
					pos.y += aCameraMove;
				}
				Camera.main.transform.position = pos;
			}	  else if (pos.y > m_CameraPost.y) {
				if(pos.y - aCameraMove < m_CameraPost.y) {
					pos.y = m_CameraPost.y;
				} else {
					pos.y -= aCameraMove;
				}
				Camera.main.transform.position = pos;
			}
			Transform traBottom = m_CityBack[0];
			Transform traHorizon = m_CityBack[0];
			for (int z=1;z<m_CityBack.Length;z++) {
				if (traBottom.position.y > m_CityBack[z].position.y) {
					traBottom = m_CityBack[z];
				}
				if (traHorizon.position.y < m_CityBack[z].position.y) {
					traHorizon = m_CityBack[z];
				}
			}
			Vector3 vBottom = traBottom.position;
			Vector3 vHorizon = traHorizon.position;
			// Recycle thresholds lie half the strip's span from the camera; n/2 is integer
			// division, so 4 pieces 10 apart give 25 units. A piece below that jumps one step
			// above the highest piece.
			if (vBottom.y < pos.y - m_BackDist*(m_CityBack.Length/2 + 0.5f) ) {
				vBottom.y = traHorizon.position.y + m_BackDist;
				traBottom.position = vBottom;
			} else if (vHorizon.y > pos.y + m_BackDist*(m_CityBack.Length/2 + 0.5f) ) {
				// Mirror case: the highest piece drops one step below the lowest; the assignment
				// after this block applies it.
				vHorizon.y = traBottom.position.y - m_BackDist;
			}
			traHorizon.position = vHorizon;
			if (m_GameController.m_BossState == GameController.C_BOSS_FIRE) {
				return;
			}
			// The boss switch only ever follows the player upward, never back down.
			if (m_PlayerPost.position.y > m_BossSwitch.position.y) {
				Vector3 vBossSwitch = m_BossSwitch.position;
				vBossSwitch.y = m_PlayerPost.position.y;
				m_BossSwitch.position = vBossSwitch;
			}
			// Remaining travel is added so a step already in progress is not triggered again;
			// crossing half a lane above Lane2 or below Lane1 shifts the target one lane.
			if (m_PlayerPost.position.y > m_Lane2.position.y + m_LaneOffset * 0.5f + (m_CameraPost.y - pos.y) ) {
				m_CameraPost.y += m_LaneOffset;
			} else if (m_PlayerPost.position.y < m_Lane1.position.y - m_LaneOffset * 0.5f + (m_CameraPost.y - pos.y) ) {
				m_CameraPost.y -= m_LaneOffset;
			}
		}
	}
}
