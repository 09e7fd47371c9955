/*
 * Scrolls the main camera vertically in lane-sized steps while the game is started, easing its y
 * toward a target either way without overshooting. Update also recycles the background pieces and
 * moves the target one lane spacing when the player strays past the outer lanes. FixedUpdate turns
 * a boss attack into the fire state and retargets toward the boss spawn, after which player
 * tracking stops.
 */
using UnityEngine;
namespace Turbin {
public class CameraController : MonoBehaviour {

	
	public Transform m_BossSwitch;
	public Transform[] m_CityBack;
	private float m_BackDist;
	public float m_CameraSpeed;
	public Transform m_PlayerPost;
	
	public Transform m_Lane3;
	public Transform m_Lane2;
	public Transform m_Lane1;

	private float m_LaneOffset;

    private Vector3 m_CameraPost;

	public GameController m_GameController;
	
	// Use this for initialization
	void Start () {
		// The gap between the first two background pieces serves as the spacing for all of them,
		// so at least two are needed.
		m_BackDist = Mathf.Abs(m_CityBack[1].transform.position.y - m_CityBack[0].transform.position.y);
        m_CameraPost = Camera.main.transform.position;
        m_LaneOffset = m_Lane2.position.y - m_Lane1.position.y;
	}
	
    void FixedUpdate () {
        if ( m_GameController.m_BossState == GameController.C_BOSS_ATTACK ){
            m_GameController.m_BossState = GameController.C_BOSS_FIRE;
            // Lane 2's y plus the camera's remaining travel is subtracted from the boss spawn y,
            // e.g. boss 30, lane 2 at 10, target 12 and camera 10 raise the target by 18 to 30.
            float l_offset =  m_GameController.m_BossSpawn.y - 
                              (m_Lane2.position.y + (m_CameraPost.y - Camera.main.transform.position.y));
            m_CameraPost.y += l_offset;
        }
    }
    
	// Update is called once per frame
	void Update () {

        if ( m_GameController.gameState != GameController.GAME_START )
            return;

        Vector3 l_CameraPost = Camera.main.transform.position;
        float l_MoveValue = Time.deltaTime * m_CameraSpeed;
        
        if ( l_CameraPost.y < m_CameraPost.y ){
            if ( l_CameraPost.y + l_MoveValue > m_CameraPost.y )
                l_CameraPost.y = m_CameraPost.y;
            else 
                l_CameraPost.y += l_MoveValue;
            Camera.main.transform.position = l_CameraPost;
        } else if ( l_CameraPost.y > m_CameraPost.y ){
            if ( l_CameraPost.y - l_MoveValue < m_CameraPost.y )
                l_CameraPost.y = m_CameraPost.y;
            else 
                l_CameraPost.y -= l_MoveValue;
            Camera.main.transform.position = l_CameraPost;
        }
        
		Transform m_Top = m_CityBack[0];
		Transform m_Bottom = m_CityBack[0];
		
		// m_Top ends as the lowest piece and m_Bottom as the highest; a piece more than 1.5
		// spacings below the camera jumps one spacing above the highest, and one that far above
		// drops below the lowest.
		for ( int i = 1; i < m_CityBack.Length; i++ ){
			if ( m_Top.position.y > m_CityBack[i].position.y ) m_Top = m_CityBack[i];
			
			if ( m_Bottom.position.y < m_CityBack[i].position.y ) m_Bottom = m_CityBack[i];
		}
		
		Vector3 l_TopPos = m_Top.position;
		Vector3 l_BottomPos = m_Bottom.position;
		
		if ( l_TopPos.y < l_CameraPost.y - m_BackDist*1.5f){
			l_TopPos.y = m_Bottom.position.y + m_BackDist;
			m_Top.position = l_TopPos;
		} else if ( l_BottomPos.y > l_CameraPost.y + m_BackDist*1.5f){
			l_BottomPos.y = m_Top.position.y - m_BackDist;
		} 
		m_Bottom.position = l_BottomPos;
		
        if ( m_GameController.m_BossState == GameController.C_BOSS_FIRE )
            return;
		
		if ( m_PlayerPost.position.y > m_BossSwitch.position.y){
			Vector3 l_Pos = m_BossSwitch.position;
			l_Pos.y = m_PlayerPost.position.y;
			m_BossSwitch.position = l_Pos;
		}
		
		// Thresholds sit half a spacing beyond lanes 2 and 1, shifted by the remaining travel,
		// e.g. lanes at 0 and 4 with the camera settled step up past 6 and down below -2.
		if ( m_PlayerPost.position.y > m_Lane2.position.y + m_LaneOffset*0.5f + (m_CameraPost.y - l_CameraPost.y)){
			m_CameraPost.y += m_LaneOffset;
		} else if ( m_PlayerPost.position.y < m_Lane1.position.y - m_LaneOffset*0.5f + (m_CameraPost.y - l_CameraPost.y)){
			m_CameraPost.y -= m_LaneOffset;
		}
	}
}
}
