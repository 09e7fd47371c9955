/*
 * Base for vehicles and bosses: it holds life, state and points, turns damage into explosions,
 * score and death, and maps a stage number to the scene object that spawned units are placed
 * under. Subclasses must call OnStart before using m_GameControl or OnEnemyDead. On death it
 * notifies GameController, activates any platforms given through SetLiftStage and destroys the
 * object.
 */
using UnityEngine;

public class VehicleController: MonoBehaviour {
	
	//set lift or target stage
	public void SetLiftStage(GameObject[] p_Lift) {
		m_FlatForm = p_Lift;
	}
	
	public void SetTargetStage(int p_TargetStage) {
		m_TargetStage = p_TargetStage;
	}
	
	protected void OnStart() {
		m_GameControl = GameObject.Find("GameView").GetComponent<GameController>();
		m_PictureController = GameObject.Find("GameView").GetComponent<PictureController>();
		m_EnemyState = C_ENEMY_MOVE;
		
		// A type of 0 counts as boss; its life and points are multiplied by the game's enemy and
		// unit factors, so life 10 with factors 2 and 3 becomes 60.
		if(m_VehicleType == C_TYPE_BOSS) {
			m_EnemyLife *= m_GameControl.m_GameEnemy * m_GameControl.m_GameUnit;
			m_EnemyPoint *= m_GameControl.m_GameEnemy * m_GameControl.m_GameUnit;
		}
	}
	
	public void OnEnemyDestroy() {
		Debug.Log("Boss dead");
		m_GameControl.OnBossDead();
		//enable lift
		if(m_FlatForm.Length > 0) {
			for(int i = 0; i < m_FlatForm.Length; ++i) {
				m_FlatForm[i].SetActive(true);
			}
		}
		Destroy(gameObject);
	}
	
	public void OnEnemyDead(int p_Power) {
		
		// Damage outside the play and zoom states is ignored, and once the state is dead further
		// hits are ignored, so OnEnemyDestroy runs at most once from here.
		if(m_GameControl.gameState != C_GAME_PLAY && m_GameControl.gameState != C_GAME_ZOOM) {
			return;
		}
		
		if(m_EnemyState != C_ENEMY_DEAD) {
			m_EnemyLife -= p_Power;
			
			if(m_VehicleType == C_TYPE_BOSS) {
				if(m_EnemyLife <= 0) {
					m_PictureController.SpawnExplXL(transform.position);
					m_GameControl.OnScore(m_EnemyPoint);
				}
				else {
					if(m_BossBody.Length <= 1) {
						m_PictureController.SpawnHitExpl(transform.position);
					}
					else {
						m_PictureController.SpawnHitExpl(transform.position);
						
						// Index 0 is skipped; every other body part shows a large hit explosion
						// alongside the one at the root.
						for(int i = 1; i < m_BossBody.Length; ++i) {
							m_PictureController.SpawnHitExplXL(m_BossBody[i].position);
						}
						
					}
					
				}
			}
			
			
			if(m_EnemyLife <= 0) {
				m_EnemyState = C_ENEMY_DEAD;
				OnEnemyDestroy();
			}
		}
	}
	
	/// <summary>
	/// Stages 1 to 10 map to their named stage views; any other value returns null.
	/// </summary>
	protected Transform GetStageSpawn() {
		if(m_TargetStage == LevelController.C_STAGE_ISLAND) {
			return GameObject.Find("StageView").transform;
		}
		else if(m_TargetStage == LevelController.C_STAGE_CITY) {
			return GameObject.Find("CityView").transform;
		}
		else if(m_TargetStage == LevelController.C_STAGE_ENERGY) {
			return GameObject.Find("EnergyView").transform;
		}
		else if(m_TargetStage == LevelController.C_STAGE_SNOW) {
			return GameObject.Find("SnowView").transform;
		}
		else if(m_TargetStage == LevelController.C_STAGE_SHIP) {
			return GameObject.Find("ShipView").transform;
		}
		else if(m_TargetStage == LevelController.C_STAGE_JUNGLE) {
			return GameObject.Find("JungleView").transform;
		}
		else if(m_TargetStage == LevelController.C_STAGE_HANGAR) {
			return GameObject.Find("HangarView").transform;
		}
		else if(m_TargetStage == LevelController.C_STAGE_SKYFALL) {
			return GameObject.Find("SkyfallView").transform;
		}
		else if(m_TargetStage == LevelController.C_STAGE_ROYALTY) {
			return GameObject.Find("RoyaltyView").transform;
		}
		else if(m_TargetStage == LevelController.C_STAGE_TURBIN) {
			return GameObject.Find("TurbinView").transform;
		}
		else {
			return null;
		}
	}
	
	public int m_EnemyState;
	public int m_EnemyLife;
	public const int C_ENEMY_IDLE = 1;
	public const int C_ENEMY_MOVE = 2;
	public const int C_ENEMY_DEAD = 3;
	public int m_VehicleType;
	
	protected GameController m_GameControl;
	private PictureController m_PictureController;
	public int m_EnemyPoint;
	
	public int m_TargetStage;
	private GameObject[] m_FlatForm = new GameObject[0];
	
	public Transform[] m_BossBody;	//for boss master battle
	
	private const int C_TYPE_BOSS = 0;
	protected const int C_GAME_PLAY = 2;
	protected const int C_GAME_ZOOM = 4;
	protected const int C_BOSS_INROLL = 3;
}
