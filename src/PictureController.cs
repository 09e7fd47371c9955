/*
 * Spawns effect prefabs at a 2D position with no rotation, some together with a sound cue from
 * m_SoundController. Several methods share prefabs: SpawnHitExpl, SpawnHitExplXL and ExplClear all
 * spawn m_Exploison, and SpawnDead, EnemyClear and SpawnBlood all spawn m_Blood. They differ only
 * in which sound plays, if any.
 */
using UnityEngine;

public class PictureController : MonoBehaviour {


	
	public GameObject m_Exploison;
	public GameObject m_NormExpl;

	public GameObject m_ExploisonXL;

	

	public GameObject m_PlayerDead;
	public GameObject m_EnemyDead;

	public GameObject m_Blood;
	public GameObject m_Fire;


	/// <summary>
	/// Must be assigned for the methods that play a cue: SpawnExpl, SpawnHitExpl, SpawnNormExpl,
	/// SpawnDead and SpawnBlood.
	/// </summary>
	public SoundController m_SoundController;


	
	private void Start () {
		
	}

	//Spawn Explose
	public void SpawnExpl(Vector2 p_Post){
		m_SoundController.EnemyExpl();
		Instantiate (m_Exploison, p_Post, Quaternion.identity);
	}
	/// <summary>
	/// Plays the blood cue but spawns the explosion prefab.
	/// </summary>
	public void SpawnHitExpl(Vector2 p_Post){
		m_SoundController.EnemyBlood();
		Instantiate (m_Exploison, p_Post, Quaternion.identity);
	}
	//Normal Explose
	public void SpawnNormExpl(Vector2 p_Post){
		m_SoundController.EnemyExpl();
		Instantiate (m_NormExpl, p_Post, Quaternion.identity);
	}
	//Big Hit Explose 
	public void SpawnHitExplXL(Vector2 p_Post){
		
		// Same prefab as SpawnHitExpl, with no sound.
		Instantiate (m_Exploison, p_Post, Quaternion.identity);
	}
	//Big Explose
	public void SpawnExplXL(Vector2 p_Post){
		
		Instantiate (m_ExploisonXL, p_Post, Quaternion.identity);
	}







	//SpawnDead
	public void SpawnDead (Vector2 p_Post){
		m_SoundController.EnemyDead();
		

		Instantiate (m_Blood, p_Post, Quaternion.identity);
	}

	/// <summary>
	/// The same prefab as SpawnDead, without its death sound.
	/// </summary>
	public void EnemyClear (Vector2 p_Post){
		Instantiate (m_Blood, p_Post, Quaternion.identity);
	}

	public void ExplClear (Vector2 p_Post){
			
		Instantiate (m_Exploison, p_Post, Quaternion.identity);
	}



	//SpawnBlood
	public void SpawnBlood (Vector2 p_Post){
		m_SoundController.EnemyBlood();
	
			
		Instantiate (m_Blood, p_Post, Quaternion.identity);
	}
	//SpawnFire
	public void SpawnFire (Vector2 p_Post){
			
		Instantiate (m_Fire, p_Post, Quaternion.identity);
	}

	public void SpawnPlayerDead (Vector2 p_Post){
		Instantiate (m_PlayerDead, p_Post, Quaternion.identity);
	}

	public void SpawnEnemyDead (Vector2 p_Post){
	
		Instantiate (m_EnemyDead, p_Post, Quaternion.identity);
	}

}
