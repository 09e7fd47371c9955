/*
 * Builds an endless side-scrolling island level on parallel lanes, each tracked by a Transform in
 * m_LaneStage whose x is that lane's build cursor. Each frame it destroys land pieces left of the
 * trash marker. Then, for each lane whose cursor is behind the spawn marker, it either opens a gap
 * or lays a platform with a first enemy, extra random enemies and a tree, and moves the cursor
 * past it. Each platform advances counters for a weapon pickup and a helicopter boss. Lanes 0 to 2
 * are read directly, so at least three are needed. In the conga state Bazoka-tagged enemies die
 * once and spawning stops.
 */
using UnityEngine;

namespace Island
{
	public class StageController : MonoBehaviour {
		
		public GameObject[] 	m_StageTmpl;
		/// <summary>
		/// Parallel to m_StageTmpl: enemies per game unit for each platform template.
		/// </summary>
		public int[] 	m_TileSpawn;
		public GameObject[] 	m_TreeTmpl;
		public GameObject 		m_StoneTmpl;
		
		public GameObject m_BossTmpl;
		private int m_BossCounter;
		public int m_BossInterval;
		
		private const int C_ENEMY_TYPE_HOLE		= 1;
		private const int C_ENEMY_TYPE_BOMB		= 0;
		private const int C_ENEMY_TYPE_BAKA 	= 2;
		private const int C_ENEMY_TYPE_BAZO 	= 3;
		/// <summary>
		/// Indexed by the HOLE/BOMB/BAKA/BAZO constants; m_Enemy2Tmpl by the four constants below,
		/// and an index with no matching case spawns nothing.
		/// </summary>
		public GameObject[] 	m_EnemyTmpl;
		public GameObject[] 	m_Enemy2Tmpl;

		private const int C_ENEMY_TYPE_RIFL 	= 0;
		private const int C_ENEMY_TYPE_NAVY 	= 2;
		private const int C_ENEMY_TYPE_FLY 	= 1;
		private const int C_ENEMY_TYPE_BLADE 	= 3;
		
		public GameObject m_LandStage;
		public GameObject m_WeaponTmpl;
		
		/// <summary>
		/// Compared with == after the increment, so a value below 1 means no pickup ever appears.
		/// </summary>
		public int m_GemInterval = 5;
		public Transform m_BossSpawn;
		public Transform m_LandSpawn;
		public Transform m_LandTrash;
		public Transform m_RightWall;

		private const float C_STAGE_SPACE = 0.5f;
		private const float C_ENEMY_POST_LEFT 	= 0.25f;
		private const float C_ENEMY_POST_RIGHT 	= 0.75f;
		private const float C_ENEMY_MOVE_RANGE 	= 0.5f;
		public Transform[] m_LaneStage;
		private const int C_LANE_SIZE 			= 3;
		/// <summary>
		/// Horizontal spacing between lanes 0 and 1. It is both the base gap before each platform
		/// and the gap unit.
		/// </summary>
		private float m_JumpSpace;
		
		public GameController m_GameController;

		private int m_GemCounter;
		private bool m_StageClear;
		
		// Use this for initialization
		void Start () {
			// Example: lanes at x 0 and 3 give a jump space of 3.
			m_JumpSpace = Mathf.Abs(m_LaneStage[1].position.x - m_LaneStage[0].position.x);
		}
		
		// Update is called once per frame
		void Update () {
			if(m_GameController.gameState == GameController.GAME_CONGA) {
				if(!m_StageClear) {
					OnEnemyClear();
					m_StageClear = true;
				}
				return;
			}
			
			// SPAWN
			if(m_LandStage.transform.childCount > 0) {// despawn stage
				for(int i= m_LandStage.transform.childCount - 1; i >= 0; i--) {
					// Land pieces are trashed by x here, since the level scrolls sideways.
					if(m_LandStage.transform.GetChild(i).position.x < m_LandTrash.position.x) {
						Destroy(m_LandStage.transform.GetChild(i).gameObject);
					}
				}
			}
			
			// Lanes are handled independently, so one frame can build on several lanes, at most
			// one piece each.
			for(int i = 0; i < m_LaneStage.Length; i++) {
				if(m_LaneStage[i].position.x < m_LandSpawn.position.x) {
					// One time in four the lane gets a gap of 1 or 2 jump spaces (Range(1,3)
					// excludes 3), e.g. 3 or 6. Nothing spawns and no counter moves.
					int dice = UnityEngine.Random.Range(0,4);
					if(dice == 0) {
						// Air/Ground
						Vector3 postStage = m_LaneStage[i].position;
						postStage.x += m_JumpSpace*UnityEngine.Random.Range(1,C_LANE_SIZE);
						
						m_LaneStage[i].position = postStage;
					} else {
						m_GemCounter++;
						
						// BOSS
						m_BossCounter++;
						
						// GEMS
						if(m_GemCounter == m_GemInterval) {
							m_GemCounter = 0;
							
							Vector3 postWeapon = m_WeaponTmpl.transform.position;
							postWeapon.x = m_LandSpawn.position.x;
							
							// The int Range starts at 1 and excludes Length, so the pickup never
							// takes lane 0's height.
							postWeapon.y = m_LaneStage[UnityEngine.Random.Range(1,m_LaneStage.Length)].position.y;
							
							GameObject weapon = Instantiate(m_WeaponTmpl, postWeapon, Quaternion.identity) as GameObject;
							weapon.GetComponent<SphereController>().m_TargetStage = LevelController.C_STAGE_ISLAND;
							weapon.transform.parent = m_LandStage.transform;
						}
						
						// STAGE
						int stageTmpl = UnityEngine.Random.Range(0, m_StageTmpl.Length);
						Vector3 postStage = m_LaneStage[i].position;
						// A platform starts one jump space past the cursor, but never left of the
						// right wall, so a lane that fell behind restarts at the wall.
						postStage.x += m_JumpSpace;
						
						if(postStage.x < m_RightWall.position.x) postStage.x = m_RightWall.position.x;
						
						GameObject stage = Instantiate(m_StageTmpl[stageTmpl], postStage,Quaternion.identity) as GameObject;
						if(i > 0) stage.tag = "Floor";
						
						float range = stage.transform.Find("Right").position.x - stage.transform.Find("Left").position.x;
						
						Vector3 posLeft = stage.transform.Find("Left").position;
						// Example: m_GameUnit 2 and a tile count of 3 add 6 to m_TtlSpawn. The
						// first enemy takes 1 and the loop places 5.
						int totalSpawn = m_GameController.m_GameUnit*m_TileSpawn[stageTmpl];
						m_GameController.m_TtlSpawn += totalSpawn;
						
						// The first enemy is ground or flying with even odds, then one of two
						// kinds within each.
						int dice1 = UnityEngine.Random.Range(0,2);
						if(dice1 == 0) {
							// 1st: Ground Unit
							totalSpawn--;
							
							int dice2 = UnityEngine.Random.Range(0,2);
							if(dice2 == 0) {
								// Ground Unit: Static
								int typeEnemy = C_ENEMY_TYPE_BOMB;
								
								Vector3 posEnemy = m_EnemyTmpl[typeEnemy].transform.position;
								posEnemy.x = posLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT*range,C_ENEMY_POST_RIGHT*range);
								posEnemy.y = posLeft.y;
								
								GameObject gSpawn = Instantiate(m_EnemyTmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
								
								gSpawn.transform.parent = stage.transform;
							} else {
								// Ground Unit : Crawler
								int typeEnemy = C_ENEMY_TYPE_BAZO;
								
								Vector3 posEnemy = m_EnemyTmpl[typeEnemy].transform.position;
								posEnemy.x = posLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT*range,C_ENEMY_POST_RIGHT*range);;
								
								GameObject eSpawn = Instantiate(m_EnemyTmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
								
								// Lift the crawler so its Spawn child is at the platform's Left
								// height, then drop a stone at that same Spawn point.
								posEnemy.y += posLeft.y - eSpawn.transform.Find("Spawn").position.y;
								eSpawn.transform.position = posEnemy;
								
								Vector3 stonePost = m_StoneTmpl.transform.position;
								stonePost.y = eSpawn.transform.Find("Spawn").position.y;
								stonePost.x = eSpawn.transform.Find("Spawn").position.x;
								
								GameObject stone = Instantiate(m_StoneTmpl,stonePost,Quaternion.identity) as GameObject;
								
								eSpawn.transform.parent = stage.transform;
								stone.transform.parent = stage.transform;
							}
							
						} else {
							// 2nd: Flying
							totalSpawn--;
							
							int dice2 = UnityEngine.Random.Range(0,2);
							if(dice2 == 0) {
								// FLY Unit: Baka
								int typeEnemy = C_ENEMY_TYPE_BAKA;
								Vector3 posEnemy = m_EnemyTmpl[typeEnemy].transform.position;
								posEnemy.x = posLeft.x;
								
								GameObject aSpawn = Instantiate(m_EnemyTmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
								// The gunner's Spawn child ends at Left's height. It patrols
								// between the platform's own Left and Right transforms.
								posEnemy.y -= aSpawn.transform.Find("Spawn").position.y - posLeft.y;
								
								aSpawn.transform.position = posEnemy;
								aSpawn.GetComponent<GunnerController>().m_RightPost = stage.transform.Find("Right");
								aSpawn.GetComponent<GunnerController>().m_LeftPost = stage.transform.Find("Left");
								
								aSpawn.transform.parent = stage.transform;
							} else {
								// FLY Unit: Bomber
								int typeEnemy = C_ENEMY_TYPE_FLY;
								Vector3 posEnemy = m_EnemyTmpl[typeEnemy].transform.position;
								posEnemy.x = posLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT,C_ENEMY_POST_RIGHT)*range;
								posEnemy.y = posLeft.y;
								
								GameObject sSpawn = Instantiate(m_EnemyTmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
								sSpawn.transform.parent = stage.transform;
							}
						}
						
						if(totalSpawn > 0) {
							for(int cs= 0; cs< totalSpawn; cs++) {
								int typeEnemy = UnityEngine.Random.Range(0,m_Enemy2Tmpl.Length);
								
								Vector3 posEnemy = m_Enemy2Tmpl[typeEnemy].transform.position;
								
								switch(typeEnemy) {
								case C_ENEMY_TYPE_FLY:
									// Fly units use lane 1's height rather than this platform's.
									// Like navy units, they are parented to this controller, so
									// the trash pass does not remove them.
									posEnemy.y = m_LaneStage[1].position.y;
									posEnemy.x = posLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT,C_ENEMY_POST_RIGHT)*range;
									
									GameObject cSpawn5 = Instantiate(m_Enemy2Tmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
									
									cSpawn5.transform.parent = transform;
									
									break;
								case C_ENEMY_TYPE_RIFL:
									posEnemy.x = posLeft.x + UnityEngine.Random.Range(0.0f,C_ENEMY_POST_LEFT)*range;
									posEnemy.y = posLeft.y;
									
									GameObject cSpawn = Instantiate(m_Enemy2Tmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
									// The rifle patrols from its start to half the platform width
									// to its right.
									cSpawn.GetComponent<RifleController>().m_RightPost = posEnemy.x + range*0.5f;
									cSpawn.GetComponent<RifleController>().m_LeftPost = posEnemy.x;
									
									cSpawn.transform.parent = stage.transform;
									break;
								case C_ENEMY_TYPE_NAVY:
									posEnemy.x = posLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT,C_ENEMY_POST_RIGHT)*range;
									
									GameObject tSpawn = Instantiate(m_Enemy2Tmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
									// Shift the navy unit so its JumpCheck child, not its pivot,
									// is at the platform's Left height.
									posEnemy.y += posLeft.y - tSpawn.transform.Find("JumpCheck").position.y;
									
									tSpawn.transform.position = posEnemy;
									
									tSpawn.transform.parent = transform;
									break;
								case C_ENEMY_TYPE_BLADE:
									posEnemy.x = posLeft.x + UnityEngine.Random.Range(0.0f,C_ENEMY_POST_LEFT)*range;
									posEnemy.y = posLeft.y;
									
									GameObject tSpawn1 = Instantiate(m_Enemy2Tmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
									
									tSpawn1.GetComponent<BladeManController>().m_RightPost = stage.transform.Find("Right");
									tSpawn1.GetComponent<BladeManController>().m_LeftPost = stage.transform.Find("Left");
									
									tSpawn1.transform.parent = stage.transform;
									break;
								}
							}
						}
						
						// TREE
						
						int treeTmpl = UnityEngine.Random.Range(0,m_TreeTmpl.Length);
						Vector3 postTree = m_TreeTmpl[treeTmpl].transform.position;
						
						// The tree stands at 25–75% of the platform width, on Left's height.
						postTree.x = posLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT*range,C_ENEMY_POST_RIGHT*range);
						postTree.y = posLeft.y;
						
						GameObject tree = Instantiate(m_TreeTmpl[treeTmpl],postTree, Quaternion.identity) as GameObject;
						tree.transform.parent = stage.transform;
						
						// ASSIGNING
						stage.transform.parent = m_LandStage.transform;
						
						// The cursor moves to the platform's position plus its Left-to-Right
						// width.
						postStage.x += range;
						m_LaneStage[i].position = postStage;
						
						// Checked after each platform on any lane. The helicopter appears at lane
						// 2's cursor, with its Spawn child aligned to that lane's y.
						if(m_BossCounter > m_BossInterval) {
							Vector3 bossStage = m_LaneStage[2].position;
							
							GameObject bossTmpl = Instantiate(m_BossTmpl, bossStage, Quaternion.identity) as GameObject;
							
							bossStage.y += m_LaneStage[2].position.y - bossTmpl.transform.Find("Spawn").position.y;
							bossTmpl.transform.position = bossStage;
							
							bossTmpl.GetComponent<HeliController>().m_TargetStage = LevelController.C_STAGE_ISLAND;
							bossTmpl.transform.parent = transform;
							
							m_BossCounter = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Kills every Bazoka-tagged child of each land piece with no position check. Then it kills
		/// Bazoka-tagged direct children of this controller. Each call is OnEnemyDead(100).
		/// </summary>
		public void OnEnemyClear() {
			if(m_LandStage.transform.childCount > 0) {
				for(int i = 0; i < m_LandStage.transform.childCount; i++) {
					if(m_LandStage.transform.GetChild(i).childCount > 0) {
						for(int m = m_LandStage.transform.GetChild(i).childCount - 1; m >= 0; m--) {
							if(m_LandStage.transform.GetChild(i).GetChild(m).tag == "Bazoka") {
								m_LandStage.transform.GetChild(i).GetChild(m).GetComponent<EnemyController>().OnEnemyDead(100);
								
							}
						}
					}
				}
			}
			
			if(transform.childCount > 0) {
				for(int m = transform.childCount - 1; m >= 0; m--) {
					if(transform.GetChild(m).tag == "Bazoka") {
						transform.GetChild(m).GetComponent<EnemyController>().OnEnemyDead(100);
					}
				}
			}
		}
	}
}
