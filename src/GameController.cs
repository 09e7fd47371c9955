/*
 * Runs a play session. It keeps the state code that the input and option controllers read, adds
 * score weighted by enemy level, and counts spare ammo per weapon letter. When the session ends,
 * it converts score into saved cash and writes level progress. Start reads the level from
 * PlayerPrefs and the purchased amounts from GuideController's static counts, then passes the
 * first available gems to the weapon controller. Each boss death raises a counter, and enough
 * deaths end the stage through GotoGameConga. GotoGameOver ends it as a loss.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    // Const
    public const int GAME_IDLE = 5;
    public const int GAME_OVER = 3;
    public const int GAME_CONGA = 4;

    public const int GAME_READY = 1;
    public const int GAME_START = 2;
    public const int GAME_PAUSE = 6;
    // Variables
    public int gameState;
    public Text scoreText;
    int m_LastScore;
    public SoundController m_SoundController;
    public WeaponController m_WeaponController;

    public int m_GameStage;
    public int m_GameEnemy;
    public int m_GameLevel;
    public int m_GameUnit;

    int m_IslandConga;
    int m_SType;
    int m_FType;
    int m_MType;
    int m_RType;
    int m_LType;

    public const string C_GEM_R = "R";
    public const string C_GEM_S = "S";
    public const string C_GEM_F = "F";
    public const string C_GEM_M = "M";
    public const string C_GEM_L = "L";

    public const string C_TAG_ENEMY = "Bazoka";
    public const string C_TAG_GEM = "Sphere";
    public const string C_TAG_BOSS = "Helicopter";
    public const string C_TAG_PLAYER = "Player";

    public LevelController m_LevelController;
    public LifeController m_LifeController;

    const int C_UNIT_LEVEL1 = 1;
    const int C_UNIT_LEVEL2 = 2;

    public bool m_IsNoDead;
    public int m_TtlSpawn;
    public int m_TtlKilled;

    public const string C_AUTO_FIRE = "Fire";
    public const int DEF_AUTO_FIRE = 1;
    public const int DEF_BUTTON_FIRE = 0;

    public const int C_BOSS_ATTACK = 2;
    public const int C_BOSS_FIRE = 3;
    public const int C_BOSS_IDLE = 1;
    public const int C_BOSS_DEAD = 4;

    public int m_BossState;
    public Vector3 m_BossSpawn;
    public Vector3 m_StageTrash;
    public bool m_StageState;

    public OptionController m_OptionController;

    int C_CASH_EXCHANGE = 100;
    int C_ISLAND_CONGA = 2;
    // Use this for initialization
    void Start()
    {
        // Screens narrower than 16:9 get a larger orthographic size so the full 16:9 width stays
        // visible. At 1024x768 the size is 4*12288/9216, about 5.33.
        if ((float)Screen.width / Screen.height < (16.0f / 9.0f))
            Camera.main.orthographicSize = 4f * (Screen.height * 16) / (Screen.width * 9);

        m_IsNoDead = true;
        m_GameLevel = PlayerPrefs.GetInt("Level", 1);
        m_GameEnemy = m_LevelController.EnemyLevel();
        m_GameUnit = C_UNIT_LEVEL1;
        m_GameStage = m_LevelController.StageLevel();

        m_LastScore = 0;
        m_SType = GuideController.m_SAmt;
        m_RType = GuideController.m_RAmt;
        m_LType = GuideController.m_LAmt;
        m_FType = GuideController.m_FAmt;
        m_MType = GuideController.m_MAmt;
        m_WeaponController.OnReset();
        AnyGem();
    }

    public void OnScore(int p_Score)
    {
        // Enemy level runs from 1 to 3, so a 50-point kill adds 100 at enemy level 2.
        m_LastScore += p_Score * m_GameEnemy;
        scoreText.text = m_LastScore.ToString();
    }

    public void OnBossAttack(Vector3 p_BossSpawn)
    {
        Debug.Log("Boss attack");
        m_BossState = C_BOSS_ATTACK;
        m_BossSpawn = p_BossSpawn;
        m_SoundController.BossAttack();
    }

    public void OnBossDead()
    {
        // Two boss deaths (C_ISLAND_CONGA) end the stage; a single death only moves m_GameUnit on.
        // m_BossState is set to dead in both cases.
        m_IslandConga++;
        m_SoundController.BossDead();
        // next level
        if (m_IslandConga >= C_ISLAND_CONGA)
            GotoGameConga();
        else
            m_GameUnit++;
        m_BossState = C_BOSS_DEAD;
    }

    public void GotoGameOver()
    { 
        m_SoundController.GameOver();
        gameState = GAME_OVER;
        SaveScore(1);
        m_OptionController.GotoGameOver();
        CustomAds.ShowInterstitial();
        CustomAds.RequestRewardedVideo();
    }

    void SaveScore(int p_levelratio)
    {
        // Integer division drops the remainder: 250 points at ratio 1 give 2 coins, and anything
        // under 100 gives none.
        int coin = m_LastScore * p_levelratio / C_CASH_EXCHANGE;
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) + coin);
    }

    public void GotoGameConga()
    { 
        gameState = GAME_CONGA;

        bool killalmost = false;
        // The percentage is an integer and is skipped when nothing spawned. 19 of 20 gives 95 and
        // counts; 18 of 19 gives 94 and does not.
        if (m_TtlSpawn > 0)
            killalmost = (m_TtlKilled * 100 / m_TtlSpawn) >= 95;
        // Clearing earns 1, and 95% kills and no deaths each add 1, up to 3. The medal also
        // multiplies the cash earned in SaveScore.
        int medal = 1;
        if (killalmost)
            medal++;
        if (m_IsNoDead)
            medal++;

        // Only the best medal per level is kept. "Mission" only ever rises, while "Level" is set
        // to the next level so the following visit starts there.
        if (medal > PlayerPrefs.GetInt("Medal" + m_GameLevel.ToString())) 
            PlayerPrefs.SetInt("Medal" + m_GameLevel.ToString(), medal);
        m_GameLevel++;
        if (m_GameLevel > PlayerPrefs.GetInt("Mission"))
            PlayerPrefs.SetInt("Mission", m_GameLevel);
        PlayerPrefs.SetInt("Level", m_GameLevel);

        SaveScore(medal);
        m_OptionController.GotoGameConga(killalmost, m_IsNoDead, medal);
        CustomAds.ShowInterstitial();
        CustomAds.RequestRewardedVideo();
    }

    /// <summary>
    /// An unknown letter returns 0.
    /// </summary>
    public int GetBulletQty(string p_GemCode) 
    { 
        int ret = 0;
        if (p_GemCode == C_GEM_R)
            ret = m_RType;
        else if (p_GemCode == C_GEM_M)
            ret = m_MType;
        else if (p_GemCode == C_GEM_S)
            ret = m_SType;
        else if (p_GemCode == C_GEM_F)
            ret = m_FType;
        else if (p_GemCode == C_GEM_L)
            ret = m_LType;
        return ret;
    }

    public void OnNewGem(string p_GemCode)
    {
        if (p_GemCode == C_GEM_R)
            m_RType++;
        else if (p_GemCode == C_GEM_M)
            m_MType++;
        else if (p_GemCode == C_GEM_S)
            m_SType++;
        else if (p_GemCode == C_GEM_F)
            m_FType++;
        else if (p_GemCode == C_GEM_L)
            m_LType++;
    }
    /// <summary>
    /// No floor here; OptionController checks for a count above zero before calling this.
    /// </summary>
    public void OnChangedGem(string p_GemCode)
    {
        if (p_GemCode == C_GEM_R)
            m_RType--;
        else if (p_GemCode == C_GEM_M)
            m_MType--;
        else if (p_GemCode == C_GEM_S)
            m_SType--;
        else if (p_GemCode == C_GEM_F)
            m_FType--;
        else if (p_GemCode == C_GEM_L)
            m_LType--;
    }
    /// <summary>
    /// R is applied independently of the others. Then at most one of S, L, F and M is chosen in
    /// that priority order, and each applied gem uses one unit.
    /// </summary>
    public void AnyGem()
    {
        if (m_RType > 0)
        {
            m_RType--;
            m_WeaponController.OnChange(C_GEM_R);
        }
        // Is there any ammo ?
        if (m_SType > 0)
        {
            m_SType--;
            m_WeaponController.OnChange(C_GEM_S);
        }
        else if (m_LType > 0)
        {
            m_LType--;
            m_WeaponController.OnChange(C_GEM_L);
        }
        else if (m_FType > 0)
        {
            m_FType--;
            m_WeaponController.OnChange(C_GEM_F);
        }
        else if (m_MType > 0)
        {
            m_MType--;
            m_WeaponController.OnChange(C_GEM_M);
        }
    }
}
