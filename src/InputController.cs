/*
 * Turns virtual-stick axes and two buttons into discrete events for
 * PlayerController.CheckJoyStick, but only while the game state is GAME_START. "Jump" maps to B
 * and "Fire2" maps to A, each with begin, end and press phases. The stick snaps to one of eight
 * directions. A change sends END for the old direction and then BEGIN for the new one, holding
 * sends PRESS every frame, and letting go sends END. A GameController must sit on the same object.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{   
    public const int JOYPAD_BEGIN = 1;
    public const int JOYPAD_END = 2;
    public const int JOYPAD_PRESS = 3;
    public const int JOYPAD_RELEASE = 0;

    public const int JOYPAD_PHASE = JOYPAD_PRESS;
    
	// NOTE: Do not change ordering!
	public const int JOYPAD_UP = 0;
    public const int JOYPAD_LEFT = 1;
    public const int JOYPAD_DOWN = 2;
    public const int JOYPAD_RIGHT = 3;
	public const int JOYPAD_RIGHTUP = 4;
	public const int JOYPAD_LEFTUP = 5;
	public const int JOYPAD_RIGHTDOWN = 6;
	public const int JOYPAD_LEFTDOWN = 7;
	public const int JOYPAD_A = 8;
    public const int JOYPAD_B = 9;

    public const int JOYPAD_NUM = 6;

    public const int JOYPAD_SIZE = 20;

    private int joypadSize;
    private Vector2[] directionalVectors;
    private const int JOYPAD_NONE = -1;
    private int m_CurrentVector;

    public PlayerController m_PlayerController;
    GameController m_GameController;

    // Use this for initialization
    void Start()
    {
        m_GameController = gameObject.GetComponent<GameController>();

		float diagSqrt2 = Mathf.Sqrt (0.5f);
		// The order must match the direction constants, because the chosen index is sent as the
		// direction code. The diagonals have unit length.
		directionalVectors = new Vector2[] {
			Vector2.up,
			Vector2.left,
			Vector2.down,
			Vector2.right,
			new Vector2 (diagSqrt2, diagSqrt2),
			new Vector2 (-diagSqrt2, diagSqrt2),
			new Vector2 (diagSqrt2, -diagSqrt2),
			new Vector2 (-diagSqrt2, -diagSqrt2)
		};

        m_CurrentVector = JOYPAD_NONE;
    }

    // Update is called once per frame
    void Update()
    {
        // While not playing, no END is sent, and m_CurrentVector keeps the direction that was
        // held.
        if (m_GameController.gameState != GameController.GAME_START)
            return;

        if (CnControls.CnInputManager.GetButtonDown("Jump"))
        {
            m_PlayerController.CheckJoyStick(JOYPAD_B, JOYPAD_BEGIN);
        }
        else if (CnControls.CnInputManager.GetButtonUp("Jump"))
        {
            m_PlayerController.CheckJoyStick(JOYPAD_B, JOYPAD_END);
        }
        else if (CnControls.CnInputManager.GetButton("Jump"))
        {
            m_PlayerController.CheckJoyStick(JOYPAD_B, JOYPAD_PRESS);
        }

        if (CnControls.CnInputManager.GetButtonDown("Fire2"))
        {
            m_PlayerController.CheckJoyStick(JOYPAD_A, JOYPAD_BEGIN);
        }
        else if (CnControls.CnInputManager.GetButtonUp("Fire2"))
        {
            m_PlayerController.CheckJoyStick(JOYPAD_A, JOYPAD_END);
        }
        else if (CnControls.CnInputManager.GetButton("Fire2"))
        {
            m_PlayerController.CheckJoyStick(JOYPAD_A, JOYPAD_PRESS);
        }

        Vector2 dir = new Vector2(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));

        // Dead zone: a squared length of 0.001 is a stick length of about 0.03.
        if (dir.sqrMagnitude > 0.001f)
        {
            int newVector = JOYPAD_UP;
            Vector2 newDirVector = directionalVectors[JOYPAD_UP];
            float newDot = Vector2.Dot(dir, newDirVector);
            for (int i = 1; i < directionalVectors.Length; i++)
            {
                // Diagonals are scaled by 0.9 so cardinal directions win near the boundaries. For
                // input (1, 0.5), right scores 1.0 and right-up scores about 0.95, so right wins.
                // For (1, 1), right-up scores about 1.27 and wins.
                float dot = Vector2.Dot(dir, directionalVectors[i]) * (i < JOYPAD_RIGHTUP ? 1.0f : 0.9f);
                if (dot > newDot)
                {
                    newDirVector = directionalVectors[i];
                    newVector = i;
                    newDot = dot;
                }
            }

            if (m_CurrentVector != newVector)
            {
                if (m_CurrentVector != JOYPAD_NONE)
                    m_PlayerController.CheckJoyStick(m_CurrentVector, JOYPAD_END);

                m_PlayerController.CheckJoyStick(newVector, JOYPAD_BEGIN);
                m_CurrentVector = newVector;
            }
            else
            {
                m_PlayerController.CheckJoyStick(m_CurrentVector, JOYPAD_PRESS);
            }

        }
        else
        {
            // END is sent only once, on the first frame after release.
            if (m_CurrentVector != JOYPAD_NONE)
                m_PlayerController.CheckJoyStick(m_CurrentVector, JOYPAD_END);
            m_CurrentVector = JOYPAD_NONE;
        }
    }

    private void OnTouch(int closestIndex, bool p_Touched)
    {
        Color color = Color.white;
        if (p_Touched)
            color = Color.grey;
    }
}
