/*
 * Scrolls the main camera rightward toward a target x that follows the player's furthest x, moving
 * ground pieces from the left end to the right end as it goes. GameController's gameState gates
 * movement, and its boss state triggers a one-time target shift in FixedUpdate, then freezes
 * target and boss-switch tracking while the boss fires. Start captures the spacing and target that
 * Update depends on.
 */
using UnityEngine;

namespace Ship {
    public class CameraController : MonoBehaviour{
    	public Transform m_PlayerBody;
    	public GameController m_GameController;
    	public Transform m_LeftWall;
    	public GameObject[] m_CityGround;
    	public Transform m_BossSwitch;
    	float m_GroundDist;
    	public float m_CamSpeed;
    	Vector3 m_CameraPost;
    	// Use this for initialization
    	void Start () {
    		// The gap between the first two ground pieces is used as the spacing for every piece.
    		m_GroundDist = Mathf.Abs(m_CityGround[1].transform.position.x - m_CityGround[0].transform.position.x);
    		m_CameraPost = Camera.main.transform.position;
    	}
    	
    	void FixedUpdate(){
    		if(m_GameController.m_BossState == GameController.C_BOSS_ATTACK){
    			m_GameController.m_BossState = GameController.C_BOSS_FIRE;
    			// Setting C_BOSS_FIRE first makes this run once; the target moves halfway toward
    			// the boss spawn, e.g. target 10 and spawn 30 give 20.
    			m_CameraPost.x += ((m_GameController.m_BossSpawn.x - m_CameraPost.x)/2);
    		}
    	}
    
    	// Update is called once per frame
    	void Update () {
    		if(m_GameController.gameState!= GameController.GAME_START)return;
    		
    		Vector3 camSide = Camera.main.transform.position;
    		// The camera only moves right, clamped at the target, and ground recycling happens
    		// only on frames when it moves.
    		if(camSide.x < m_CameraPost.x){
    			float traceDist = m_CamSpeed * Time.deltaTime;
    			if(camSide.x + traceDist > m_CameraPost.x){
    				camSide.x = m_CameraPost.x;
    			}else{
    				camSide.x += traceDist;
    			}
    			Camera.main.transform.position = camSide;
    			
    			GameObject sideDissapear = m_CityGround[0];
    			GameObject sideCome = m_CityGround[0];
    			for(int a = 1;a < m_CityGround.Length;a++){
    				if(sideDissapear.transform.position.x > m_CityGround[a].transform.position.x)sideDissapear = m_CityGround[a];
    				if(sideCome.transform.position.x < m_CityGround[a].transform.position.x)sideCome = m_CityGround[a];
    			}
    			// The leftmost piece, once more than one spacing left of the left wall, jumps one
    			// spacing past the rightmost.
    			if(sideDissapear.transform.position.x < m_LeftWall.position.x - m_GroundDist){
    				Vector3 alive = sideDissapear.transform.position;
    				alive.x = sideCome.transform.position.x + m_GroundDist;
    				sideDissapear.transform.position = alive;
    			}
    		}
    
    		if(m_GameController.m_BossState == GameController.C_BOSS_FIRE)return;
    		
    		// The boss switch only moves right, following the player.
    		if(m_PlayerBody.position.x > m_BossSwitch.position.x){
    			Vector3 sw = m_BossSwitch.position;
    			sw.x = m_PlayerBody.position.x;
    			m_BossSwitch.position = sw;
    		}	
    		
    
    		Vector3 postPlayer = m_PlayerBody.position;
    		// The target only increases, so moving left never pulls the camera back.
    		if(postPlayer.x > m_CameraPost.x){
    			m_CameraPost.x = postPlayer.x;
    		}
    	}
    }

}
