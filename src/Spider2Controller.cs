/*
 * Drives a spider that periodically turns and launches at the player, or at a random point inside
 * its web's bounds when the player is horizontally outside them. Update counts down and calls
 * FaceAngle, which sets rotation and velocity.
 */
using UnityEngine;
using Enemy;

public class Spider2Controller : MonoBehaviour {
    public EnemyController m_EnemyController;
    public float m_Force;
    public float m_MoveInterval;
    public float m_MoveSpeed;
    float m_MoveCounter;
    public Transform m_TopLeft, m_BottomRight;

    void Start () {
        m_EnemyController.m_EnemyState = EnemyController.C_ENEMY_MOVE;
        // Replaces any inspector-assigned corners, so the parent object must carry a
        // WebController.
        m_TopLeft = transform.parent.GetComponent<WebController> ().m_TopLeft;
        m_BottomRight = transform.parent.GetComponent<WebController> ().m_BottomRight;
        m_MoveCounter = m_MoveInterval;
    }

    void Update () {
        if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_DEAD) {
            return;
        }
        if (m_EnemyController.m_EnemyState == EnemyController.C_ENEMY_MOVE) {
            // The counter drops by m_MoveSpeed per second, so a lunge comes every m_MoveInterval /
            // m_MoveSpeed seconds, e.g. 2 / 4 = 0.5 s.
            m_MoveCounter -= Time.deltaTime * m_MoveSpeed;
            if (m_MoveCounter < 0) {
                FaceAngle ();
                m_MoveCounter = m_MoveInterval;
            }
        }
    }

    void FaceAngle () {
        Vector2 normalizedVec = new Vector2 (transform.position.x, transform.position.y);
        Vector2 playerPost = new Vector2 (m_EnemyController.m_PlayerPost.position.x, m_EnemyController.m_PlayerPost.position.y);
        if (playerPost.x < m_TopLeft.position.x || playerPost.x > m_BottomRight.position.x) {
            playerPost = new Vector2 (Random.Range (m_TopLeft.position.x, m_BottomRight.position.x), Random.Range (m_BottomRight.position.y,m_TopLeft.position.y));
        }
        Vector2 direction = normalizedVec - playerPost;
        // Vector2.Angle is unsigned (0 to 180), so this sign picks the side; a target straight
        // below gives 90 * 1 + 90 = 180 degrees.
        float signal = normalizedVec.y < playerPost.y ? -1 : 1;
        float angle = Vector2.Angle (Vector2.right, direction) * signal + 90f;
        transform.rotation = Quaternion.Euler (0f, 0f, angle);
        GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
        // The minus sign is needed because direction points from the target to the spider.
        GetComponent<Rigidbody2D> ().velocity = -m_Force * direction.normalized;
    }
}
