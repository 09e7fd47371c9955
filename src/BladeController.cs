/*
 * A trigger hazard: when the player touches it, it reports a hit through GameView's LifeController
 * and starts its frame animation.
 */
using UnityEngine;

public class BladeController : MonoBehaviour
{
    LifeController m_LifeController;
    public FrameAnimation m_AnimController;
    // Use this for initialization
    void Start()
    {
        m_LifeController = GameObject.Find("GameView").GetComponent<LifeController>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            m_LifeController.OnCatchBullet();
            m_AnimController.m_Enable = true;
        }
    }
}
