/*
 * Scrolls the main camera rightward after the player: Update eases the camera's x toward a stored
 * target without overshooting, and the player only ever pushes that target further right.
 * FixedUpdate turns a boss attack into the fire state and pulls the target toward the boss spawn,
 * which stops player tracking.
 */
using UnityEngine;
namespace Snow {
public class CameraController : MonoBehaviour {
	public Transform m_BossSwitch;
	public Transform m_PlayerPost;
    private GameController m_GameController;
	public float m_CamSpeed;
    
    private Vector3 m_CameraPost;

	// Use this for initialization
	void Start () {
        m_GameController = GameObject.Find("GameView").GetComponent<GameController>();
        m_CameraPost = Camera.main.transform.position;	
	}
	
    void FixedUpdate(){
        if ( m_GameController.m_BossState == GameController.C_BOSS_ATTACK ){
            m_GameController.m_BossState = GameController.C_BOSS_FIRE;
            // Moves the target halfway to the boss spawn, e.g. target 10 and spawn 20 give 15.
            m_CameraPost.x += ( m_GameController.m_BossSpawn.x - m_CameraPost.x ) / 2.0f;
        }
    }
    
	// Update is called once per frame
	void Update () {

        if ( m_GameController.gameState == GameController.GAME_CONGA )
            return;

        Vector3 l_CameraPost = Camera.main.transform.position;
        
        if ( l_CameraPost.x < m_CameraPost.x ){
            float l_offset = m_CamSpeed * Time.deltaTime;
            // Clamps the last step so the camera lands exactly on the target instead of passing
            // it.
            if ( l_CameraPost.x + l_offset > m_CameraPost.x )
                l_CameraPost.x = m_CameraPost.x;
            else 
                l_CameraPost.x += l_offset;
            Camera.main.transform.position = l_CameraPost;
        }
        
        if ( m_GameController.m_BossState == GameController.C_BOSS_FIRE )
            return;
        
        Vector3 l_PlayerPost = m_PlayerPost.position;

        // Drags the boss switch along so it never falls behind the player.
        if ( l_PlayerPost.x > m_BossSwitch.position.x){
            Vector3 l_Pos = m_BossSwitch.position;
            l_Pos.x = l_PlayerPost.x;
            m_BossSwitch.position = l_Pos;
        }

        if ( l_PlayerPost.x > m_CameraPost.x){
            m_CameraPost.x = l_PlayerPost.x;
        }

	}
}
}
