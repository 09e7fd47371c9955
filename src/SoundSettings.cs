/*
 * Menu-side volume setters that save Master, Music and SFX to PlayerPrefs, the same keys
 * SoundController reads in Start. They apply the lower of master and music to one source, which
 * also plays the button click.
 */
using UnityEngine;

public class SoundSettings : MonoBehaviour {

	public AudioSource m_MusicAudio;
	public AudioClip m_ButtonPress;


	void Start () {
		float p_MasterVolume = PlayerPrefs.GetFloat ("Master", 1.0f);
		float p_MusicVolume = PlayerPrefs.GetFloat ("Music", 1.0f);

		// For example, a master of 0.3 with a music setting of 1 plays at 0.3.
		m_MusicAudio.volume = p_MasterVolume<p_MusicVolume ? p_MasterVolume:p_MusicVolume;
	}

	//управление голосовыми переменными
	public void Master(float p_MasterVolume){
		PlayerPrefs.SetFloat ("Master", p_MasterVolume);
		float p_MusicVolume = PlayerPrefs.GetFloat ("Music", 1.0f);

		m_MusicAudio.volume = p_MasterVolume<p_MusicVolume ? p_MasterVolume:p_MusicVolume;
	}
	/// <summary>
	/// The value is only saved, because no source here plays effects at it.
	/// </summary>
	public void SFX(float p_SFXVolume){
		PlayerPrefs.SetFloat ("SFX", p_SFXVolume);
	}
	public void Music(float p_MusicVolume){
		PlayerPrefs.SetFloat ("Music", p_MusicVolume);
		float p_MasterVolume = PlayerPrefs.GetFloat ("Master", 1.0f);

		m_MusicAudio.volume = p_MasterVolume<p_MusicVolume ? p_MasterVolume:p_MusicVolume;
	}

	public void PlayBtnClick(){
		m_MusicAudio.PlayOneShot (m_ButtonPress);
	}
}
