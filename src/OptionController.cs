/*
 * Handles in-game menus: pause and resume through Time.timeScale and the game state, a weapon-swap
 * panel built from spare ammo and the current weapon, a sound settings panel, and the end-of-stage
 * panel. Start finds the sound, weapon and game controllers by object name, so those objects must
 * exist under these names.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionController : MonoBehaviour {
	public Text m_STypeText;         
	public Text m_MTypeText;         
	public Text m_LTypeText;          
	public Text m_RTypeText;         
	public Text m_FTypeText;          
	public Image m_WeaponR;   
	public Button m_WeaponS;
	public Button m_WeaponL;
	public Button m_WeaponF;
	public Button m_WeaponM;
	public Sprite m_HandOn;
	public Sprite m_HandOff;
	public Sprite m_HandZero;
	public GameObject pnlPause;
	public GameObject pnlOption;
	public GameObject pnlGun;

	SoundController m_SoundController;
	WeaponController m_WeaponController;
	GameController m_GameController;
	public Slider m_SliderMusic;
	public Slider m_SliderSFX;
	public Slider m_SliderMaster;

	public GameObject pnlReset;
	public Sprite m_ImgChecked;
	public Image m_ImgNoDead;
	public Image m_ImgKill90;
	public Image m_ImgStage;
	public Image m_MarkNoDead;
	public Image m_MarkKill90;
	public Image m_MarkStage;
	public Text m_LabelTitle;

	// Use this for initialization
	void Start () {
		pnlPause.SetActive(false);
		pnlReset.SetActive(false);
		pnlGun.SetActive(false);
		m_SoundController = GameObject.Find("SoundView").GetComponent<SoundController>();
		m_WeaponController = GameObject.Find("PlayerView").GetComponent<WeaponController>();
		m_GameController = GameObject.Find("GameView").GetComponent<GameController>();
	}

	public void Pause() { 
		if (m_GameController.gameState == GameController.GAME_START) {
			// A time scale of 0 stops scaled time. Time.timeScale lasts across scene loads, which
			// is why Retry and Home set it back to 1.
			Time.timeScale = 0f;	
			pnlPause.SetActive(true);
			m_GameController.gameState = GameController.GAME_PAUSE;
			m_SoundController.PauseTheme();
		}
	}

	public void Resume() { 
		if (m_GameController.gameState == GameController.GAME_PAUSE) {
			Time.timeScale = 1f;
			m_GameController.gameState = GameController.GAME_START;
			pnlPause.SetActive(false);
			m_SoundController.UnPauseTheme();
		}
	}

	/// <summary>
	/// A letter button is enabled only when it has spare units and is not the current weapon. The
	/// code compares m_BulletIndex as M 1, F 2, L 3 and S 4. The current weapon shows the HandOn
	/// sprite even while its button is disabled.
	/// </summary>
	void GunReset()
	{
		int l_RQty = m_GameController.GetBulletQty(GameController.C_GEM_R);
		int l_FQty = m_GameController.GetBulletQty(GameController.C_GEM_F);
		int l_SQty = m_GameController.GetBulletQty(GameController.C_GEM_S);
		int l_LQty = m_GameController.GetBulletQty(GameController.C_GEM_L);
		int l_MQty = m_GameController.GetBulletQty(GameController.C_GEM_M);

		m_RTypeText.text = string.Format("{0}", l_RQty);
		m_MTypeText.text = string.Format("{0}", l_MQty);
		m_STypeText.text = string.Format("{0}", l_SQty);
		m_FTypeText.text = string.Format("{0}", l_FQty);
		m_LTypeText.text = string.Format("{0}", l_LQty);
		if (l_FQty > 0 && m_WeaponController.m_BulletIndex != 2)
		{
			m_WeaponF.enabled = true;
			m_WeaponF.GetComponent<Image>().sprite = m_HandOff;
		}
		else
		{
			m_WeaponF.enabled = false;
			m_WeaponF.GetComponent<Image>().sprite = m_HandZero;
		}

		if (l_SQty > 0 && m_WeaponController.m_BulletIndex != 4)
		{
			m_WeaponS.enabled = true;
			m_WeaponS.GetComponent<Image>().sprite = m_HandOff;
		}
		else
		{
			m_WeaponS.enabled = false;
			m_WeaponS.GetComponent<Image>().sprite = m_HandZero;
		}

		if (l_LQty > 0 && m_WeaponController.m_BulletIndex != 3)
		{
			m_WeaponL.enabled = true;
			m_WeaponL.GetComponent<Image>().sprite = m_HandOff;
		}
		else
		{
			m_WeaponL.enabled = false;
			m_WeaponL.GetComponent<Image>().sprite = m_HandZero;
		}

		if (l_MQty > 0 && m_WeaponController.m_BulletIndex != 1)
		{
			m_WeaponM.enabled = true;
			m_WeaponM.GetComponent<Image>().sprite = m_HandOff;
		}
		else
		{
			m_WeaponM.enabled = false;
			m_WeaponM.GetComponent<Image>().sprite = m_HandZero;
		}

		// An index of 0 or below highlights none of the four buttons.
		if (m_WeaponController.m_BulletIndex > 0)
		{
			if (m_WeaponController.m_BulletIndex == 2)
			{
				m_WeaponF.GetComponent<Image>().sprite = m_HandOn;
			}
			else if (m_WeaponController.m_BulletIndex == 4)
			{
				m_WeaponS.GetComponent<Image>().sprite = m_HandOn;
			}
			else if (m_WeaponController.m_BulletIndex == 3)
			{
				m_WeaponL.GetComponent<Image>().sprite = m_HandOn;
			}
			else if (m_WeaponController.m_BulletIndex == 1)
			{
				m_WeaponM.GetComponent<Image>().sprite = m_HandOn;
			}
		}
		Debug.Log ("R Weapon" + m_WeaponController.m_BulletSpeed);
		// R has no button; its image shows HandOn whenever the weapon's bullet speed is above 1.
		if (m_WeaponController.m_BulletSpeed > 1)
		{
			m_WeaponR.sprite = m_HandOn;
		}
		else
		{
			m_WeaponR.sprite = m_HandZero;
		}
	}

	public void Gun()
	{
		GunReset();
		pnlGun.SetActive(true);
	}

	public void GunClose()
	{
		pnlGun.SetActive(false);
	}

	public void OnBulletChanged(string p_GemCode)
	{
		// Checking the count first keeps this path from taking a count below zero. The panel is
		// rebuilt after the weapon is restored.
		if (m_GameController.GetBulletQty(p_GemCode) > 0)
		{
			m_GameController.OnChangedGem(p_GemCode);
			m_WeaponController.OnRestore(p_GemCode);
			GunReset();
		}
	}

	public void Settings_Click()
	{
		// The sliders load saved values, defaulting to 1. CancelSettings only hides the panel, and
		// only AcceptSettings passes the values to SoundController.
		m_SliderMaster.value = PlayerPrefs.GetFloat ("Master", 1.0f);
		m_SliderMusic.value = PlayerPrefs.GetFloat ("Music", 1.0f);
		m_SliderSFX.value = PlayerPrefs.GetFloat ("SFX", 1.0f);
		pnlOption.SetActive(true);
	}

	public void CancelSettings()
	{
		pnlOption.SetActive(false);
	}

	public void AcceptSettings()
	{
		m_SoundController.SFX (m_SliderSFX.value);
		m_SoundController.Music (m_SliderMusic.value);
		m_SoundController.Master (m_SliderMaster.value);
		pnlOption.SetActive(false);
	}

	public void Retry_Click()
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene("GuideGame");
	}

	public void Home_Click()
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene("LaunchGame");
	}


	public void GotoGameOver()
	{
		m_SoundController.GameOver();
		m_LabelTitle.text = "GAME OVER";
		pnlReset.SetActive(true);
	}

	public void GotoGameConga(bool v_killalmost, bool p_nodead, int v_conga)
	{
		// The stage mark is always checked here, since this runs only after a clear.
		m_ImgStage.sprite = m_ImgChecked;
		m_MarkStage.gameObject.SetActive(false);
		if (v_killalmost)
		{
			m_ImgKill90.sprite = m_ImgChecked;
			m_MarkKill90.gameObject.SetActive(false);
		}
		if (p_nodead)
		{
			m_ImgNoDead.sprite = m_ImgChecked;
			m_MarkNoDead.gameObject.SetActive(false);
		}
		// The checkmarks change at once, and the panel and sound follow after 1.5 seconds of
		// scaled time.
		Invoke("ShowGameConga", 1.5f);
	}

	void ShowGameConga()
	{
		m_SoundController.LevelUp();
		pnlReset.SetActive(true);
	}
}
