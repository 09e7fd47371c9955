/*
 * Enemy projectile: any trigger contact calls OnCatchBullet if the other collider is tagged
 * Player, then destroys the projectile unless m_IsDestroy is true.
 */
using UnityEngine;

public class EnemyFireController : MonoBehaviour
{
    LifeController m_LifeController;
    public bool m_IsDestroy;

    void Start()
    {
        m_LifeController = GameObject.Find("GameView").GetComponent<LifeController>();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            m_LifeController.OnCatchBullet();
        }
        if (!m_IsDestroy)
        {
            Destroy(gameObject);  
        }
    }
}
