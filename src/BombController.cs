/*
 * A falling bomb that explodes on contact. When it hits the player it spawns an explosion, reports
 * a hit through LifeController.OnCatchBullet and destroys itself. A non-floor collider explodes it
 * only if it moved downward since the previous frame, judged from the position Update records.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{
    LifeController m_LifeController;
    PictureController m_PictureController;
    Vector3 m_LastPost;
    // Use this for initialization
    void Start()
    {
        m_LifeController = GameObject.Find("GameView").GetComponent<LifeController>();
        m_PictureController = GameObject.Find("GameView").GetComponent<PictureController>();
    }

    // Update is called once per frame
    void Update()
    {
        m_LastPost = transform.position;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            m_PictureController.SpawnExpl((Vector2)transform.position);
            m_LifeController.OnCatchBullet();
            Destroy(this.gameObject);
        }
        else if (other.tag != "Floor")
        {
            if (m_LastPost.y > transform.position.y)
            {
                m_PictureController.SpawnExpl((Vector2)transform.position);
                Destroy(this.gameObject);
            }
        }
    }
}
