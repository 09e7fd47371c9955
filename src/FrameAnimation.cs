/*
 * Plays a sprite flipbook on this object's SpriteRenderer and falls back to a rest sprite when
 * playback is switched off. With m_Motion set, it also moves m_Body up or down by the change in
 * sprite height between shown frames, so the body tracks the frame size. Start must run first,
 * because it clears the frame index and records the rest sprite's height as the starting baseline.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrameAnimation : MonoBehaviour
{
    public bool m_Enable = true;
    public float m_Speed;
    /// <summary>
    /// Accumulated game time scaled by m_Speed; a frame advances once it exceeds m_Interval.
    /// </summary>
    private float m_Counter;

    public float m_Interval;
    public bool m_Loop = true;

    public int m_Key;

    public Sprite[] m_Frame;
    public Sprite m_IdleFrame;
    public bool m_Motion;

    private float[] m_FootSize;
    private float m_LastSize;
    public Transform m_Body;

    // Use this for initialization
    void Start()
    {
        m_Key = -1;
        if (m_Motion)
        {
            m_FootSize = new float[m_Frame.Length];
            m_LastSize = m_IdleFrame.bounds.size.y;
            for (int x = 0; x < m_FootSize.Length; x++)
                m_FootSize[x] = m_Frame[x].bounds.size.y - m_LastSize;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Enable)
        {
            m_Counter += Time.deltaTime * m_Speed;
            // Resetting to zero drops any overshoot. With m_Speed 2 and m_Interval 1, each frame
            // lasts a little over half a second.
            if (m_Counter > m_Interval)
            {
                m_Counter = 0;
                m_Key++;
                if (m_Key == m_Frame.Length)
                {
                    if (m_Loop) m_Key = 0;
                    else
                    {
                        // A non-looping run ends with the key already at -1, so the restore branch
                        // below never fires and the last frame stays on screen.
                        m_Key = -1;
                        m_Enable = false;
                    }
                }
                if (m_Enable)
                {
                    GetComponent<SpriteRenderer>().sprite = m_Frame[m_Key];
                    if (m_Motion)
                    { 
                        float fNextSize = m_Frame[m_Key].bounds.size.y;
                        Vector3 player_pos = m_Body.position;
                        player_pos.y += fNextSize - m_LastSize;
              
                        m_Body.position = player_pos;
                        m_LastSize = fNextSize;
                    }
                }
            }
        }
        else if (m_Key != -1)
        {
            // Reached once after m_Enable is cleared from outside mid-playback. The body shifts by
            // the height difference back to the rest sprite.
            if (m_Motion)
            { 
                float fNextSize = m_IdleFrame.bounds.size.y;
                Vector3 player_pos = m_Body.position;
                player_pos.y += fNextSize - m_LastSize;
              
                m_Body.position = player_pos;
                m_LastSize = fNextSize;
            }

            GetComponent<SpriteRenderer>().sprite = m_IdleFrame;
            m_Key = -1;
        }
    }
}
