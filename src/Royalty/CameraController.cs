/*
 * Moves the main camera vertically toward a target height, recycles the city background pieces
 * around it, and shifts that target by one lane spacing when the player crosses half a lane past
 * the outer lanes. It shares state with GameController: gameState gates all movement, and the boss
 * state triggers a one-time target jump in FixedUpdate, then freezes lane and boss-switch tracking
 * while the boss fires. Start captures the target, background spacing and lane spacing, and Update
 * depends on them.
 */
using UnityEngine;

namespace Royalty {
    public class CameraController : MonoBehaviour{
    	public Transform[] m_CityBack;
    	public Transform m_BossSwitch;
    	float m_BackDist;
    	public float m_CameraSpeed;
    	public Transform m_PlayerPost;
    	public Transform m_Lane3,m_Lane2,m_Lane1;
    	float m_LaneOffset;
    	Vector3 m_CameraPost;
    	public GameController m_GameController;
    	// Use this for initialization
    	void Start () {
    		// The gap between the first two background pieces is used as the spacing for every
    		// piece when recycling.
    		m_BackDist = Mathf.Abs(m_CityBack[1].transform.position.y - m_CityBack[0].transform.position.y);
    		m_CameraPost = Camera.main.transform.position;
    		m_LaneOffset = m_Lane3.position.y - m_Lane2.position.y;
    	}
    	
    	void FixedUpdate(){
    		if(m_GameController.m_BossState == GameController.C_BOSS_ATTACK){
    			m_GameController.m_BossState = GameController.C_BOSS_FIRE;
    			// Lane 2's height plus the camera's remaining travel to its target; the target
    			// then rises by what still separates that from the boss spawn. Example: spawn 20,
    			// lane 2 at 5, target 12, camera at 10 gives dist 20 - 7 = 13 and a new target of
    			// 25. Setting C_BOSS_FIRE first makes this run only once per attack.
    			float dist = m_GameController.m_BossSpawn.y - (m_Lane2.position.y + (m_CameraPost.y - Camera.main.transform.position.y));
    			m_CameraPost.y += dist;
    		}
    	}
    
    	// Update is called once per frame
    	void Update () {
    		if(m_GameController.gameState!= GameController.GAME_START)return;
    
    		Vector3 cur_pos = Camera.main.transform.position;
    		// Steps toward the target at m_CameraSpeed units per second, clamped so the camera
    		// stops exactly on the target instead of overshooting.
    		float dist = Time.deltaTime * m_CameraSpeed;
    		if(cur_pos.y < m_CameraPost.y){
    			if(cur_pos.y + dist > m_CameraPost.y){
    				cur_pos.y = m_CameraPost.y;
    			}else{
    				cur_pos.y += dist;
    			}
    			Camera.main.transform.position = cur_pos;
    		}else if(cur_pos.y > m_CameraPost.y){
    			if(cur_pos.y - dist < m_CameraPost.y){
    				cur_pos.y = m_CameraPost.y;
    			}else{
    				cur_pos.y -= dist;
    			}
    			Camera.main.transform.position = cur_pos;
    		}
    		Transform ShiftBottom = m_CityBack[0];
    		Transform ShiftTop = m_CityBack[0];
    		for(int a = 1;a < m_CityBack.Length;a++){
    			if(ShiftBottom.position.y > m_CityBack[a].position.y)ShiftBottom = m_CityBack[a];
    			if(ShiftTop.position.y < m_CityBack[a].position.y)ShiftTop = m_CityBack[a];
    		}
    		Vector3 sb = ShiftBottom.position;
    		Vector3 st = ShiftTop.position;
    		// A piece more than 1.5 spacings below the camera jumps one spacing above the current
    		// top; otherwise a piece more than 1.5 spacings above jumps one spacing below the
    		// bottom. Example: spacing 10, camera at 40, lowest piece at 24 is below 25 and moves
    		// to top + 10.
    		if(sb.y < cur_pos.y - m_BackDist * 1.5f){
    			sb.y = ShiftTop.position.y + m_BackDist;
    			ShiftBottom.position = sb;
    		}else if(st.y > cur_pos.y + m_BackDist * 1.5f){
    			st.y = ShiftBottom.position.y - m_BackDist;
    		}
    		ShiftTop.position = st;
    		
    		// While the boss fires, the switch and lane tracking stay frozen, so the target set in
    		// FixedUpdate is kept.
    		if(m_GameController.m_BossState == GameController.C_BOSS_FIRE)return;
    		
    		// The boss switch only ever moves up to the player's height, never back down.
    		if(m_PlayerPost.position.y > m_BossSwitch.position.y){
    			Vector3 sw = m_BossSwitch.position;
    			sw.y = m_PlayerPost.position.y;
    			m_BossSwitch.position = sw;
    		}
    		// Thresholds sit half a lane above lane 2 and below lane 1, shifted by the camera's
    		// remaining travel to its target. Example: lane 2 at 5, offset 2, camera on target: a
    		// player above 6 raises the target by 2.
    		if(m_PlayerPost.position.y > m_Lane2.position.y + m_LaneOffset * 0.5f + (m_CameraPost.y - cur_pos.y)){
    			m_CameraPost.y += m_LaneOffset;
    		}else if(m_PlayerPost.position.y < m_Lane1.position.y - m_LaneOffset * 0.5f + (m_CameraPost.y - cur_pos.y)){
    			m_CameraPost.y -= m_LaneOffset;
    		}
    	}
    }

}
