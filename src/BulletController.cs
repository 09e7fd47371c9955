/*
 * Handles a bullet's trigger contacts: each tagged target is damaged or triggered by its own call,
 * and the bullet is destroyed once it has made m_Size contacts.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public int m_Power;
    public int m_Size;                                  // 当たるまで削らずインスタントに当たると消すようするため。

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag == "Bazoka")
        {
            other.GetComponent<EnemyController>().OnEnemyDead(m_Power);
        }
        else if (other.tag == "Sphere")
        {
            other.GetComponent<SphereController>().SpawnBulletType();
        }
        else if (other.tag == "Helicopter")
        {
            Debug.Log(other.tag);
            other.transform.SendMessage("OnEnemyDead",m_Power);
        }
        // Every contact uses up one unit of m_Size, even one with an untagged collider, so a value
        // of 1, 0 or less destroys the bullet on its first contact.
        m_Size--;
        if (m_Size <= 0)
        {
            Destroy(this.gameObject);
        }
    }

}
