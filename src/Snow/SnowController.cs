/*
 * Generates the snow level as the camera scrolls. Each frame it destroys tiles that are past
 * m_LandTrash. For every lane marker behind m_LandSpawn, it either opens a gap or lays a new tile
 * ahead of the marker and then moves the marker to that tile's right end. Each new tile gets
 * enemies and trees, and gems and bosses are added at counted intervals. Tile-bound objects hang
 * under m_LandStage and are trashed with their tile, while flying and boss spawns hang under this
 * object. On entering the conga state, Bazoka-tagged enemies are killed once.
 */
using UnityEngine;
namespace Snow{
public class SnowController : MonoBehaviour {
    
    public GameController m_GameController = null;

    public int[] m_TileSpawn;

    public GameObject[] m_SnowTmpl;
	public GameObject[] m_IceTmpl;
	public GameObject[] m_TreeTmpl;
	public GameObject m_BossTmpl;
    public int m_BossInterval;
	
    private int m_BossCounter;
	
	private const int C_ENEMY_TYPE_HOLE  = 1;
	private const int C_ENEMY_TYPE_LIGHT = 0;
	
	public GameObject[] m_EnemyTmpl;
	public GameObject[] m_Enemy2Tmpl;
	
	private const int C_ENEMY_TYPE_NAVY = 2;
	private const int C_ENEMY_TYPE_BLADE = 3;
	
	private const int C_ENEMY_TYPE_RIFL = 0;
	private const int C_ENEMY_TYPE_FLY  = 1;
	
	public GameObject m_LandStage;
	public GameObject m_WeaponTmpl;
	
    public Transform m_BossSpawn;
    public Transform m_LandSpawn;
    public Transform m_LandTrash;
    public Transform m_RightWall;
    public Transform[] m_LaneStage;
    
	private int m_GemCounter;
	public int m_GemInterval = 5;

	private const float C_ENEMY_POST_LEFT  = 0.25f;
	private const float C_ENEMY_POST_RIGHT = 0.75f;
	private const float C_ENEMY_MOVE_RANGE = 0.5f;
	
	private const int C_LANE_SIZE = 3;
	
	private float m_JumpSpace;
	
    void Start(){
		// Gap width is the horizontal distance between lane markers 1 and 2, so at least three
		// lane markers are needed.
		m_JumpSpace = Mathf.Abs(m_LaneStage[2].position.x - m_LaneStage[1].transform.position.x);
    }

	bool m_StageClear;
    void Update(){
        // m_StageClear limits the enemy clear to the first conga frame; later frames just skip
        // generation.
        if ( m_GameController.gameState == GameController.GAME_CONGA ){
        	if ( !m_StageClear ){
        		OnEnemyClear();
        		m_StageClear = true;
        	}
            return;
        }

		if ( m_LandStage.transform.childCount > 0 ){
			for ( int i = m_LandStage.transform.childCount - 1; i >= 0;  i-- ){
				if ( m_LandStage.transform.GetChild(i).position.x < m_LandTrash.position.x ){
					Destroy ( m_LandStage.transform.GetChild(i).gameObject );
				}
			}
		}
			
		for ( int i = 0; i < m_LaneStage.Length; i++ ){
			if ( m_LaneStage[i].transform.position.x < m_LandSpawn.position.x ) {
				
                // Half the time the lane gets a gap: the integer Random.Range excludes 3, so the
                // marker skips one or two jump widths.
                if ( Random.Range(0,2) == 0){
					Vector3 l_Pos = m_LaneStage[i].transform.position;
					l_Pos.x += m_JumpSpace * Random.Range(1,3);
					m_LaneStage[i].transform.position = l_Pos;
                } else {
                
					m_GemCounter ++;
					// Counts tiles over all lanes; every m_GemInterval-th tile drops a weapon
					// pickup at the spawn line on a random lane other than lane 0. With an
					// interval of zero or less the count never matches.
					if ( m_GemCounter == m_GemInterval ){
						m_GemCounter = 0;
						
						Vector3 l_Pos = m_WeaponTmpl.transform.position;
						l_Pos.x = m_LandSpawn.position.x;
						l_Pos.y = m_LaneStage[Random.Range(1, m_LaneStage.Length)].position.y;
						
						GameObject l_Gem = Instantiate(m_WeaponTmpl, l_Pos, Quaternion.identity );
						l_Gem.GetComponent<SphereController>().m_TargetStage = LevelController.C_STAGE_SNOW;
						l_Gem.transform.parent = m_LandStage.transform;
					}
				
					Vector3 l_Spawn = m_LaneStage[i].position;
					l_Spawn.x += m_JumpSpace;
					// The tile starts one jump width past the marker but never left of
					// m_RightWall, e.g. marker 10, jump 2 and wall 8 give 12, while wall 15 gives
					// 15.
					if ( l_Spawn.x < m_RightWall.position.x ){
						l_Spawn.x = m_RightWall.position.x;
					} 
					// One index picks from m_SnowTmpl, m_IceTmpl and m_TileSpawn, so the latter
					// two must be at least as long; lane 0 gets ice, other lanes snow.
					int l_idx = Random.Range(0, m_SnowTmpl.Length);

					GameObject l_Road;
			 
					if ( i > 0 ){ 
						l_Road = Instantiate(m_SnowTmpl[l_idx], l_Spawn, Quaternion.identity);
					} else { 
						l_Road = Instantiate(m_IceTmpl[l_idx], l_Spawn, Quaternion.identity);
					}
					// Length comes from the tile's Left and Right children; enemy offsets are
					// fractions of it measured from Left.
					float l_SpawnLength = l_Road.transform.Find("Right").position.x - l_Road.transform.Find("Left").position.x;
					Vector3 l_EnemyPos = l_Road.transform.Find("Left").position;
				 
					// The whole quota is added to the total first; a hole enemy takes one slot and
					// the loop below spends the rest.
					int l_EnemyCount = m_GameController.m_GameUnit * m_TileSpawn[l_idx];
					m_GameController.m_TtlSpawn += l_EnemyCount;
					
					if ( Random.Range(0,2) == 0){
						// Only lane 2 gets a light enemy, placed in the middle half of the tile,
						// then lowered by its Spawn child's height above Left so that child sits
						// level with the tile's Left marker.
						if ( i == 2 ){
							int l_RoadIdx = C_ENEMY_TYPE_LIGHT;
							Vector3 l_EnemyTmplPos = l_EnemyPos;
							l_EnemyTmplPos.x += Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT)*l_SpawnLength;
							GameObject l_Enemy = Instantiate(m_EnemyTmpl[l_RoadIdx], l_EnemyTmplPos, Quaternion.identity);
							l_EnemyTmplPos.y -= l_Enemy.transform.Find("Spawn").position.y - l_EnemyPos.y;
							l_Enemy.transform.position = l_EnemyTmplPos;
							l_Enemy.transform.parent = l_Road.transform;
						}
					}
					
					if ( Random.Range(0,2) == 0){
                        l_EnemyCount --;
						int l_RoadIdx = C_ENEMY_TYPE_HOLE;
						// Keeps the template's own z while x falls in the middle half of the tile
						// and y on its Left marker.
						Vector3 l_EnemyTmplPos = m_EnemyTmpl[l_RoadIdx].transform.position;
						l_EnemyTmplPos.x = + l_EnemyPos.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT)*l_SpawnLength;
						l_EnemyTmplPos.y = l_EnemyPos.y;
						GameObject l_Enemy = Instantiate(m_EnemyTmpl[l_RoadIdx], l_EnemyTmplPos, Quaternion.identity);
						l_Enemy.transform.parent = l_Road.transform;
					}
					
					if ( l_EnemyCount > 0 ){
						for ( int j = 0; j < l_EnemyCount; j++ ){
							// Indices 0 to 3 map to rifle, fly, navy and blade; any other index
							// uses a slot but spawns nothing.
							int l_RoadIdx = Random.Range(0, m_Enemy2Tmpl.Length);
							Vector3 l_EnemyTmplPos = m_Enemy2Tmpl[l_RoadIdx].transform.position;
							
                            switch (l_RoadIdx){
    						case C_ENEMY_TYPE_FLY:
    							l_EnemyTmplPos.x = + l_EnemyPos.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT)*l_SpawnLength;
    							// Flying enemies ride at lane 1's height under this object, so
    							// tile cleanup leaves them alone.
    							l_EnemyTmplPos.y = m_LaneStage[1].position.y;
    							GameObject l_EnemyFly = Instantiate(m_Enemy2Tmpl[l_RoadIdx], l_EnemyTmplPos, Quaternion.identity);
    							l_EnemyFly.transform.parent = this.transform;
                                break;
    						case C_ENEMY_TYPE_RIFL:
    							l_EnemyTmplPos.x = + l_EnemyPos.x + Random.Range(0.0f, C_ENEMY_POST_LEFT)*l_SpawnLength;
    							l_EnemyTmplPos.y = l_EnemyPos.y;
    							GameObject l_EnemyRifle = Instantiate(m_Enemy2Tmpl[l_RoadIdx], l_EnemyTmplPos, Quaternion.identity);
    							// Rifles start in the tile's first quarter and patrol from there
    							// to half a tile further right.
    							l_EnemyRifle.GetComponent<RifleController>().m_RightPost = l_EnemyTmplPos.x + 0.5f * l_SpawnLength;
    							l_EnemyRifle.GetComponent<RifleController>().m_LeftPost = l_EnemyTmplPos.x;
    							l_EnemyRifle.transform.parent = l_Road.transform;
                                break;
    						case C_ENEMY_TYPE_BLADE:
    							l_EnemyTmplPos.x = + l_EnemyPos.x + Random.Range(0.0f, C_ENEMY_POST_LEFT)*l_SpawnLength;
    							l_EnemyTmplPos.y = l_EnemyPos.y;
    							GameObject l_EnemyBlade = Instantiate(m_Enemy2Tmpl[l_RoadIdx], l_EnemyTmplPos, Quaternion.identity);
    							l_EnemyBlade.GetComponent<BladeManController>().m_RightPost = l_Road.transform.Find("Right");
    							l_EnemyBlade.GetComponent<BladeManController>().m_LeftPost = l_Road.transform.Find("Left");
    							l_EnemyBlade.transform.parent = l_Road.transform;
                                break;
    						case C_ENEMY_TYPE_NAVY:
    							l_EnemyTmplPos.x = + l_EnemyPos.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT)*l_SpawnLength;
    							l_EnemyTmplPos.y = m_LaneStage[1].position.y;
    							GameObject l_EnemyNavy = Instantiate(m_Enemy2Tmpl[l_RoadIdx], l_EnemyTmplPos, Quaternion.identity);
    							l_EnemyNavy.transform.parent = this.transform;
                                break;
                            default:
                                break;
                            }
						}
					}
					
					// Lane 0 never gets trees; other lanes get one at the tile's middle about 75%
					// of the time.
					if ( i > 0 && Random.Range(0.0f,1.0f) > C_ENEMY_POST_LEFT ){
						int l_RoadIdx = Random.Range(0, m_TreeTmpl.Length);
                        Vector3 l_TreePos = m_TreeTmpl[l_RoadIdx].transform.position;
                        l_TreePos.x = l_Spawn.x + 0.5f*l_SpawnLength;
                        l_TreePos.y = l_Spawn.y;
                        GameObject l_Tree = Instantiate(m_TreeTmpl[l_RoadIdx], l_TreePos, Quaternion.identity);
                        l_Tree.transform.parent = l_Road.transform;
				    }
				    
					l_Road.transform.parent = m_LandStage.transform;
                    
                    // The marker moves to the tile's right end, e.g. start 12 and length 6 put it
                    // at 18.
                    l_Spawn.x += l_SpawnLength;
                    m_LaneStage[i].position = l_Spawn;
                    
                    m_BossCounter ++;
                    // A boss appears once more than m_BossInterval tiles are laid, e.g. interval
                    // 10 means on the 11th; it sits on lane 0's marker, aligned by its Spawn
                    // child, and is told to target the snow stage.
                    if ( m_BossCounter > m_BossInterval ){
                        Vector3 l_Boss = m_LaneStage[0].position;
                        GameObject l_BossSpawn = Instantiate(m_BossTmpl, l_Boss, Quaternion.identity );
                        l_Boss.y -= l_BossSpawn.transform.Find("Spawn").position.y - m_LaneStage[0].position.y;
                        l_BossSpawn.transform.position = l_Boss;
                        l_BossSpawn.transform.SendMessage("SetTargetStage", LevelController.C_STAGE_SNOW);
                        l_BossSpawn.transform.parent = this.transform;
                        m_BossCounter = 0;
                    }
                    
                   }
			}
		}
    }
    
    public void OnEnemyClear()
    {
		// Calls OnEnemyDead(100) on Bazoka-tagged objects directly under a tile, then directly
		// under this object; deeper descendants are not searched.
		if ( m_LandStage.transform.childCount > 0 ){
			for ( int i = 0; i < m_LandStage.transform.childCount; i++ ){
				if ( m_LandStage.transform.GetChild(i).childCount > 0 ){
					for ( int j = m_LandStage.transform.GetChild(i).childCount - 1; j >= 0; j-- ){
						if ( m_LandStage.transform.GetChild(i).GetChild(j).tag == "Bazoka"){
							m_LandStage.transform.GetChild(i).GetChild(j).GetComponent<EnemyController>().OnEnemyDead(100);
						}
					}
				}
			}
		}
		if ( this.transform.childCount > 0 ){
			for ( int i = this.transform.childCount - 1; i >= 0; i-- ){
					if ( this.transform.GetChild(i).tag == "Bazoka"){ // 대포
						this.transform.GetChild(i).GetComponent<EnemyController>().OnEnemyDead(100);
					}
			}
		}
    }


}
}
