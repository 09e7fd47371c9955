/*
 * Builds an endless vertical hangar level. Each frame it removes stage pieces that have dropped
 * below a trash line. Whenever the newest row's height falls below a spawn marker, it lays a new
 * row above it: either a full floor or one or two side platforms. Each row gets a turret, a saw
 * when it has two platforms, and a share of random enemies, all counted into the game controller's
 * spawn total. Rows that still have random enemies advance counters for a weapon pickup and, less
 * often, a boss followed by an extra gap. In the conga state, Bazoka-tagged enemies are killed
 * once and spawning stops.
 */
using UnityEngine;

namespace Hangar
{
	public class HangarController : MonoBehaviour {
		
		/// <summary>
		/// Compared with == after the increment, so a value below 1 means no pickup ever appears.
		/// </summary>
		public int m_GemInterval = 4;

		/// <summary>
		/// Enemies per platform per game unit; a row's total is m_GameUnit × m_EnemyLot × platforms
		/// in the row.
		/// </summary>
		public int m_EnemyLot;
		private int m_GemCounter;

		/// <summary>
		/// Each template needs "Left" and "Right" children. Index i on the lane 1 side is paired
		/// with Length-1-i on the lane 3 side.
		/// </summary>
		public GameObject[] m_StageTmpl;
		/// <summary>
		/// Needs a "Left" child, which is aligned to lane 3.
		/// </summary>
		public GameObject m_FloorTmpl;

		public GameObject m_BossTmpl;
		/// <summary>
		/// A boss spawns once the counter exceeds this, so after every m_BossInterval + 1 counted
		/// rows.
		/// </summary>
		public int m_BossInterval;
		private int m_BossCounter;

		private const int C_ENEMY_TYPE_TURRET 	= 1;
		private const int C_ENEMY_TYPE_SAW 		= 0;
		/// <summary>
		/// Indexed by the turret and saw constants above; m_Enemy2Tmpl is indexed by the five
		/// constants below, and an index with no matching case spawns nothing.
		/// </summary>
		public GameObject[] m_EnemyTmpl;
		public GameObject[] m_Enemy2Tmpl;

		private const int C_ENEMY_TYPE_RIFLE 	= 3;
		private const int C_ENEMY_TYPE_RUNNER 	= 2;
		private const int C_ENEMY_TYPE_ROBOT 	= 1;
		private const int C_ENEMY_TYPE_NINJA 	= 0;
		private const int C_ENEMY_TYPE_BLADE 	= 4;
		
		public GameObject m_LandStage;
		public GameObject m_WeaponTmpl;
		public Transform m_LandSpawn;
		public Transform m_LandTrash;
		public Transform m_RightWall;
		public Transform m_LeftWall;
		public Transform m_Lane1;
		public Transform m_Lane2;
		public Transform m_Lane3;

		private const float C_STAGE_SPACE 		= 0.25f;
		private const float C_ENEMY_POST_LEFT   = 0.25f;
		private const float C_ENEMY_POST_RIGHT  = 0.75f;
		private const float C_ENEMY_MOVE_RANGE  = 0.5f;
		private const float C_ENEMY_POST_Y		= 0.8f;
		
		public GameController m_GameController;
		
		/// <summary>
		/// Rows left until the next full floor, drawn from 5 to 9 because the int Random.Range
		/// excludes its upper bound.
		/// </summary>
		private int m_GroundSpawn;
		private const int C_GROUND_UPPER 			= 10;
		private const int C_GROUND_LOWER 			= 5;
		
		/// <summary>
		/// Alternates between C_SIDE_LEFT and C_SIDE_CENTER to choose whether the next row rises
		/// 1.5 or 1 lane units.
		/// </summary>
		private int m_LaneStep;
		/// <summary>
		/// Y of the newest row; rows keep being added while it is below m_LandSpawn.
		/// </summary>
		private float m_LaneTop;
		private float m_LaneSpace;

		/// <summary>
		/// Which platforms the next non-floor row gets: C_SIDE_LEFT gives only the lane 3 piece,
		/// C_SIDE_RIGHT only the lane 1 piece, and C_SIDE_CENTER both.
		/// </summary>
		private int m_SideSpawn;
		private const int C_SIDE_LEFT 				= 1;
		private const int C_SIDE_RIGHT 				= 3;
		private const int C_SIDE_CENTER 			= 2;
		
		/// <summary>
		/// Platforms of the row being built; only indices below j are read, so slots left over from
		/// earlier rows are ignored.
		/// </summary>
		private GameObject[] m_StageNext;
		private bool m_StageClear;

		/// <summary>
		/// Count of one-sided rows since the last reset; once it reaches 2, the next non-floor row
		/// is forced to center.
		/// </summary>
		private int m_SideSingle;

		// Use this for initialization
		void Start () {
			m_SideSpawn = C_SIDE_CENTER;
			
			m_LaneTop = m_Lane3.position.y;
			// One lane unit is half the lane 1 to lane 3 height. With lane 1 at y 0 and lane 3 at
			// y 4, the unit is 2.
			m_LaneSpace = (m_Lane3.position.y - m_Lane1.position.y)/2.0f;
			m_LaneStep = C_SIDE_CENTER;
			
			// Two slots, because a center row holds the most platforms, two.
			m_StageNext = new GameObject[C_SIDE_CENTER];
			
			m_GroundSpawn = UnityEngine.Random.Range(C_GROUND_LOWER,C_GROUND_UPPER);
		}
		
		// Update is called once per frame
		void Update () {
			// m_StageClear makes the clear run only once; spawning stays off for the rest of the
			// conga state.
			if(m_GameController.gameState == GameController.GAME_CONGA) {
				if(!m_StageClear) {
					OnEnemyClear();
					m_StageClear = true;
				}
				return;
			}
			
			// SPAWN
			if(m_LandStage.transform.childCount > 0) {// despawn stage
				// Anything parented to the land stage (floors, platforms, pickups) is destroyed
				// once its pivot drops below the trash line.
				for(int i= m_LandStage.transform.childCount - 1; i >= 0; i--) {
					if(m_LandStage.transform.GetChild(i).position.y < m_LandTrash.position.y) {
						Destroy(m_LandStage.transform.GetChild(i).gameObject);
					}
				}
			}
			
			// SPAWN
			if(m_LaneTop < m_LandSpawn.position.y) {// spawn stage
				// Rows alternately rise 1.5 and 1 units. With unit 2 and a start of 4, rows land
				// at 7, 9, 12, 14.
				if(m_LaneStep == C_SIDE_CENTER) {
					m_LaneStep = C_SIDE_LEFT;
					m_LaneTop += 1.5f*m_LaneSpace;//1.5 = (1+2)/2 = 3/2
				} else {
					m_LaneTop += m_LaneSpace;
					m_LaneStep++;
				}
				
				int j= 0;

				m_GroundSpawn--;
				if(m_GroundSpawn <= 0) {

					// A floor row takes one slot, so j is 1 and only the turret is placed.
					Vector3 postStage = m_FloorTmpl.transform.position;
					postStage.y = m_LaneTop;
					GameObject floor = Instantiate(m_FloorTmpl, postStage, Quaternion.identity) as GameObject;

					// Shift by the gap between the spawned floor's Left child and lane 3, so the
					// template's pivot does not matter.
					postStage.x += m_Lane3.position.x - floor.transform.Find("Left").position.x;
					floor.transform.position = postStage;
					floor.transform.parent = m_LandStage.transform;
					m_StageNext[j] = floor;
					j++;
					
					m_GroundSpawn = UnityEngine.Random.Range(C_GROUND_LOWER,C_GROUND_UPPER);
					m_SideSpawn = C_SIDE_CENTER;
					m_SideSingle = 0;
				} else {
					// A center row can turn into any side (1..3). A side row either stays or
					// returns to center and never jumps straight to the opposite side.
					if(m_SideSingle >= C_SIDE_CENTER) {
						m_SideSpawn = C_SIDE_CENTER;
						m_SideSingle = 0;
					} else if(m_SideSpawn == C_SIDE_CENTER) {
						m_SideSpawn = UnityEngine.Random.Range(1,4);
					} else if(m_SideSpawn == C_SIDE_RIGHT) {
						m_SideSpawn = UnityEngine.Random.Range(2,4);
					} else if(m_SideSpawn == C_SIDE_LEFT) {
						m_SideSpawn = UnityEngine.Random.Range(1,3);
					}

					if(m_SideSpawn != C_SIDE_CENTER)m_SideSingle++;
					
					// The int upper bound is exclusive, so the last template is never drawn here;
					// it can only be the lane 3 piece's mirror pick Length-1-0.
					int stageTmpl = UnityEngine.Random.Range(0,m_StageTmpl.Length - 1);
					if(m_SideSpawn == C_SIDE_RIGHT || m_SideSpawn == C_SIDE_CENTER) {
						Vector3 pos = m_Lane1.transform.position;
						pos.y = m_LaneTop;
						GameObject stage = Instantiate(m_StageTmpl[stageTmpl], pos, Quaternion.identity) as GameObject;
						
						// Align the platform's Right child with lane 1's x.
						pos.x += m_Lane1.position.x - stage.transform.Find("Right").position.x;
						stage.transform.position = pos;
						stage.transform.parent = m_LandStage.transform;
						m_StageNext[j] = stage;
						j++;
					}
					
					if(m_SideSpawn == C_SIDE_LEFT || m_SideSpawn == C_SIDE_CENTER) {
						Vector3 postStage1 = m_Lane3.transform.position;
						postStage1.y = m_LaneTop;
						GameObject stage1 = Instantiate(m_StageTmpl[m_StageTmpl.Length - 1 - stageTmpl], postStage1, Quaternion.identity) as GameObject;
						
						// Align the platform's Left child with lane 3's x.
						postStage1.x += m_Lane3.position.x - stage1.transform.Find("Left").position.x;
						stage1.transform.position = postStage1;
						stage1.transform.parent = m_LandStage.transform;
						m_StageNext[j] = stage1;
						j++;
					}
				}
				
				// Example: m_GameUnit 2, m_EnemyLot 1 and a center row (j 2) add 4 to m_TtlSpawn.
				// The turret and saw use 2, and the loop below places the other 2. The turret is
				// placed even when the total is 0.
				int totalSpawn = m_GameController.m_GameUnit*m_EnemyLot*j;
				m_GameController.m_TtlSpawn += totalSpawn;
				
				totalSpawn--;
				
				// first spawn
				int selectStage = UnityEngine.Random.Range(0,j);
				int typeEnemy = C_ENEMY_TYPE_TURRET;
				
				// The turret sits at Left's height, 25–75% of the way across the chosen platform's
				// Left-to-Right width.
				Vector3 posLeft = m_StageNext[selectStage].transform.Find("Left").position;
				
				float range = m_StageNext[selectStage].transform.Find("Right").position.x - m_StageNext[selectStage].transform.Find("Left").position.x;
				
				Vector3 posEnemy = m_EnemyTmpl[typeEnemy].transform.position;
				posEnemy.y = posLeft.y;
				
				posEnemy.x = posLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT,C_ENEMY_POST_RIGHT)*range;

				GameObject tSpawn = Instantiate(m_EnemyTmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
				tSpawn.transform.parent = m_StageNext[selectStage].transform;

				if(j > 1) {
					totalSpawn--;
					
					// second spawn
					selectStage = 1 - selectStage;
					typeEnemy = C_ENEMY_TYPE_SAW;
					
					posLeft = m_StageNext[selectStage].transform.Find("Left").position;
					
					range = m_StageNext[selectStage].transform.Find("Right").position.x - m_StageNext[selectStage].transform.Find("Left").position.x;
					
					posEnemy = m_EnemyTmpl[typeEnemy].transform.position;
					posEnemy.y = posLeft.y;
					
					posEnemy.x = posLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT,C_ENEMY_POST_RIGHT)*range;
					
					GameObject tSpawn1 = Instantiate(m_EnemyTmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
					tSpawn1.transform.parent = m_StageNext[selectStage].transform;
				}
				
				// Only rows with enemies left after the fixed spawns reach the gem and boss
				// counters below.
				if(totalSpawn > 0) {
					for(int cs= 0; cs< totalSpawn; cs++) {
						// Each extra enemy independently draws a type and one of this row's
						// platforms.
						typeEnemy = UnityEngine.Random.Range(0,m_Enemy2Tmpl.Length);
						int spawnStage = UnityEngine.Random.Range(0,j);
						
						range = m_StageNext[spawnStage].transform.Find("Right").position.x - m_StageNext[spawnStage].transform.Find("Left").position.x;
						Vector3 spawnLeft = m_StageNext[spawnStage].transform.Find("Left").position;
						
						posEnemy = m_Enemy2Tmpl[typeEnemy].transform.position;
						
						switch(typeEnemy) {
						case C_ENEMY_TYPE_ROBOT:
							// Robots and rifles start in the platform's first quarter and patrol
							// half its width to the right. Example: Left at x 0, width 8, draw
							// 0.125 gives posts 1 and 5.
							posEnemy.x = spawnLeft.x + UnityEngine.Random.Range(0.0f,C_ENEMY_POST_LEFT)*range;
							posEnemy.y = spawnLeft.y;
							
							GameObject tSpawn1 = Instantiate(m_Enemy2Tmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
							tSpawn1.GetComponent<SpiderController>().m_RightPost = posEnemy.x + range*0.5f;
							tSpawn1.GetComponent<SpiderController>().m_LeftPost = posEnemy.x;
							tSpawn1.transform.parent = m_StageNext[spawnStage].transform;
							break;

						case C_ENEMY_TYPE_NINJA:
							posEnemy.y = spawnLeft.y;
							posEnemy.x = spawnLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT,C_ENEMY_POST_RIGHT)*range;
							
							GameObject tSpawn3 = Instantiate(m_Enemy2Tmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
							tSpawn3.transform.parent = m_StageNext[spawnStage].transform;
							break;

						case C_ENEMY_TYPE_RUNNER:
							posEnemy.x = spawnLeft.x + UnityEngine.Random.Range(C_ENEMY_POST_LEFT,C_ENEMY_POST_RIGHT)*range;

							GameObject tSpawn9 = Instantiate(m_Enemy2Tmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
							// After spawning, shift the runner so its JumpCheck child, not its
							// pivot, sits at the platform's Left height.
							posEnemy.y += spawnLeft.y - tSpawn9.transform.Find("JumpCheck").position.y;
							tSpawn9.transform.position = posEnemy;
							tSpawn9.transform.parent = m_StageNext[spawnStage].transform;
							break;
							
						case C_ENEMY_TYPE_RIFLE:
							posEnemy.x = spawnLeft.x + UnityEngine.Random.Range(0.0f,C_ENEMY_POST_LEFT)*range;
							posEnemy.y = spawnLeft.y;
							
							GameObject tSpawn5 = Instantiate(m_Enemy2Tmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
							tSpawn5.GetComponent<RifleController>().m_RightPost = posEnemy.x + range*0.5f;
							tSpawn5.GetComponent<RifleController>().m_LeftPost = posEnemy.x;
							tSpawn5.transform.parent = m_StageNext[spawnStage].transform;
							break;

						case C_ENEMY_TYPE_BLADE:
							posEnemy.x = spawnLeft.x + UnityEngine.Random.Range(0.0f,C_ENEMY_POST_LEFT)*range;
							posEnemy.y = spawnLeft.y;
							
							GameObject tSpawn11 = Instantiate(m_Enemy2Tmpl[typeEnemy],posEnemy,Quaternion.identity) as GameObject;
							// Blade enemies get the platform's own Left and Right transforms as
							// patrol bounds, so those bounds move with the platform.
							tSpawn11.GetComponent<BladeManController>().m_RightPost = m_StageNext[spawnStage].transform.Find("Right");
							tSpawn11.GetComponent<BladeManController>().m_LeftPost = m_StageNext[spawnStage].transform.Find("Left");
							
							tSpawn11.transform.parent = m_StageNext[spawnStage].transform;
							break;
						}
					}
					
					m_GemCounter++;
					// Pickups drop every m_GemInterval counted rows.
					if(m_GemCounter == m_GemInterval) {
						m_GemCounter = 0;
						
						Vector3 postWeapon = m_WeaponTmpl.transform.position;
						// The pickup appears at the right wall, 0.8 above lane 2. It is parented
						// to the land stage, so the trash pass removes it.
						postWeapon.x = m_RightWall.position.x;
						postWeapon.y = m_Lane2.position.y + C_ENEMY_POST_Y;
						
						GameObject weapon = Instantiate(m_WeaponTmpl, postWeapon, Quaternion.identity) as GameObject;
						weapon.GetComponent<SphereController>().m_TargetStage = LevelController.C_STAGE_HANGAR;
						weapon.transform.parent = m_LandStage.transform;
					}
					
					// BOSS
					m_BossCounter++;
					
					if(m_BossCounter > m_BossInterval) {
						Vector3 bossPost = m_BossTmpl.transform.position;
						bossPost.x = m_Lane1.position.x;
						GameObject boss = Instantiate(m_BossTmpl, bossPost, Quaternion.identity) as GameObject;
						boss.transform.SendMessage("SetTargetStage",LevelController.C_STAGE_HANGAR);
						// Shift the boss so its Spawn child sits at the new row's height.
						bossPost.y += m_LaneTop - boss.transform.Find("Spawn").position.y;
						boss.transform.position = bossPost;
						// Parented to this controller rather than the land stage, so the trash
						// pass leaves it; OnEnemyClear's second loop still kills it if it is
						// tagged Bazoka.
						boss.transform.parent = transform;
						m_BossCounter = 0;
						
						// Leave three lane units clear above the boss before the next row.
						m_LaneTop += 3.0f*m_LaneSpace;
					}
				}
			}
		}

		/// <summary>
		/// Bazoka-tagged enemies on platforms die only if they are below m_LeftWall's y.
		/// Bazoka-tagged direct children of this controller die with no height check. Each call is
		/// OnEnemyDead(100).
		/// </summary>
		public void OnEnemyClear() {
			if(m_LandStage.transform.childCount > 0) {
				for(int i = 0; i < m_LandStage.transform.childCount; i++) {
					if(m_LandStage.transform.GetChild(i).childCount > 0) {
						for(int m = m_LandStage.transform.GetChild(i).childCount - 1; m >= 0; m--) {
							if(m_LandStage.transform.GetChild(i).GetChild(m).tag == "Bazoka") {
								if(m_LandStage.transform.GetChild(i).GetChild(m).position.y < m_LeftWall.position.y) {
									m_LandStage.transform.GetChild(i).GetChild(m).GetComponent<EnemyController>().OnEnemyDead(100);
								}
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
