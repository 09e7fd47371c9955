/*
 * Scrolls the main camera rightward after the player, only while the game is in GAME_START. The
 * target x only grows, and the camera eases toward it at m_CamSpeed units per second without
 * overshooting. When a boss attack is reported, FixedUpdate switches to the fire state and pulls
 * the target halfway to the boss spawn; after that, the player no longer moves the target.
 */
using UnityEngine;

namespace Island
{
	public class CameraController : MonoBehaviour {
		
		public Transform m_PlayerPost;
		private GameController m_GameController;
		public float m_CamSpeed;
		
		private Vector3 m_CameraPost;
		
		public Transform m_BossSwitch;
		
		// Use this for initialization
		void Start () {
			m_GameController = GameObject.Find("GameView").GetComponent<GameController>();
			m_CameraPost = Camera.main.transform.position;
		}
		
		void FixedUpdate() {
			if(m_GameController.m_BossState == GameController.C_BOSS_ATTACK) {
				m_GameController.m_BossState = GameController.C_BOSS_FIRE;
				m_CameraPost.x += (m_GameController.m_BossSpawn.x - m_CameraPost.x)/2.0f;
			}
		}
		
		// Update is called once per frame
		void Update () {
			if(m_GameController.gameState!= GameController.GAME_START) return;
			
			Vector3 currentPos = Camera.main.transform.position;
			if(currentPos.x < m_CameraPost.x) {
				
				float gap = m_CamSpeed*Time.deltaTime;
				
				// Clamp so a long frame lands exactly on the target instead of passing it.
				if(currentPos.x + gap > m_CameraPost.x) {
					currentPos.x = m_CameraPost.x;
				} else {
					currentPos.x += gap;
				}
				
				Camera.main.transform.position = currentPos;
			}
			
			if(m_GameController.m_BossState == GameController.C_BOSS_FIRE) return;
			
			// Drag the boss switch marker along so it is never behind the player.
			if(m_PlayerPost.position.x > m_BossSwitch.position.x) {
				Vector3 boss = m_BossSwitch.position;
				boss.x = m_PlayerPost.position.x;
				m_BossSwitch.position = boss;
			}
			
			Vector3 playerPos = m_PlayerPost.position;
			if(playerPos.x > m_CameraPost.x) {
				m_CameraPost.x = playerPos.x;
			}
		}
	}
}
