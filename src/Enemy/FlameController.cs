/*
 * Plays a one-shot flame. Every m_FlameInterval / m_FlameSpeed seconds it steps to the next sprite
 * in m_FlameAnim, and after the last one it switches off its renderer and collider and stops
 * updating. While the flame is live, a player entering its trigger calls OnCatchBullet on the
 * LifeController found on GameView.
 */
using UnityEngine;

namespace Enemy
{
    public class FlameController : MonoBehaviour
    {
        LifeController m_LifeController;

        public float m_FlameSpeed;
        public float m_FlameInterval;
        private float m_FlameCounter;
        private int m_FlameState;
        private const int C_FLAME_LIVE = 1;
        private const int C_FLAME_EXPIRE = 2;

        public Sprite[] m_FlameAnim;
        private int m_FlameKey;

        void Start()
        {
            m_LifeController = GameObject.Find("GameView").GetComponent<LifeController>();

            m_FlameCounter = m_FlameInterval;
            m_FlameState = C_FLAME_LIVE;
        }

        void Update()
        {
            if (m_FlameState == C_FLAME_EXPIRE)
            {
                return;
            }
            m_FlameCounter -= m_FlameSpeed * Time.deltaTime;
            if (m_FlameCounter < 0.0f)
            {
                // The key starts at 0 and is advanced before use, so the first sprite assigned is
                // index 1. With 4 sprites, indices 1 to 3 are shown and the fourth tick expires
                // the flame.
                m_FlameKey++;
                if (m_FlameKey >= m_FlameAnim.Length)
                {
                    m_FlameKey = 0;
                    GetComponent<BoxCollider2D>().enabled = false;
                    GetComponent<SpriteRenderer>().enabled = false;
                    m_FlameState = C_FLAME_EXPIRE;
                }
                else
                {
                    GetComponent<SpriteRenderer>().sprite = m_FlameAnim[m_FlameKey];
                    m_FlameCounter = m_FlameInterval;
                }
            }
        }
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Player" && m_FlameState == C_FLAME_LIVE)
            {
                m_LifeController.OnCatchBullet();
            }
        }
    }
}
