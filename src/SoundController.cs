/*
 * Plays effects through m_MainAudio and music through m_MusicAudio, using the Master, Music and
 * SFX volumes stored in PlayerPrefs. Each channel plays at the lower of the master setting and its
 * own setting. The three setters save the new value and apply that cap again. BossAttack swaps in
 * the boss clip, and BossDead restores the theme captured in Start.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	//game
	public AudioClip m_FireNType;
	public AudioClip m_FireMType;
	public AudioClip m_FireLType;
	public AudioClip m_FireFType;
	public AudioClip m_FireSType;
	public AudioClip m_PlayerDead;
	public AudioClip m_EnemyDead;
	public AudioClip m_EnemyBlood;
	public AudioClip m_PlayerJump;
	public AudioClip m_EnemyExpl;
	public AudioClip m_HeliExpl;
	public AudioClip m_PlayerLife;
	public AudioClip m_EnemyClear;
	public AudioClip m_GameOver;
	public AudioClip m_LevelUp;



	public AudioClip m_BossAttack;


	public AudioSource m_MainAudio;
	public AudioSource m_MusicAudio;
	AudioClip m_StageTheme;
	private float m_MusicVolume;

	private float m_SFXVolume;
	private float m_MasterVolume;
	/// <summary>
	/// PlayOneShot multiplies these scales by the source volume, which is already the SFX volume.
	/// At an SFX volume of 0.8, fire cues play at 0.4 and explosions at 0.2.
	/// </summary>
	private const float C_SFX_VOLUME = 0.5f;
	private const float C_SFX_EXPL_VOLUME = 0.25f;

	void Start () {
		// A missing key reads as 1.
		m_MasterVolume = PlayerPrefs.GetFloat ("Master", 1.0f);


		m_MusicVolume = PlayerPrefs.GetFloat ("Music", 1.0f);
		// For example, master 0.6 and music 0.8 give a music volume of 0.6.
		if (m_MasterVolume < m_MusicVolume) {
			m_MusicVolume = m_MasterVolume;
		}
		m_MusicAudio.volume = m_MusicVolume;


		m_SFXVolume = PlayerPrefs.GetFloat ("SFX", 1.0f);
		if (m_MasterVolume < m_SFXVolume) {
			m_SFXVolume = m_MasterVolume;
		}
		m_MainAudio.volume = m_SFXVolume;
		// Captured here so BossDead can restore it, so Start must run before BossAttack.
		m_StageTheme = m_MusicAudio.clip;
	}

	public void Master(float p_MasterVolume){
		PlayerPrefs.SetFloat ("Master", p_MasterVolume);
		m_MasterVolume = p_MasterVolume;
		// Reads the saved Music and SFX values again, so both caps follow the new master.
		// m_SFXVolume keeps the capped value, while m_MusicVolume keeps the raw one.
		m_MusicVolume = PlayerPrefs.GetFloat ("Music", 1.0f);
		m_SFXVolume = PlayerPrefs.GetFloat ("SFX", 1.0f);
		m_MusicAudio.volume = m_MasterVolume<m_MusicVolume ? m_MasterVolume:m_MusicVolume;
		m_MainAudio.volume = m_SFXVolume = m_MasterVolume<m_SFXVolume ? m_MasterVolume:m_SFXVolume;
	}
	public void SFX(float p_SFXVolume){
		PlayerPrefs.SetFloat ("SFX", p_SFXVolume);
		m_SFXVolume = p_SFXVolume;
		m_MainAudio.volume = m_SFXVolume = m_MasterVolume<m_SFXVolume ? m_MasterVolume:m_SFXVolume;
	}
	public void Music(float p_MusicVolume){
		PlayerPrefs.SetFloat ("Music", p_MusicVolume);
		m_MusicVolume = p_MusicVolume;
		m_MusicAudio.volume = m_MasterVolume<m_MusicVolume ? m_MasterVolume:m_MusicVolume;
	}
	/// <summary>
	/// The music source stops, and nothing here starts it again afterwards.
	/// </summary>
	public void GameOver(){
		m_MusicAudio.Stop();
		m_MusicAudio.PlayOneShot(m_GameOver);
	}
	public void LevelUp(){
		m_MusicAudio.Stop();
		m_MusicAudio.PlayOneShot(m_LevelUp);
	}
	public void BossAttack(){
		m_MusicAudio.Stop();
		m_MusicAudio.clip = m_BossAttack;
		m_MusicAudio.Play ();
	}

	/// <summary>
	/// The theme restarts from the beginning, and the explosion plays on the effects source.
	/// </summary>
	public void BossDead(){
		m_MusicAudio.Stop();
		m_MusicAudio.clip = m_StageTheme;
		m_MusicAudio.Play ();
		m_MainAudio.PlayOneShot(m_HeliExpl);
	}

	public void PauseTheme(){
		m_MusicAudio.Pause ();
	}
	public void UnPauseTheme(){
		m_MusicAudio.UnPause ();
	}

	public void AddLife(){
		// The scale multiplies the source volume, which already equals m_SFXVolume. An SFX volume
		// of 0.5 therefore plays this cue at 0.25.
		m_MainAudio.PlayOneShot (m_PlayerLife, m_SFXVolume);
	}
	public void PickUpGem(){
		m_MainAudio.PlayOneShot (m_PlayerJump, m_SFXVolume);
	}
	public void PlayFire () {
		m_MainAudio.PlayOneShot (m_FireNType, C_SFX_VOLUME);
	}
	public void PlayFireMType () {
		m_MainAudio.PlayOneShot (m_FireMType, C_SFX_VOLUME);
	}
	public void PlayFireLType () {
		m_MainAudio.PlayOneShot (m_FireLType, C_SFX_VOLUME);
	}
	public void PlayFireSType () {
		m_MainAudio.PlayOneShot (m_FireSType, C_SFX_VOLUME);
	}
	public void PlayFireFType () {
		m_MainAudio.PlayOneShot (m_FireFType, C_SFX_VOLUME);
	}
	public void PlayDead () {
		m_MainAudio.PlayOneShot (m_PlayerDead, m_SFXVolume);
	}
	public void EnemyDead () {
		m_MainAudio.PlayOneShot (m_EnemyDead, C_SFX_VOLUME);
	}
	public void EnemyBlood () {
		m_MainAudio.PlayOneShot (m_EnemyBlood, C_SFX_VOLUME);
	}
	public void EnemyExpl () {
		m_MainAudio.PlayOneShot (m_EnemyExpl, C_SFX_EXPL_VOLUME);

	}
	public void EnemyClear () {
		// No scale is given, so this cue plays at the full source volume.
		m_MainAudio.PlayOneShot (m_EnemyClear);
	}
}
