/*
 * Runs the player's gun as a three-state cycle. Update counts down a cooldown in C_FIRE_HOLD,
 * OnFire turns C_FIRE_START into a burst in C_FIRE_CONT, and OnBullet spawns bullets at a set
 * spacing until the burst is used up and the cycle returns to hold. Direction and muzzle come from
 * PlayerController's pose, aim and facing, while the current letter weapon (N, M, F, L, S) sets
 * sound, burst size, spawn pattern and power. OnChange and OnRestore apply pickups and pass any
 * weapon not kept to GameController.OnNewGem.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public float speedBullet;

    /// <summary>
    /// Bullet prefabs, indexed by the FIRE_*TYPE value held in m_BulletIndex. Only indexes 0 to 4
    /// are spawned.
    /// </summary>
    public GameObject[] m_BulletType;
    public int m_BulletIndex;

    const int C_POWER_1X = 1;
    const int C_POWER_2X = 3;
    const int C_POWER_4X = 4;

    /// <summary>
    /// Power written into each spawned BulletController. It stays 0 until BulletChange, OnRestore
    /// or OnReset sets it.
    /// </summary>
    int m_FirePower;

    public const int FIRE_NTYPE = 0;
    public const int FIRE_MTYPE = 1;
    public const int FIRE_FTYPE = 2;
    public const int FIRE_LTYPE = 3;
    public const int FIRE_STYPE = 4;
    public const int FIRE_RTYPE = 11;
    public const int FIRE_BTYPE = 12;

    public const float C_SPEED_1X = 1.0f;
    public const float C_SPEED_2X = 2.0f;

    const int C_FIRE_BAND_4X = 4;
    const int C_FIRE_BAND_2X = 2;
    const int C_FIRE_BAND_1X = 1;
    /// <summary>
    /// Multiplies the cooldown rate in Update. An "R" pickup raises it from C_SPEED_1X to
    /// C_SPEED_2X.
    /// </summary>
    public float m_BulletSpeed;

    public SoundController m_SoundController;
    public PlayerController m_PlayerController;
    public GameController m_GameController;
    public Transform m_TrashView;

    /// <summary>
    /// m_FireCounter times the pause between bursts, m_FireFreqCounter times the gap between shots
    /// in a burst, and m_FireSizeCounter holds the shots left in the burst.
    /// </summary>
    public float m_FireSpeed;
    public float m_FireInterval;
    float m_FireCounter;
    public float m_FireFreqInterval;
    float m_FireFreqCounter;
    int m_FireSizeCounter;

    public int m_FireState;
    public const int C_FIRE_HOLD = 1;
    public const int C_FIRE_START = 2;
    public const int C_FIRE_CONT = 3;

    const int C_LTYPE_SIZE_8X = 8;
    const int C_NTYPE_SIZE_1X = 1;

    public bool m_AutoFire;
    /// <summary>
    /// True from the start of a burst until it ends. PlayerController copies it into the shoot
    /// animations' m_Enable.
    /// </summary>
    public bool m_ShootState;

    /// <summary>
    /// The armour blink count. PlayerController sets it and spends it.
    /// </summary>
    public int m_BlindTime;

    public Transform m_ShootIdleStand;
    public Transform m_ShootRunMoveUp;
    public Transform m_ShootRunMoveDown;
    public Transform m_ShootLandStand;
    public Transform m_ShootJump;
    public Transform m_ShootIdleStandUp;
    public Transform m_ShootIdleStandDown;
    public Transform m_ShootSwimStand;
    public Transform m_ShootSwimStandUp;
    public Transform m_ShootSwimMoveUp;

    /// <summary>
    /// Auto-fire is on unless the stored "Fire" preference is something other than 1. The first
    /// burst waits one full cooldown.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("Fire", 1) == 1)
            m_AutoFire = true;

        m_FireCounter = m_FireInterval;
        m_FireState = C_FIRE_HOLD;
    }

    /// <summary>
    /// For any code but "R", this first hands the current letter weapon back to GameController as a
    /// gem and drops to N with base power. OnChange then treats the new code as a pickup from
    /// scratch.
    /// </summary>
    public void OnRestore(string p_FireCode)
    {
        if(p_FireCode != "R")
        {
            switch (m_BulletIndex)
            {
                case FIRE_MTYPE:
                    m_GameController.OnNewGem("M");
                    break;
                case FIRE_FTYPE:
                    m_GameController.OnNewGem("F");
                    break;
                case FIRE_LTYPE:
                    m_GameController.OnNewGem("L");
                    break;
                case FIRE_STYPE:
                    m_GameController.OnNewGem("S");
                    break;
                default:
                    break;
            }

            m_BulletIndex = FIRE_NTYPE;
            m_FirePower = C_POWER_1X;
        }
        OnChange(p_FireCode);
    }

    /// <summary>
    /// Unknown codes, including "N" and "R", leave both the weapon and its power unchanged.
    /// </summary>
    private void BulletChange(string p_FireCode)
    {
        switch(p_FireCode)
        {
            case "M":
                m_BulletIndex = FIRE_MTYPE;
                m_FirePower = C_POWER_2X;
                break;
            case "F":
                m_BulletIndex = FIRE_FTYPE;
                m_FirePower = C_POWER_2X;
                break;
            case "L":
                m_BulletIndex = FIRE_LTYPE;
                m_FirePower = C_POWER_4X;
                break;
            case "S":
                m_BulletIndex = FIRE_STYPE;
                m_FirePower = C_POWER_2X;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Weapons rank N, M, F, L, S. A higher letter replaces the current one, and the old letter
    /// goes to OnNewGem; an equal or lower letter goes to OnNewGem itself and the weapon stays.
    /// Example: holding F, an "M" pickup keeps F and calls OnNewGem("M"), while "L" switches to L
    /// and calls OnNewGem("F").
    /// </summary>
    public void OnChange(string p_FireCode)
    {
        if(p_FireCode != "R")
        {
            if(m_BulletIndex == FIRE_NTYPE)
                BulletChange(p_FireCode);
            else
            {
                if (m_BulletIndex == FIRE_MTYPE)
                {
                    if ((p_FireCode == "F") || (p_FireCode == "L") || (p_FireCode == "S"))
                    {
                        BulletChange(p_FireCode);
                        m_GameController.OnNewGem("M");
                    }
                    else
                        m_GameController.OnNewGem(p_FireCode);
                }
                else
                {
                    if (m_BulletIndex == FIRE_FTYPE)
                    {
                        if ((p_FireCode == "L") || (p_FireCode == "S"))
                        {
                            BulletChange(p_FireCode);
                            m_GameController.OnNewGem("F");
                        }
                        else
                            m_GameController.OnNewGem(p_FireCode);
                    }
                    else
                    {
                        if (m_BulletIndex == FIRE_LTYPE && p_FireCode == "S")
                        {
                            BulletChange(p_FireCode);
                            m_GameController.OnNewGem("L");
                        }
                        else
                        {
                            m_GameController.OnNewGem(p_FireCode);
                        }
                    }
                }
            }
        }
        else if(p_FireCode == "R")
        {
            // The first "R" doubles the cooldown rate. Any later "R" is passed on to OnNewGem.
            if(m_BulletSpeed < C_SPEED_2X)
            {
                m_BulletSpeed = C_SPEED_2X;
                Debug.Log(p_FireCode);
            }
            else
            {
                m_GameController.OnNewGem(p_FireCode);
            }
        }

        // Zeroing the shots left ends any running burst. Its next tick takes the count below zero
        // and returns to hold without spawning.
        m_FireSizeCounter = 0;
    }

    /// <summary>
    /// Returns to N with base cooldown rate and base power.
    /// </summary>
    public void OnReset()
    {
        m_BulletIndex = FIRE_NTYPE;
        m_BulletSpeed = C_SPEED_1X;
        m_FirePower = C_POWER_1X;
    }

    /// <summary>
    /// Example: m_FireInterval 1, m_FireSpeed 2 and m_BulletSpeed 1 give a 0.5 second hold, or 0.25
    /// seconds after "R". C_FIRE_START then waits until OnFire is called, either every frame by
    /// auto-fire or by input.
    /// </summary>
    void Update()
    {
        if(m_FireState == C_FIRE_HOLD)
        {
            m_FireCounter -= Time.deltaTime * m_FireSpeed * m_BulletSpeed;
            if (m_FireCounter < 0)
            {
                m_FireState = C_FIRE_START;
                m_FireCounter = m_FireInterval;
            }
        }
        else if(m_FireState == C_FIRE_CONT)
        {
            OnBullet();
        }

        if(m_AutoFire)
            OnFire();
    }

    /// <summary>
    /// Takes effect only in C_FIRE_START, so calls during hold or during a burst are ignored. It
    /// also refuses outside GAME_START, when the player is dead, and when swimming with a downward
    /// aim.
    /// </summary>
    public void OnFire()
    {
        if (m_GameController.gameState != GameController.GAME_START)
            return;

        if ((m_PlayerController.m_AnimState == PlayerController.C_PLAYER_SWIM) && ((m_PlayerController.m_ShootState == PlayerController.C_SHOOT_STANDDOWN) || (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_MOVEDOWN)))
            return;
        else if (m_PlayerController.m_AnimState == PlayerController.C_PLAYER_DEAD)
            return;

        if (m_FireState == C_FIRE_START)
        {
            m_ShootState = true;
            m_FireState = C_FIRE_CONT;
            // Burst sizes: N and M fire C_FIRE_BAND_4X shots, while F, L and S fire one.
            if (m_BulletIndex == FIRE_MTYPE)
            {
                m_SoundController.PlayFireMType();
                m_FireSizeCounter = C_FIRE_BAND_4X;
            }
            else if (m_BulletIndex == FIRE_FTYPE)
            {
                m_SoundController.PlayFireFType();
                m_FireSizeCounter = C_FIRE_BAND_1X;
            }
            else if (m_BulletIndex == FIRE_LTYPE)
            {
                m_SoundController.PlayFireLType();
                m_FireSizeCounter = C_FIRE_BAND_1X;
            }
            else if (m_BulletIndex == FIRE_STYPE)
            {
                m_SoundController.PlayFireSType();
                m_FireSizeCounter = C_FIRE_BAND_1X;
            }
            else
            {
                m_SoundController.PlayFire();
                m_FireSizeCounter = C_FIRE_BAND_4X;
            }
            // A value of -1 makes OnBullet fire the first shot on its next call, instead of
            // waiting a full gap.
            m_FireFreqCounter = -1;
        }
    }

    /// <summary>
    /// Runs down the shot gap, which passes more slowly for S and L (0.75) and F (0.5). Each time
    /// the gap expires one shot is spent. Example for a burst of 4: the count goes 3, 2, 1, 0 with
    /// a shot each time, and then -1 ends the burst.
    /// </summary>
    private void OnBullet()
    {
        float angle;
        float tmpAngle;
        float speedX = 1;
        if ((m_BulletIndex == FIRE_STYPE) || (m_BulletIndex == FIRE_LTYPE))
            speedX = 0.75f;
        else if (m_BulletIndex == FIRE_FTYPE)
            speedX = 0.5f;

        m_FireFreqCounter -= Time.deltaTime * m_FireSpeed * speedX;
        if (m_FireFreqCounter <= 0)
        {
            m_FireSizeCounter--;
            if (m_FireSizeCounter < 0)
            {
                m_ShootState = false;
                m_FireState = C_FIRE_HOLD;
            }
            else
            {
                m_FireFreqCounter = m_FireFreqInterval;
                // By default the shot goes level in the facing direction from the standing muzzle.
                // The branches below override this for each pose and aim, and combinations without
                // a branch keep the default.
                Vector3 shootPos = m_ShootIdleStand.position;
                Vector2 vecBullet = new Vector2(1, 0);
                if (m_PlayerController.m_MoveDirect == PlayerController.C_MOVE_LEFT)
                    vecBullet.x = -1;

                if (m_PlayerController.m_AnimState == PlayerController.C_PLAYER_IDLE)
                {
                    if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_STANDUP)
                    {
                        vecBullet.y = 1;
                        vecBullet.x = 0;
                        shootPos = m_ShootIdleStandUp.position;
                    }
                }
                else if (m_PlayerController.m_AnimState == PlayerController.C_PLAYER_RUN)
                {
                    if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_MOVEUP)
                    {
                        vecBullet.y = 1;
                        // Diagonals are scaled by √2/2 so their length stays 1. For example, (1,
                        // 1) becomes about (0.707, 0.707), which keeps bullet speed equal in every
                        // direction.
                        vecBullet *= Mathf.Sqrt(2) / 2;
                        shootPos = m_ShootRunMoveUp.position;
                    }
                    else if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_MOVEDOWN)
                    {
                        vecBullet.y = -1;
                        vecBullet *= Mathf.Sqrt(2) / 2;
                        shootPos = m_ShootRunMoveDown.position;
                    }
                }
                else if (m_PlayerController.m_AnimState == PlayerController.C_PLAYER_SWIM)
                {
                    if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_MOVEUP)
                    {
                        vecBullet.y = 1;
                        vecBullet *= Mathf.Sqrt(2) / 2;
                        shootPos = m_ShootSwimMoveUp.position;
                    }
                    else if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_STANDUP)
                    {
                        vecBullet.y = 1;
                        vecBullet.x = 0;
                        shootPos = m_ShootSwimStandUp.position;
                    }
                    else if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_STAND)
                    {
                        shootPos = m_ShootSwimStand.position;
                    }
                }
                else if (m_PlayerController.m_AnimState == PlayerController.C_PLAYER_LAND)
                {
                    // The prone pose always shoots level from the prone muzzle.
                    shootPos = m_ShootLandStand.position;
                }
                else if (m_PlayerController.m_AnimState == PlayerController.C_PLAYER_JUMP)
                {
                    if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_MOVEUP)
                    {
                        vecBullet.y = 1;
                        vecBullet *= Mathf.Sqrt(2) / 2;
                        shootPos = m_ShootRunMoveUp.position;
                    }
                    else if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_MOVEDOWN)
                    {
                        vecBullet.y = -1;
                        vecBullet *= Mathf.Sqrt(2) / 2;
                        shootPos = m_ShootRunMoveDown.position;
                    }
                    else if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_STANDUP)
                    {
                        vecBullet.y = 1;
                        vecBullet.x = 0;
                        shootPos = m_ShootIdleStandUp.position;
                    }
                    else if (m_PlayerController.m_ShootState == PlayerController.C_SHOOT_STANDDOWN)
                    {
                        vecBullet.y = -1;
                        vecBullet.x = 0;
                        shootPos = m_ShootIdleStandDown.position;
                    }
                }

                if ((m_BulletIndex == FIRE_MTYPE) || (m_BulletIndex == FIRE_NTYPE))
                {
                    // N and M spawn a single bullet moving at speedBullet along the direction.
                    GameObject bullet = Instantiate(m_BulletType[m_BulletIndex], shootPos, Quaternion.identity);
                    bullet.GetComponent<Rigidbody2D>().velocity = speedBullet * vecBullet;
                    bullet.GetComponent<BulletController>().m_Power = m_FirePower;
                    bullet.GetComponent<BulletController>().m_Size = C_NTYPE_SIZE_1X;
                    // Spawned bullets are placed under m_TrashView.
                    bullet.transform.parent = m_TrashView;
                }
                else if (m_BulletIndex == FIRE_LTYPE)
                {
                    GameObject bullet = Instantiate(m_BulletType[m_BulletIndex], shootPos, Quaternion.identity);
                    // Turns the L sprite to face its flight. acos of x gives 0 to 180 degrees,
                    // which is negated when aiming down. Example: (0.707, -0.707) gives -45, and
                    // (-1, 0) gives 180.
                    tmpAngle = Mathf.Rad2Deg * Mathf.Acos(vecBullet.x);
                    if (vecBullet.y < 0)
                        tmpAngle = -tmpAngle;
                    bullet.transform.Rotate(0, 0, tmpAngle);
                    bullet.GetComponent<Rigidbody2D>().velocity = speedBullet * vecBullet;
                    bullet.GetComponent<BulletController>().m_Power = m_FirePower;
                    bullet.GetComponent<BulletController>().m_Size = C_LTYPE_SIZE_8X;
                    bullet.transform.parent = m_TrashView;
                }
                else if (m_BulletIndex == FIRE_FTYPE)
                {
                    GameObject bullet = Instantiate(m_BulletType[m_BulletIndex], shootPos, Quaternion.identity);
                    // F flies at 0.75 of the normal speed and spins with a torque whose sign
                    // follows facing. Power and size are set on the first three children, so the
                    // prefab needs at least three children with a BulletController.
                    bullet.GetComponent<Rigidbody2D>().velocity = 0.75f * speedBullet * vecBullet;
                    float tmpTorque = -1000;
                    if (vecBullet.x < 0)
                        tmpTorque = -tmpTorque;
                    bullet.GetComponent<Rigidbody2D>().AddTorque(tmpTorque);
                    for (int i = 0; i < 3; i++)
                    {
                        bullet.transform.GetChild(i).GetComponent<BulletController>().m_Power = m_FirePower;
                        bullet.transform.GetChild(i).GetComponent<BulletController>().m_Size = C_NTYPE_SIZE_1X;
                        bullet.transform.parent = m_TrashView;
                    }
                }
                else if (m_BulletIndex == FIRE_STYPE)
                {
                    // S fans five shots from 30° below the aim to 30° above it in 15° steps.
                    // Example facing right and level: -30, -15, 0, 15 and 30 degrees. Each
                    // direction is rebuilt from cos and sin, so it has unit length.
                    tmpAngle = Mathf.Rad2Deg * Mathf.Acos(vecBullet.x);
                    if (vecBullet.y < 0)
                        tmpAngle = -tmpAngle;
                    tmpAngle -= 30;

                    for (int i = 0; i < 5; i++)
                    {
                        angle = tmpAngle * Mathf.Deg2Rad;
                        vecBullet = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                        GameObject bullet = Instantiate(m_BulletType[m_BulletIndex], shootPos, Quaternion.identity);
                        bullet.GetComponent<Rigidbody2D>().velocity = speedBullet * vecBullet;
                        tmpAngle += 15;
                        bullet.GetComponent<BulletController>().m_Power = m_FirePower;
                        bullet.GetComponent<BulletController>().m_Size = C_NTYPE_SIZE_1X;
                        bullet.transform.parent = m_TrashView;
                    }
                }
            }
        }
    }
}
