/*
 * Plays m_Anims once as a flip-book on the SpriteRenderer, then destroys the object. Time scaled
 * by m_Speed builds until it passes m_Tick, so m_Tick 0.1 with m_Speed 2 shows a new frame about
 * every 0.05 seconds; overshoot is dropped when the timer resets.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{
    public Sprite[] m_Anims;

    public float m_Tick;

    public float m_Speed;

    private int m_Key;

    private float m_Time;

    private void Start()
    {
        this.m_Key = 0;
        base.GetComponent<SpriteRenderer>().sprite = this.m_Anims[this.m_Key];
        this.m_Time = 0f;
    }

    private void Update()
    {
        this.m_Time += Time.deltaTime * this.m_Speed;
        if (this.m_Time > this.m_Tick)
        {
            this.m_Key++;
            if (this.m_Key == this.m_Anims.Length)
            {
                Object.Destroy(base.gameObject);
            }
            else
            {
                base.GetComponent<SpriteRenderer>().sprite = this.m_Anims[this.m_Key];
                this.m_Time = 0f;
            }
        }
    }
}
