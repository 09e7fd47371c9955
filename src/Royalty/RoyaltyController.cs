/*
 * Builds the level row by row whenever the spawn marker is above the highest row: each row gets
 * one full-width ground platform or one or two side platforms, enemies spread over them, and now
 * and then a weapon pickup or a boss section. Platforms are parented under m_LandStage, which
 * Update prunes below GameController's trash height when GameController's m_StageState flag is
 * set. The boss is parented under this object, where OnEnemyClear looks for it. Each row's enemy
 * count is added to GameController.m_TtlSpawn, and once the game enters the conga state spawning
 * stops and remaining enemies are killed once.
 */
using UnityEngine;

namespace Royalty {
    public class RoyaltyController : MonoBehaviour{
    	/// <summary>
    	/// The last template is the full-width ground platform; the others are side platforms, with
    	/// right and left picked at mirrored indices.
    	/// </summary>
    	public GameObject[] m_StageTmpl;
    	public GameObject[] m_DustTmpl;
    	public GameObject m_BossTmpl;
    	public int m_BossInterval;
    	int m_BossCounter;
    	public GameObject[] m_EnemyTmpl;
    	public GameObject[] m_Enemy2Tmpl;
    	public GameObject m_LandStage;
    	public Transform m_LandSpawn;
    	public Transform m_LandTrash;
    	public GameObject m_WeaponTmpl;
    	public Transform m_RightWall, m_LeftWall;
    	public Transform m_Lane1,m_Lane2,m_Lane3;
    	/// <summary>
    	/// Counted only in rows that still have enemy budget left for the second spawn pass.
    	/// </summary>
    	public int m_GemInterval = 4;
    	int m_GemCounter;
    	/// <summary>
    	/// Enemies per platform per game unit.
    	/// </summary>
    	public int m_EnemyLot = 2;
    	const float C_STAGE_SPACE = 0.25f;
    	const float C_ENEMY_POST_LEFT = 0.25f;
    	const float C_ENEMY_POST_RIGHT = 0.75f;
    	const float C_ENEMY_MOVE_RANGE = 0.5f;
    	const float C_ENEMY_POST_Y = 0.8f;
    	/// <summary>
    	/// These type values are indices into the enemy template arrays: m_EnemyTmpl uses 0 and 1,
    	/// m_Enemy2Tmpl uses 0 to 3.
    	/// </summary>
    	const int C_ENEMY_TYPE_BLADE = 3;
    	const int C_ENEMY_TYPE_RIFLE = 2;
    	const int C_ENEMY_TYPE_ROBOT = 1;
    	const int C_ENEMY_TYPE_NINJA = 0;
    	const int C_ENEMY_TYPE_TURRET = 1;
    	const int C_ENEMY_TYPE_SAW = 0;
    	public GameController m_GameController;
    	float m_LaneTop;
    	float m_LaneSpace;
    	/// <summary>
    	/// Rows left before the next full-width ground platform; integer Random.Range excludes its
    	/// upper bound, so it restarts at 5 to 9.
    	/// </summary>
    	int m_GroundSpawn;
    	const int C_GROUND_UPPER = 10;
    	const int C_GROUND_LOWER = 5;
    	/// <summary>
    	/// Side platforms for the next row: 1 left only, 2 both sides (also the state after a
    	/// ground row), 3 right only.
    	/// </summary>
    	int m_SideSpawn;
    	const int C_SIDE_LEFT = 1;
    	const int C_SIDE_RIGHT = 3;
    	const int C_SIDE_CENTER = 2;
    	/// <summary>
    	/// Platforms of the current row, at most two; only the first v_StageSize entries are read,
    	/// the rest are left from earlier rows.
    	/// </summary>
    	GameObject[] m_StageNext;
    	/// <summary>
    	/// Consecutive one-sided rows since the last both-sided or ground row.
    	/// </summary>
    	int m_SideSingle;
    	/// <summary>
    	/// Makes the conga-state clear run once.
    	/// </summary>
    	bool m_StageClear;
    
    	// Use this for initialization
    	void Start () {
    		// m_LaneTop holds the height of the highest row built so far and grows by one lane
    		// spacing per row.
    		m_LaneTop = m_Lane3.position.y;
    		m_LaneSpace = m_Lane3.position.y - m_Lane2.position.y;
    		m_GroundSpawn = Random.Range(C_GROUND_LOWER,C_GROUND_UPPER);
    		m_SideSpawn = C_SIDE_CENTER;
    		m_StageNext = new GameObject[2];
    	}
    	
    	// Update is called once per frame
    	void Update () {
    		// In the conga state no rows are built; the enemy clear runs once on the first such
    		// frame.
    		if(m_GameController.gameState == GameController.GAME_CONGA){
    			if(!m_StageClear){
    				OnEnemyClear();
    				m_StageClear = true;
    			}
    			return;
    		}
    		
    		// Children are visited from the last index down and only those below the trash height
    		// are destroyed; clearing the flag makes the sweep run once per request.
    		if(m_GameController.m_StageState){
    			if(m_LandStage.transform.childCount > 0){
    				for(int a = m_LandStage.transform.childCount - 1;a >=0;a--){
    					if(m_LandStage.transform.GetChild(a).position.y < m_GameController.m_StageTrash.y){
    						Destroy(m_LandStage.transform.GetChild(a).gameObject);
    					}
    				}
    			}
    			m_GameController.m_StageState = false;
    		}
    		
    		// At most one row per frame: the lane height advances one spacing and the row is built
    		// there.
    		if(m_LaneTop < m_LandSpawn.position.y){
    			m_LaneTop += m_LaneSpace;
    			int v_StageSize = 0;
    			m_GroundSpawn--;
    			// Ground row, centred so its Voyayer_12 child sits midway between lane 3 and lane
    			// 1 in x (lane 1 at 2 and lane 3 at -2 put it at 0); the countdown restarts and
    			// the side state resets to both.
    			if(m_GroundSpawn <= 0){
    				Vector3 spawn = m_StageTmpl[m_StageTmpl.Length - 1].transform.position;
    				spawn.y = m_LaneTop;
    				GameObject stage = (GameObject)Instantiate(m_StageTmpl[m_StageTmpl.Length - 1],spawn,Quaternion.identity);
    				spawn.x += (m_Lane3.position.x + m_Lane1.position.x)/2 - stage.transform.Find("Voyayer_12").position.x;
    				stage.transform.position = spawn;
    				stage.transform.parent = m_LandStage.transform;
    				m_StageNext[v_StageSize] = stage;
    				v_StageSize++;
    				m_GroundSpawn = Random.Range(C_GROUND_LOWER,C_GROUND_UPPER);
    				m_SideSpawn = C_SIDE_CENTER;
    				m_SideSingle = 0;
    			}else{
    				// After two one-sided rows the next is forced to both sides; otherwise the
    				// choice never jumps straight between sides: from both, any of 1 to 3; from
    				// right, both or right; from left, left or both.
    				if(m_SideSingle >= C_SIDE_CENTER){
    					m_SideSpawn = C_SIDE_CENTER;
    					m_SideSingle = 0;
    				}else{
    					if(m_SideSpawn == C_SIDE_CENTER){
    						m_SideSpawn = Random.Range(C_SIDE_LEFT,C_SIDE_RIGHT + 1);
    					}else if(m_SideSpawn == C_SIDE_RIGHT){
    						m_SideSpawn = Random.Range(C_SIDE_CENTER,C_SIDE_RIGHT + 1);
    					}else if(m_SideSpawn == C_SIDE_LEFT){
    						m_SideSpawn = Random.Range(C_SIDE_LEFT,C_SIDE_CENTER + 1);
    					}
    				}
    				if(m_SideSpawn != C_SIDE_CENTER)m_SideSingle++;
    				
    				Debug.Log("v_StageSize" + v_StageSize);
    				// The upper bound is excluded, so the right index is 0 to Length - 2 and the
    				// left uses the mirror Length - 2 - index; with 5 templates, picking 1 gives 2
    				// for the left.
    				int randomTmpl = Random.Range(0,m_StageTmpl.Length - 1);
    				if(m_SideSpawn == C_SIDE_RIGHT || m_SideSpawn == C_SIDE_CENTER){
    					Vector3 spawnRight = m_StageTmpl[randomTmpl].transform.position;
    					spawnRight.y = m_LaneTop;
    					GameObject stageRight = (GameObject)Instantiate(m_StageTmpl[randomTmpl],spawnRight,Quaternion.identity);
    					// Right platform is shifted so its Voyayer_03 child lines up with lane 1
    					// in x.
    					spawnRight.x += m_Lane1.position.x - stageRight.transform.Find("Voyayer_03").position.x;
    					stageRight.transform.position = spawnRight;
    					stageRight.transform.parent = m_LandStage.transform;
    					m_StageNext[v_StageSize] = stageRight; 
    					v_StageSize++;
    					Debug.Log("Right");
    				}
    				if(m_SideSpawn == C_SIDE_LEFT || m_SideSpawn == C_SIDE_CENTER){
    					Vector3 spawnLeft = m_StageTmpl[m_StageTmpl.Length - 2 - randomTmpl].transform.position;
    					spawnLeft.y = m_LaneTop;
    					GameObject stageLeft = (GameObject)Instantiate(m_StageTmpl[m_StageTmpl.Length - 2 - randomTmpl],spawnLeft,Quaternion.identity);
    					// Left platform is shifted so its Voyayer_02 child lines up with lane 3 in
    					// x.
    					spawnLeft.x += m_Lane3.position.x - stageLeft.transform.Find("Voyayer_02").position.x;
    					stageLeft.transform.position = spawnLeft;
    					stageLeft.transform.parent = m_LandStage.transform;
    					m_StageNext[v_StageSize] = stageLeft;
    					v_StageSize++;
    					Debug.Log("Left");
    				}
    			}
    
    			// Enemy budget for the row, e.g. game unit 1, lot 2 and two platforms gives 4; the
    			// full budget is added to the spawn total before any enemy is created.
    			int v_EnemyLot = m_GameController.m_GameUnit * m_EnemyLot * v_StageSize;
    			m_GameController.m_TtlSpawn += v_EnemyLot;
    			for(int a = 0;a < v_StageSize;a++){
    				int randomTrigger;
    				// First pass: each platform has an even chance of one enemy from m_EnemyTmpl,
    				// which uses one unit of the budget; only indices 0 and 1 create an object.
    				if(Random.Range(0,2) == 0){
    					randomTrigger = 1;
    				}else{
    					randomTrigger = 0;
    				}
    				if(randomTrigger != 0){
    					v_EnemyLot--;
    					int randomEnemy = Random.Range(0,m_EnemyTmpl.Length);
    					Debug.Log(m_StageNext[a].name);
    					// Platform width is the x gap between its Voyayer_03 and Voyayer_02
    					// children; the enemy lands 25% to 75% of that width right of Voyayer_02,
    					// e.g. width 4 gives an offset of 1 to 3.
    					float size = Mathf.Abs(m_StageNext[a].transform.Find("Voyayer_03").position.x - m_StageNext[a].transform.Find("Voyayer_02").position.x);
    					Vector3 post = m_StageNext[a].transform.Find("Voyayer_02").position;
    					post.x += Random.Range(C_ENEMY_POST_LEFT,C_ENEMY_POST_RIGHT) * size;
    					switch(randomEnemy){
    					case C_ENEMY_TYPE_NINJA:
    						Vector3 ninja = m_EnemyTmpl[randomEnemy].transform.position;
    						ninja.y = post.y;
    						ninja.x = post.x;
    						GameObject ninjaObj = (GameObject)Instantiate(m_EnemyTmpl[randomEnemy],ninja,Quaternion.identity);
    						ninjaObj.transform.parent = m_StageNext[a].transform;
    						break;
    					case C_ENEMY_TYPE_ROBOT:
    						Vector3 robot = m_EnemyTmpl[randomEnemy].transform.position;
    						robot.y = post.y;
    						robot.x = post.x;
    						GameObject robotObj = (GameObject)Instantiate(m_EnemyTmpl[randomEnemy],robot,Quaternion.identity);
    						robotObj.transform.parent = m_StageNext[a].transform;
    						break;
    					default:
    						break;
    					}
    				}
    			}
    			// Second pass spends the rest of the budget on random platforms of this row, using
    			// m_Enemy2Tmpl.
    			if(v_EnemyLot > 0){
    				for(int a = 0;a < v_EnemyLot;a++){
    					int randomEnemyKind = Random.Range(0,m_Enemy2Tmpl.Length);
    					int spawnStage = Random.Range(0,v_StageSize);
    					float size = Mathf.Abs(m_StageNext[spawnStage].transform.Find("Voyayer_03").position.x - m_StageNext[spawnStage].transform.Find("Voyayer_02").position.x);
    					Vector3 post = m_StageNext[spawnStage].transform.Find("Voyayer_02").position;
    					switch(randomEnemyKind){
    					// Robot and rifle start at the 25% mark and get patrol limits at 25% and
    					// 75% of the platform width in x.
    					case C_ENEMY_TYPE_ROBOT:
    						Vector3 robot = m_Enemy2Tmpl[randomEnemyKind].transform.position;
    						robot.y = post.y;
    						robot.x = post.x + size * C_ENEMY_POST_LEFT;
    						GameObject robotObj = (GameObject)Instantiate(m_Enemy2Tmpl[randomEnemyKind],robot,Quaternion.identity);
    						robotObj.GetComponent<SpiderController>().m_RightPost = post.x + size * C_ENEMY_POST_RIGHT;
    						robotObj.GetComponent<SpiderController>().m_LeftPost = post.x + size * C_ENEMY_POST_LEFT;
    						robotObj.transform.parent = m_StageNext[spawnStage].transform;
    						break;
    					case C_ENEMY_TYPE_NINJA:
    						Vector3 ninja = m_Enemy2Tmpl[randomEnemyKind].transform.position;
    						ninja.y = post.y;
    						ninja.x = post.x + Random.Range(C_ENEMY_POST_LEFT,C_ENEMY_POST_RIGHT) * size;
    						GameObject ninjaObj = (GameObject)Instantiate(m_Enemy2Tmpl[randomEnemyKind],ninja,Quaternion.identity);
    						ninjaObj.transform.parent = m_StageNext[spawnStage].transform;
    						break;
    					case C_ENEMY_TYPE_RIFLE:
    						Vector3 rifle = m_Enemy2Tmpl[randomEnemyKind].transform.position;
    						rifle.y = post.y;
    						rifle.x = post.x + size * C_ENEMY_POST_LEFT;
    						GameObject rifleObj = (GameObject)Instantiate(m_Enemy2Tmpl[randomEnemyKind],rifle,Quaternion.identity);
    						rifleObj.GetComponent<RifleController>().m_RightPost = post.x + size * C_ENEMY_POST_RIGHT;
    						rifleObj.GetComponent<RifleController>().m_LeftPost = post.x + size * C_ENEMY_POST_LEFT;
    						rifleObj.transform.parent = m_StageNext[spawnStage].transform;
    						break;
    					// The blade enemy starts in the first quarter and is given the platform's
    					// edge transforms themselves as its limits.
    					case C_ENEMY_TYPE_BLADE:
    						Vector3 blade = m_Enemy2Tmpl[randomEnemyKind].transform.position;
    						blade.x = post.x + Random.Range(0f,C_ENEMY_POST_LEFT) * size;
    						blade.y = post.y;
    						GameObject bladeObj = (GameObject)Instantiate(m_Enemy2Tmpl[randomEnemyKind],blade,Quaternion.identity);
    						bladeObj.GetComponent<BladeManController>().m_RightPost = m_StageNext[spawnStage].transform.Find("Voyayer_03");
    						bladeObj.GetComponent<BladeManController>().m_LeftPost = m_StageNext[spawnStage].transform.Find("Voyayer_02");
    						bladeObj.transform.parent = m_StageNext[spawnStage].transform;
    						break;
    					default:
    						break;
    					}
    				}
    				
    				// Gem and boss counters advance only in rows where budget remained after the
    				// first pass.
    				m_GemCounter++;
    				// Every m_GemInterval counted rows, a weapon pickup appears at the right
    				// wall's x, 0.8 above lane 2, parented with the platforms.
    				if(m_GemCounter == m_GemInterval){
    					m_GemCounter = 0;
    					Vector3 weapon = m_WeaponTmpl.transform.position;
    					weapon.x = m_RightWall.position.x;
    					weapon.y = m_Lane2.position.y + C_ENEMY_POST_Y;
    					GameObject weaponObj = (GameObject)Instantiate(m_WeaponTmpl,weapon,Quaternion.identity);
    					weaponObj.GetComponent<SphereController>().m_TargetStage = LevelController.C_STAGE_ROYALTY;
    					weaponObj.transform.parent = m_LandStage.transform;
    				}
    				m_BossCounter++;
    				// Built once the counter exceeds m_BossInterval, so after m_BossInterval + 1
    				// counted rows; it takes four more lane heights: ground, two lift platforms,
    				// then ground again.
    				if(m_BossCounter > m_BossInterval){
    					m_LaneTop += m_LaneSpace;
    					Vector3 spawn = m_StageTmpl[m_StageTmpl.Length - 1].transform.position;
    					spawn.y = m_LaneTop;
    					GameObject stage = (GameObject)Instantiate(m_StageTmpl[m_StageTmpl.Length - 1],spawn,Quaternion.identity);
    					spawn.x += (m_Lane3.position.x + m_Lane1.position.x)/2 - stage.transform.Find("Voyayer_12").position.x;
    					stage.transform.position = spawn;
    					stage.transform.parent = m_LandStage.transform;
    					// The boss is placed at lane 2's x and the new lane height, then shifted
    					// so its Spawn child lands on that height; lane top 20 with Spawn at 21.5
    					// moves the boss to 18.5. Parenting it to this object keeps it out of the
    					// m_LandStage pruning.
    					Vector3 boss = m_Lane2.position;
    					boss.y = m_LaneTop;
    					GameObject bossObj = (GameObject)Instantiate(m_BossTmpl,boss,Quaternion.identity);
    					bossObj.transform.SendMessage("SetTargetStage",LevelController.C_STAGE_ROYALTY);
    					boss.y += m_LaneTop - bossObj.transform.Find("Spawn").position.y;
    					bossObj.transform.position = boss;
    					bossObj.transform.parent = transform;
    					GameObject[] bossLift = new GameObject[2];
    					m_LaneTop += m_LaneSpace;
    					// Two platforms from template 0, aligned like left platforms, are created
    					// inactive and passed to the boss through SetLiftStage.
    					spawn = m_StageTmpl[0].transform.position;
    					spawn.y = m_LaneTop;
    					stage = (GameObject)Instantiate(m_StageTmpl[0],spawn,Quaternion.identity);
    					spawn.x += m_Lane3.position.x - stage.transform.Find("Voyayer_02").position.x;
    					stage.transform.position = spawn;
    					stage.transform.parent = m_LandStage.transform;
    					stage.SetActive(false);
    					bossLift[0] = stage;
    					m_LaneTop += m_LaneSpace;
    					spawn = m_StageTmpl[0].transform.position;
    					spawn.y = m_LaneTop;
    					stage = (GameObject)Instantiate(m_StageTmpl[0],spawn,Quaternion.identity);
    					spawn.x += m_Lane3.position.x - stage.transform.Find("Voyayer_02").position.x;
    					stage.transform.position = spawn;
    					stage.transform.parent = m_LandStage.transform;
    					stage.SetActive(false);
    					bossLift[1] = stage;
    					bossObj.transform.SendMessage("SetLiftStage",bossLift);
    					m_LaneTop += m_LaneSpace;
    					spawn = m_StageTmpl[m_StageTmpl.Length - 1].transform.position;
    					spawn.y = m_LaneTop;
    					stage = (GameObject)Instantiate(m_StageTmpl[m_StageTmpl.Length - 1],spawn,Quaternion.identity);
    					spawn.x += (m_Lane3.position.x + m_Lane1.position.x)/2 - stage.transform.Find("Voyayer_12").position.x;
    					stage.transform.position = spawn;
    					stage.transform.parent = m_LandStage.transform;
    					m_BossCounter = 0;
    				}
    			}
    		}
    	}
    
    	/// <summary>
    	/// Calls OnEnemyDead(100) on every platform child tagged Bazoka whose y is below the left
    	/// wall's y, then on every direct child of this object with that tag; Update calls it once
    	/// on entering the conga state.
    	/// </summary>
    	public void OnEnemyClear(){
    		//Enemy
    		if(m_LandStage.transform.childCount > 0){
    			for(int a = 0;a < m_LandStage.transform.childCount;a++){
    				if(m_LandStage.transform.GetChild(a).childCount > 0){
    					for(int b = m_LandStage.transform.GetChild(a).childCount - 1;b >= 0;b--){
    						if(m_LandStage.transform.GetChild(a).GetChild(b).tag == "Bazoka"){
    							if(m_LandStage.transform.GetChild(a).GetChild(b).position.y < m_LeftWall.position.y){
    								m_LandStage.transform.GetChild(a).GetChild(b).GetComponent<EnemyController>().OnEnemyDead(100);
    							}
    						}
    					}
    				}
    			}
    		}
    		//Boss
    		if(transform.childCount > 0){
    			for(int a = transform.childCount - 1;a >=0;a--){
    				if(transform.GetChild(a).tag == "Bazoka"){
    					transform.GetChild(a).GetComponent<EnemyController>().OnEnemyDead(100);
    				}
    			}
    		}
    	}
    }

}
