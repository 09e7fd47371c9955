/*
 * Pickup launched from a hit orb that applies its effect when the player touches it, then destroys
 * itself. m_BulletCode picks the effect: "B" calls OnPlayerBlind, "H" adds a life, "K" clears
 * enemies in the stage view chosen by m_TargetStage, and any other code goes to the weapon
 * controller as the new bullet type. Its second collider stays off while the gem rises and is
 * enabled once it starts to fall.
 */
using UnityEngine;

public class GemController : MonoBehaviour
{
    public string m_BulletCode;

    private const float m_BulletSpeed = 1.5f;

    private WeaponController m_WeaponController;

    private SoundController m_SoundController;

    private PlayerController m_PlayerController;

    private LifeController m_LifeController;

    /// <summary>
    /// Values 1 to 10 pick the stage controller a "K" gem clears; any other value plays the sound
    /// but clears nothing.
    /// </summary>
    public int m_TargetStage;

    /// <summary>
    /// Height on the previous frame, compared in Update to detect when the fall begins.
    /// </summary>
    private float m_PrevPost;

    private bool m_Land;

    private void Start()
    {
        // Relies on scene objects named PlayerView, SoundView and GameView holding these
        // components.
        this.m_WeaponController = GameObject.Find("PlayerView").GetComponent<WeaponController>();
        this.m_PlayerController = GameObject.Find("PlayerView").GetComponent<PlayerController>();
        this.m_SoundController = GameObject.Find("SoundView").GetComponent<SoundController>();
        this.m_LifeController = GameObject.Find("GameView").GetComponent<LifeController>();
        // The object needs at least two Collider2D components; the one at index 1 is held off
        // while rising.
        base.GetComponents<Collider2D>()[1].enabled = false;
        this.m_PrevPost = base.transform.position.y;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            switch (this.m_BulletCode)
            {
                case "B":
                    this.m_SoundController.PickUpGem();
                    this.m_PlayerController.OnPlayerBlind();
                    break;
                case "H":
                    this.m_SoundController.AddLife();
                    this.m_LifeController.OnGemCollect();
                    break;
                case "K":
                    this.m_SoundController.EnemyClear();
                    // Each stage number maps to a named view object and its controller; 10 is the
                    // TurbinView handled by TurbinController.
                    if (this.m_TargetStage == LevelController.C_STAGE_ISLAND)
                    {
                        GameObject.Find("StageView").GetComponent<Island.StageController>().OnEnemyClear();
                    }
                    else if (this.m_TargetStage == LevelController.C_STAGE_CITY)
                    {
                        GameObject.Find("CityView").GetComponent<City.CityController>().OnEnemyClear();
                    }
                    else if (this.m_TargetStage == LevelController.C_STAGE_ENERGY)
                    {
                        GameObject.Find("EnergyView").GetComponent<Energy.EnergyController>().OnEnemyClear();
                    }
                    else if (this.m_TargetStage == LevelController.C_STAGE_SNOW)
                    {
                        GameObject.Find("SnowView").GetComponent<Snow.SnowController>().OnEnemyClear();
                    }
                    else if (this.m_TargetStage == LevelController.C_STAGE_SHIP)
                    {
                        GameObject.Find("ShipView").GetComponent<Ship.ShipController>().OnEnemyClear();
                    }
                    else if (this.m_TargetStage == LevelController.C_STAGE_JUNGLE)
                    {
                        GameObject.Find("JungleView").GetComponent<Jungle.JungleController>().OnEnemyClear();
                    }
                    else if (this.m_TargetStage == LevelController.C_STAGE_HANGAR)
                    {
                        GameObject.Find("HangarView").GetComponent<Hangar.HangarController>().OnEnemyClear();
                    }
                    else if (this.m_TargetStage == LevelController.C_STAGE_SKYFALL)
                    {
                        GameObject.Find("SkyfallView").GetComponent<Skyfall.SkyfallController>().OnEnemyClear();
                    }
                    else if (this.m_TargetStage == LevelController.C_STAGE_ROYALTY)
                    {
                        GameObject.Find("RoyaltyView").GetComponent<Royalty.RoyaltyController>().OnEnemyClear();
                    }
                    else if (this.m_TargetStage == LevelController.C_STAGE_TURBIN)
                    {
                        GameObject.Find("TurbinView").GetComponent<Turbin.TurbinController>().OnEnemyClear();
                    }
                    break;
                default:
                    this.m_SoundController.PickUpGem();
                    this.m_WeaponController.OnChange(this.m_BulletCode);
                    break;
            }
            // The gem is used up on any player contact, whatever its code.
            Object.Destroy(base.gameObject);
        }
    }

    private void Update()
    {
        if (!this.m_Land)
        {
            // The first frame lower than the one before enables the collider, and m_Land ends
            // further checks for good.
            if (this.m_PrevPost > base.transform.position.y)
            {
                base.GetComponents<Collider2D>()[1].enabled = true;
                this.m_Land = true;
                return;
            }
            this.m_PrevPost = base.transform.position.y;
        }
    }
}
