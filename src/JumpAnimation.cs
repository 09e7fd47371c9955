/*
 * Plays a sprite sequence once when Jump is called, moving one frame forward in FixedUpdate each
 * time the speed-scaled counter passes m_Interval, then stops.
 */
using UnityEngine;

public class JumpAnimation : MonoBehaviour
{
    public float m_Speed;
    float m_Counter;
    public float m_Interval;
    int m_Key;

    public Sprite[] m_Frame;
    bool m_Enable;

    public void Jump()
    {
        m_Key = 0;
        m_Enable = true;

        this.GetComponent<SpriteRenderer>().sprite = m_Frame[m_Key];
    }

    private void FixedUpdate()
    {
        if (m_Enable)
        {
            m_Counter += Time.fixedDeltaTime * m_Speed;
            if (m_Counter > m_Interval)
            {
                m_Counter = 0.0f;
                m_Key++;
                // Playback is turned off before the index is used, so the last frame stays on
                // screen and m_Frame[m_Frame.Length] is never read.
                if (m_Key == m_Frame.Length)
                {
                    m_Enable = false;
                }
                if (m_Enable)
                {
                    this.GetComponent<SpriteRenderer>().sprite = m_Frame[m_Key];
                }
            }
        }

    }
}
