/*
 * Runs the pre-stage shop. It cycles through five weapon types, spends saved cash on units of the
 * shown type with its price doubling after each purchase, and adds cash when a rewarded ad
 * completes. Start zeroes the static amounts. Start_Click saves the cash left and copies the
 * bought counts into those statics, which GameController.Start reads once the game scene has
 * loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuideController : MonoBehaviour
{
    public LevelController m_LevelController;
    public Text m_LabelLevel;
    public Text m_LabelCash;
    /// <summary>
    /// Parallel arrays indexed by m_BulletIndex. m_BulletFig needs the same five entries, since
    /// Move_Click wraps on its length.
    /// </summary>
    string[] m_BulletTag = new string[5] { "S", "L", "F", "M", "R" };
    string[] m_BulletName = new string[5] { "S SPREAD", "L LASER", "F FIRE BALL", "M MACHINE", "R RAPID FIRE" };
    int[] m_BulletPrice = new int[5] { 5, 3, 3, 1, 1 };
    int[] m_BulletBought = new int[5];

    int m_GameStage;
    int m_CashAmt;
    public Text m_LabelBullet;
    public Text m_LabelBought;
    public static int m_SAmt;
    public static int m_RAmt;
    public static int m_FAmt;
    public static int m_LAmt;
    public static int m_MAmt;
    public Text m_LabelPrice;
    public Button buttonReward;
    public SoundSettings m_SoundSettings;

    public Sprite[] m_BulletFig;
    public Image m_ImageBullet;
    int m_BulletIndex;
    public GameObject m_PanelAlert;

    // Use this for initialization
    void Start()
    {
        m_LabelBullet.text = m_BulletName[m_BulletIndex];
        m_LabelPrice.text = m_BulletPrice[m_BulletIndex].ToString();
        m_ImageBullet.sprite = m_BulletFig[m_BulletIndex];

        int m_GameLevel = PlayerPrefs.GetInt("Level", 1) - 1;
        m_SAmt = 0;
        m_RAmt = 0;
        m_FAmt = 0;
        m_LAmt = 0;
        m_MAmt = 0;

        m_CashAmt = PlayerPrefs.GetInt("Cash", 0);
        m_LabelCash.text = m_CashAmt.ToString();

        m_GameStage = m_LevelController.StageLevel();
        m_LabelLevel.text = "STAGE " + PlayerPrefs.GetInt("Level", 1).ToString();
        buttonReward.gameObject.SetActive(CustomAds.isRewardLoaded());

    }

    public void Move_Click(int p_MoveIndex)
    {
        m_SoundSettings.PlayBtnClick();
        m_BulletIndex += p_MoveIndex;
        // The wrap expects p_MoveIndex to be 1 or -1: one step past the end returns to 0, and one
        // step before 0 goes to the last entry.
        if (m_BulletFig.Length == m_BulletIndex)
            m_BulletIndex = 0;
        else if (m_BulletIndex == -1)
            m_BulletIndex = m_BulletFig.Length - 1;
        m_LabelBullet.text = m_BulletName[m_BulletIndex];
        m_LabelPrice.text = m_BulletPrice[m_BulletIndex].ToString();
        m_ImageBullet.sprite = m_BulletFig[m_BulletIndex];
        m_LabelBought.text = m_BulletBought[m_BulletIndex].ToString();
    }

    private void Update()
    {
        if (CustomAds.isRewardComplete)
        {
            CustomAds.isRewardComplete = false;
            // This changes only the in-memory balance; it is written to PlayerPrefs only by
            // Start_Click.
            m_CashAmt += 3;
            m_LabelCash.text = m_CashAmt.ToString();
            
        }
    }

    public void Reward_Click()
    {
        m_SoundSettings.PlayBtnClick();
        CustomAds.showRewardedVideo();
    }

    public void Start_Click()
    {
        m_SoundSettings.PlayBtnClick();
        // This is the only place cash is saved. Home_Click leaves without writing, so spending and
        // rewards in that visit are not kept.
        PlayerPrefs.SetInt("Cash", m_CashAmt);
        string l_sceneName = m_LevelController.GameScene(m_GameStage);
        // Amounts are matched by letter, so the order of m_BulletTag does not have to follow the
        // static fields.
        for (int x = 0; x < m_BulletTag.Length; x++)
        {
            switch (m_BulletTag[x])
            {
                case "S":
                    m_SAmt = m_BulletBought[x];
                    break;
                case "R":
                    m_RAmt = m_BulletBought[x];
                    break;
                case "L":
                    m_LAmt = m_BulletBought[x];
                    break;
                case "F":
                    m_FAmt = m_BulletBought[x];
                    break;
                case "M":
                    m_MAmt = m_BulletBought[x];
                    break;
            }
        }
        CustomAds.RequestInterstitial();
        SceneManager.LoadScene(l_sceneName);

    }

    int NewPrice(int p_LastPrice)
    { 
        return p_LastPrice * 2;
    }
    int OldPrice(int p_LastPrice) 
    {
        return p_LastPrice / 2;
    }

    public void Buy_Click()
    {
        m_SoundSettings.PlayBtnClick();
        // Each purchase doubles the price. Three S units cost 5, 10 and 20, a total of 35.
        if (m_CashAmt < m_BulletPrice[m_BulletIndex])
        {
            m_PanelAlert.SetActive(true);
        }
        else
        {
            m_CashAmt -= m_BulletPrice[m_BulletIndex];
            m_LabelCash.text = m_CashAmt.ToString();

            m_BulletPrice[m_BulletIndex] = NewPrice(m_BulletPrice[m_BulletIndex]);
            m_LabelPrice.text = m_BulletPrice[m_BulletIndex].ToString();

            m_BulletBought[m_BulletIndex]++;
            m_LabelBought.text = m_BulletBought[m_BulletIndex].ToString();
        }
    }

    public void Home_Click()
    {
        m_SoundSettings.PlayBtnClick();
        SceneManager.LoadScene("LaunchGame");
    }
}
