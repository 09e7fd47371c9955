/*
 * Builds the Energy level ahead of the player one lane row at a time: full-width ground rows, or
 * one or two side platforms, each stocked with enemies scaled from GameController's unit count.
 * Rows are added whenever the tracked lane top drops below m_LandSpawn, at most one per frame, and
 * every platform is parented under m_LandStage so trash sweeps and enemy clears can find it.
 * Counters drop a weapon gem and, after enough enemy rows, a boss section with two hidden lift
 * rows. While GameController is in the conga state, spawning stops and the Bazoka-tagged enemies
 * are killed once.
 */
using UnityEngine;

namespace Energy {
	public class EnergyController : MonoBehaviour {
	
		public GameObject[] m_StageTmpl;
		public GameObject[] m_DustTmpl;
		public GameObject m_BossTmpl;
		/// <summary>
		/// The boss comes after m_BossInterval + 1 rows that end with enemies still to place,
		/// because the check is strictly greater.
		/// </summary>
		public int m_BossInterval;
		int m_BossCounter;
		const int C_ENEMY_TYPE_TURRET = 1;
		const int C_ENEMY_TYPE_SAW = 0;
		public GameObject[] m_EnemyTmpl;
		public GameObject[] m_Enemy2Tmpl;
		const int C_ENEMY_TYPE_RIFLE = 3;
		const int C_ENEMY_TYPE_RUNNER = 2;
		const int C_ENEMY_TYPE_ROBOT = 1;
		const int C_ENEMY_TYPE_NINJA = 0;
		const int C_ENEMY_TYPE_BLADE = 4;
		public GameObject m_LandStage;
		public GameObject m_WeaponTmpl;
		/// <summary>
		/// A gem drops on every m_GemInterval-th such row; the counter must hit the value exactly,
		/// so zero or negative values never drop one.
		/// </summary>
		public int m_GemInterval = 4;
		int m_GemCounter;
		public GameController m_GameController;
		/// <summary>
		/// Enemies per platform for each game unit.
		/// </summary>
		public int m_EnemyLot;
		public Transform m_LandSpawn;
		public Transform m_LandTrash;
		public Transform m_RightWall;
		public Transform m_LeftWall;
		public Transform m_Lane1;
		public Transform m_Lane2;
		public Transform m_Lane3;
		/// <summary>
		/// Height of the newest row; each row, boss block row and lift row raises it by one lane
		/// spacing.
		/// </summary>
		float m_LaneTop;
		float m_LaneSpace;
		/// <summary>
		/// Rows left before the next full-width ground row; Random.Range with ints gives 5 to 9.
		/// </summary>
		int m_GroundSpawn;
		const int C_GROUND_UPPER = 10;
		const int C_GROUND_LOWER = 5;
		/// <summary>
		/// Which sides the current row fills: 1 left, 2 both, 3 right.
		/// </summary>
		int m_SideSpawn;
		const int C_SIDE_LEFT = 1;
		const int C_SIDE_RIGHT = 3;
		const int C_SIDE_CENTER = 2;
		/// <summary>
		/// Enemy offsets below are fractions of a platform's width from its Left marker.
		/// </summary>
		const float C_STAGE_SPACE = 0.25f;
		const float C_ENEMY_POST_LEFT = 0.25f;
		const float C_ENEMY_POST_RIGHT = 0.75f;
		const float C_ENEMY_MOVE_RANGE = 0.5f;
		const float C_ENEMY_POST_Y = 0.8f;
		/// <summary>
		/// Platforms placed in the current row, so enemies can be assigned to them; at most two.
		/// </summary>
		GameObject[] m_StageNext;
		/// <summary>
		/// Consecutive one-sided rows; reaching 2 forces the next row back to both sides.
		/// </summary>
		int m_SideSingle;
		/// <summary>
		/// Makes the conga-state enemy clear run only once.
		/// </summary>
		bool m_StageClear;
		// Use this for initialization
		void Start () {
			m_LaneTop = m_Lane3.position.y;
			m_LaneSpace = m_Lane3.position.y - m_Lane2.position.y;
			m_GroundSpawn = Random.Range(C_GROUND_LOWER, C_GROUND_UPPER);
			m_SideSpawn = C_SIDE_CENTER;
			m_StageNext = new GameObject[2];
		}
		// Update is called once per frame
		void Update () {
			// While in the conga state nothing else in Update runs, so no rows are added.
			if (m_GameController.gameState == GameController.GAME_CONGA) {
				if (m_StageClear == false) {
					OnEnemyClear();
					m_StageClear = true;
				}
				return;
			}
			// GameController raises this flag to request one sweep that destroys platforms below
			// its trash height; clearing it afterwards makes the sweep one-shot.
			if (m_GameController.m_StageState) {
				if (m_LandStage.transform.childCount > 0) {
					for (int z=m_LandStage.transform.childCount - 1;z >=0;z--) {
						if (m_LandStage.transform.GetChild(z).position.y < m_GameController.m_StageTrash.y) {
							Destroy(m_LandStage.transform.GetChild(z).gameObject);
						}
					}
				}
				m_GameController.m_StageState = false;
			}
			// An if rather than a loop, so a large gap is filled over several frames, one row
			// each.
			if (m_LaneTop < m_LandSpawn.position.y) {
				m_LaneTop += m_LaneSpace;
				int stageLen = 0;
				m_GroundSpawn--;
				if (m_GroundSpawn <= 0) {
					
					// The last template is the full-width ground piece; side platforms never use
					// it.
					Vector3 vPost = m_StageTmpl[m_StageTmpl.Length - 1].transform.position;
					vPost.y = m_LaneTop;
					GameObject objStage = Instantiate(m_StageTmpl[m_StageTmpl.Length - 1], vPost, Quaternion.identity);
					// Shifts the piece so its Center marker sits midway between Lane3 and Lane1 in
					// x.
					vPost.x += ((m_Lane3.position.x + m_Lane1.position.x) / 2 - objStage.transform.Find("Center").position.x);
					objStage.transform.position = vPost;
					objStage.transform.parent = m_LandStage.transform;
					m_StageNext[stageLen] = objStage;
					stageLen++;
					m_GroundSpawn = Random.Range(C_GROUND_LOWER, C_GROUND_UPPER);
					m_SideSpawn = C_SIDE_CENTER;
					m_SideSingle = 0;
				} else {
					// Side changes never go straight from left to right: from one side the next
					// row can keep that side or return to both.
					if (m_SideSingle >= 2) {
						m_SideSpawn = C_SIDE_CENTER;
						m_SideSingle = 0;
					}  else if (m_SideSpawn == C_SIDE_CENTER) {
						// Int Random.Range excludes the upper bound, so + 1 makes right reachable.
						m_SideSpawn = Random.Range(C_SIDE_LEFT,C_SIDE_RIGHT + 1);
					} else if (m_SideSpawn == C_SIDE_RIGHT) {
						m_SideSpawn = Random.Range(C_SIDE_CENTER, C_SIDE_RIGHT + 1);
					} else if (m_SideSpawn == C_SIDE_LEFT) {
						m_SideSpawn = Random.Range(C_SIDE_LEFT, C_SIDE_CENTER + 1);
					}
					if (m_SideSpawn != C_SIDE_CENTER) {
						m_SideSingle++;
					}
					// Picks among every template except the last. The left platform uses the
					// mirrored index; with 5 templates and aSide 1, right uses 1 and left uses 2.
					int aSide = Random.Range(0,m_StageTmpl.Length - 1);
					if (m_SideSpawn == C_SIDE_RIGHT || m_SideSpawn == C_SIDE_CENTER) {
						Vector3 vPostRight = m_StageTmpl[aSide].transform.position;
						vPostRight.y = m_LaneTop;
						GameObject objStageRight = Instantiate(m_StageTmpl[aSide], vPostRight, Quaternion.identity);
						// Aligns the platform's Right marker with Lane1's x.
						vPostRight.x += (m_Lane1.position.x - objStageRight.transform.Find("Right").position.x);
						objStageRight.transform.position = vPostRight;
						objStageRight.transform.parent = m_LandStage.transform;
						m_StageNext[stageLen] = objStageRight;
						stageLen++;
					}
					if (m_SideSpawn == C_SIDE_LEFT || m_SideSpawn == C_SIDE_CENTER) {
						Vector3 vPostLeft = m_StageTmpl[m_StageTmpl.Length - 2 - aSide].transform.position;
						vPostLeft.y = m_LaneTop;
						GameObject objStageLeft = Instantiate(m_StageTmpl[m_StageTmpl.Length - 2 - aSide], vPostLeft, Quaternion.identity);
						// Aligns the platform's Left marker with Lane3's x.
						vPostLeft.x += (m_Lane3.position.x - objStageLeft.transform.Find("Left").position.x);
						objStageLeft.transform.position = vPostLeft;
						objStageLeft.transform.parent = m_LandStage.transform;
						m_StageNext[stageLen] = objStageLeft;
						stageLen++;
					}
				}
				// Example: one unit, lot 2 and two platforms give 4 enemies, all added to the
				// spawn total before placement.
				int aEnemy = m_GameController.m_GameUnit * m_EnemyLot * stageLen;
				m_GameController.m_TtlSpawn += aEnemy;
				// Half the time this row starts with fixed enemies: a turret, plus a saw on the
				// other platform when there are two.
				int aRow = Random.Range(0,2);
				if (aRow == 0) {
					aEnemy--;
					int aStage = Random.Range(0, stageLen);
					int aType = C_ENEMY_TYPE_TURRET;
					float fStageWide = m_StageNext[aStage].transform.Find("Right").position.x - m_StageNext[aStage].transform.Find("Left").position.x;
					Vector3 vEnemyPost = m_StageNext[aStage].transform.Find("Left").position;
					// Places the enemy between 25% and 75% of the platform width from its Left
					// marker.
					vEnemyPost.x += Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * fStageWide;
					// Keeps the template's own z and overwrites only x and y.
					Vector3 vEnemyScale = m_EnemyTmpl[aType].transform.position;
					vEnemyScale.y = vEnemyPost.y;
					vEnemyScale.x = vEnemyPost.x;
					GameObject objEnemy = Instantiate(m_EnemyTmpl[aType], vEnemyScale, Quaternion.identity);
					objEnemy.transform.parent = m_StageNext[aStage].transform;
					if (stageLen > 1) {
						aEnemy--;
						aType = C_ENEMY_TYPE_SAW;
						// With exactly two platforms, 1 - aStage picks the one the turret did not
						// use.
						aStage = 1 - aStage;
						fStageWide = m_StageNext[aStage].transform.Find("Right").position.x - m_StageNext[aStage].transform.Find("Left").position.x;
						vEnemyPost = m_StageNext[aStage].transform.Find("Left").position;
						vEnemyPost.x += Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * fStageWide;
						Vector3 vEnemyScale2 = m_EnemyTmpl[aType].transform.position;
						vEnemyScale2.y = vEnemyPost.y;
						vEnemyScale2.x = vEnemyPost.x;
						GameObject objEnemy2 = Instantiate(m_EnemyTmpl[aType], vEnemyScale2, Quaternion.identity);
						objEnemy2.transform.parent = m_StageNext[aStage].transform;
					}
				}
				if (aEnemy > 0) {
					for (int z=0;z<aEnemy;z++) {
						// Any template index from the second list; an index with no matching case
						// spawns nothing but still uses up one count.
						int aType = Random.Range(0, m_Enemy2Tmpl.Length);
						int aStage = Random.Range(0, stageLen);
						float fStageWide = m_StageNext[aStage].transform.Find("Right").position.x - m_StageNext[aStage].transform.Find("Left").position.x;
						Vector3 vEnemyPost = m_StageNext[aStage].transform.Find("Left").position;
						Vector3 vEnemyScale = m_Enemy2Tmpl[aType].transform.position;
						switch (aType) {
							case C_ENEMY_TYPE_ROBOT:
								vEnemyScale.y = vEnemyPost.y;
								vEnemyScale.x = vEnemyPost.x + fStageWide * C_ENEMY_POST_LEFT;
								GameObject objEnemy1 = Instantiate(m_Enemy2Tmpl[aType], vEnemyScale, Quaternion.identity);
								// The robot patrols between the 25% and 75% points and starts at
								// the left bound.
								objEnemy1.GetComponent<SpiderController>().m_RightPost = vEnemyPost.x + fStageWide * C_ENEMY_POST_RIGHT;
								objEnemy1.GetComponent<SpiderController>().m_LeftPost = vEnemyPost.x + fStageWide * C_ENEMY_POST_LEFT;
								objEnemy1.transform.parent = m_StageNext[aStage].transform;
								break;
							case C_ENEMY_TYPE_NINJA:
								vEnemyScale.y = vEnemyPost.y;
								vEnemyScale.x = vEnemyPost.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * fStageWide;
								GameObject objEnemy0 = Instantiate(m_Enemy2Tmpl[aType], vEnemyScale, Quaternion.identity);
								objEnemy0.transform.parent = m_StageNext[aStage].transform;
								break;
							case C_ENEMY_TYPE_RUNNER:
								vEnemyScale.x = vEnemyPost.x + Random.Range(C_ENEMY_POST_LEFT, C_ENEMY_POST_RIGHT) * fStageWide;
								GameObject objEnemy2 = Instantiate(m_Enemy2Tmpl[aType], vEnemyScale, Quaternion.identity);
								// Lowers or raises the runner so its JumpCheck child sits at the
								// height of the platform's Left marker.
								vEnemyScale.y += vEnemyPost.y - objEnemy2.transform.Find("JumpCheck").position.y;
								objEnemy2.transform.position = vEnemyScale;
								objEnemy2.transform.parent = m_StageNext[aStage].transform;
								break;
							case C_ENEMY_TYPE_RIFLE:
								// The rifle enemy starts in the first quarter and patrols from
								// there across half the platform width.
								vEnemyScale.x = vEnemyPost.x + Random.Range(0,C_ENEMY_POST_LEFT) * fStageWide;
								vEnemyScale.y = vEnemyPost.y;
								GameObject objEnemy3 = Instantiate(m_Enemy2Tmpl[aType], vEnemyScale, Quaternion.identity);
								objEnemy3.GetComponent<RifleController>().m_RightPost = vEnemyScale.x + fStageWide * 0.5f;
								objEnemy3.GetComponent<RifleController>().m_LeftPost = vEnemyScale.x;
								objEnemy3.transform.parent = m_StageNext[aStage].transform;
								break;
							case C_ENEMY_TYPE_BLADE:
								vEnemyScale.x = vEnemyPost.x + Random.Range(0,C_ENEMY_POST_LEFT) * fStageWide;
								vEnemyScale.y = vEnemyPost.y;
								GameObject objEnemy4 = Instantiate(m_Enemy2Tmpl[aType], vEnemyScale, Quaternion.identity);
								// The blade enemy gets the platform's marker transforms as its
								// patrol limits, not fixed x values.
								objEnemy4.GetComponent<BladeManController>().m_RightPost = m_StageNext[aStage].transform.Find("Right");
								objEnemy4.GetComponent<BladeManController>().m_LeftPost = m_StageNext[aStage].transform.Find("Left");
								objEnemy4.transform.parent = m_StageNext[aStage].transform;
								break;
						}
					}
					// These drops count only rows that still had enemies left after the fixed
					// turret and saw.
					m_GemCounter++;
					if (m_GemCounter == m_GemInterval) {
						m_GemCounter = 0;
						Vector3 vGemPost = m_WeaponTmpl.transform.position;
						vGemPost.x = m_RightWall.position.x;
						vGemPost.y = m_Lane3.position.y + C_ENEMY_POST_Y;
						GameObject objGem = Instantiate(m_WeaponTmpl, vGemPost, Quaternion.identity);
						// Marks the gem as belonging to the Energy stage.
						objGem.GetComponent<SphereController>().m_TargetStage = LevelController.C_STAGE_ENERGY;
						objGem.transform.parent = m_LandStage.transform;
						
					}
					
					// The boss section stacks four rows above the current one: ground, two hidden
					// lifts, then ground again.
					m_BossCounter++;
					if (m_BossCounter > m_BossInterval) {
						m_LaneTop += m_LaneSpace;
						Vector3 vPostStage = m_Lane3.position;
						vPostStage.y = m_LaneTop;
						GameObject objStage = Instantiate(m_StageTmpl[m_StageTmpl.Length - 1], vPostStage, Quaternion.identity);
						vPostStage.x += ((m_Lane3.position.x + m_Lane1.position.x) / 2 - objStage.transform.Find("Center").position.x);
						objStage.transform.position = vPostStage;
						objStage.transform.parent = m_LandStage.transform;
						Vector3 vBossPost = m_BossTmpl.transform.position;
						GameObject objBoss = Instantiate(m_BossTmpl, vBossPost, Quaternion.identity);
						// Centres the boss's Line marker between the lanes and lifts its Spawn
						// marker to the new ground row's height.
						vBossPost.x += ((m_Lane3.position.x + m_Lane1.position.x) / 2 - objBoss.transform.Find("Line").position.x);
						vBossPost.y += ( m_LaneTop - objBoss.transform.Find("Spawn").position.y);
						objBoss.transform.position = vBossPost;
						objBoss.transform.SendMessage("SetTargetStage",LevelController.C_STAGE_ENERGY);
						// The boss is parented to this controller, not to m_LandStage, so trash
						// sweeps skip it and OnEnemyClear checks it separately.
						objBoss.transform.parent = transform;
						m_LaneTop += m_LaneSpace;
						GameObject[] arrLift = new GameObject[2];
						vPostStage = m_Lane3.position;
						vPostStage.y = m_LaneTop;
						arrLift[0] = Instantiate(m_StageTmpl[0], vPostStage, Quaternion.identity);
						vPostStage.x += (m_Lane3.position.x - arrLift[0].transform.Find("Left").position.x);
						arrLift[0].transform.position = vPostStage;
						arrLift[0].transform.parent = m_LandStage.transform;
						// Lift rows start inactive; the boss receives them through SetLiftStage.
						arrLift[0].SetActive(false);
						m_LaneTop += m_LaneSpace;
						vPostStage = m_Lane3.position;
						vPostStage.y = m_LaneTop;
						arrLift[1] = Instantiate(m_StageTmpl[0], vPostStage, Quaternion.identity);
						vPostStage.x += (m_Lane3.position.x - arrLift[1].transform.Find("Left").position.x);
						arrLift[1].transform.position = vPostStage;
						arrLift[1].transform.parent = m_LandStage.transform;
						arrLift[1].SetActive(false);
						objBoss.transform.SendMessage("SetLiftStage",arrLift);
						m_LaneTop += m_LaneSpace;
						vPostStage = m_Lane3.position;
						vPostStage.y = m_LaneTop;
						objStage = Instantiate(m_StageTmpl[m_StageTmpl.Length - 1], vPostStage, Quaternion.identity);
						vPostStage.x += ((m_Lane3.position.x + m_Lane1.position.x) / 2 - objStage.transform.Find("Center").position.x);
						objStage.transform.position = vPostStage;
						objStage.transform.parent = m_LandStage.transform;
						
						m_BossCounter = 0;
					}
				}
			}
		}
		/// <summary>
		/// Kills with argument 100 every Bazoka-tagged enemy on a platform that sits below the left
		/// wall's height, then every Bazoka-tagged child of this object, which includes bosses.
		/// </summary>
		public void OnEnemyClear() {
			
			Debug.Log("Enemy Clear");
			if (m_LandStage.transform.childCount > 0) {
				for (int z=0;z<m_LandStage.transform.childCount;z++) {
					if (m_LandStage.transform.GetChild(z).childCount > 0) {
						for (int y= m_LandStage.transform.GetChild(z).childCount - 1;y>=0;y--) {
							if (m_LandStage.transform.GetChild(z).GetChild(y).tag == "Bazoka") {
								 // Only enemies under the left wall's y are killed; higher ones
								 // are kept.
								 if (m_LandStage.transform.GetChild(z).GetChild(y).position.y < m_LeftWall.position.y) {
									m_LandStage.transform.GetChild(z).GetChild(y).GetComponent<EnemyController>().OnEnemyDead(100);
								 }
							}
						}
					}
				}
			}
			if (transform.childCount > 0) {
				for (int z=transform.childCount - 1;z>=0;z--) {
					if (transform.GetChild(z).tag == "Bazoka") {
						transform.GetChild(z).GetComponent<EnemyController>().OnEnemyDead(100);
					}
				}
			}
			
			
			
		}
	
	}
	
}
