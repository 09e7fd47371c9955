/*
 * Tracks the player's lives, starting at three. A hit is ignored during GAME_CONGA, at zero lives,
 * or while the weapon's blind time is above zero. Otherwise it plays the death sound, spawns a
 * death effect, and either respawns the player or ends the game. Each gem adds one life with no
 * upper limit, and the label shows the count as x3 and so on.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeController : MonoBehaviour
{
    const int C_BLOOD_FULL = 3;
    int m_BloodValue;

    public Text m_BloodText;
    public Image m_BloodBar;

    public Transform m_PlayerPost;

    public GameController m_GameController;
    public WeaponController m_WeaponController;
    public SoundController m_SoundController;
    public PlayerController m_PlayerController;

    public GameObject m_PlayerDead;

    // Start is called before the first frame update
    void Start()
    {
        m_BloodValue = C_BLOOD_FULL;
        m_BloodText.text = string.Format("x{0}",m_BloodValue);
    }

    public void OnCatchBullet()
    {
        if (m_GameController.gameState == GameController.GAME_CONGA)
        {
            return;
        }
        if (m_BloodValue <= 0 )
            return;

        if(m_WeaponController.m_BlindTime > 0)
            return;

        m_SoundController.PlayDead();

        // 瞬きを止める、瞬くなと死なない。
        m_GameController.m_IsNoDead = false;
        var obj = Instantiate(m_PlayerDead, m_PlayerPost.position, Quaternion.identity);

        m_BloodValue--;
        if (m_BloodValue > 0 )
        {
            m_WeaponController.OnReset();
            m_PlayerController.OnPlayerSpawn();

            // The death effect is destroyed after half a second only on a respawn. On game over it
            // stays in the scene.
            Destroy(obj,0.5f);
        }
        else
        {
            m_PlayerController.OnPlayerDead();
            m_GameController.GotoGameOver();
        }
        m_BloodText.text = string.Format("x{0}",m_BloodValue);
    }

    public void OnGemCollect()
    {
        m_BloodValue++;

        m_BloodText.text = string.Format("x{0}",m_BloodValue);
    }
}
