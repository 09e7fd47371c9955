/*
 * Weapon orb that drifts left along a cosine wave; SpawnBulletType makes it explode, lose its
 * collider and sprite, and launch one gem picked by weighted chance. The gem inherits
 * m_TargetStage so a clear gem knows which stage to clear. The orb is destroyed once it passes a
 * margin left of the camera's LeftWall marker.
 */
using UnityEngine;

public class SphereController : MonoBehaviour
{
    public GameObject[] m_BulletType;

    private const int C_BULLET_CASH = 18;

    /// <summary>
    /// Cumulative upper bounds over rolls 1 to 17 for the eight m_BulletType entries, giving
    /// weights 3, 3, 3, 2, 2, 2, 1 and 1 out of 17.
    /// </summary>
    public readonly int[] c_BulletCash = new int[]
    {
        3,
        6,
        9,
        11,
        13,
        15,
        16,
        17
    };

    public int m_TargetStage;

    public float m_Force;

    public float m_Speed;

    public float m_Offest;

    private float m_BaseVer;

    private float m_BaseHoz;

    private bool m_IsDestroyed;

    private PictureController m_PictureController;

    private Transform m_TopLeft;

    private void Start()
    {
        this.m_BaseVer = base.gameObject.transform.position.y;
        this.m_PictureController = GameObject.Find("GameView").GetComponent<PictureController>();
        this.m_TopLeft = Camera.main.transform.Find("LeftWall");
        // Vertical distance from the start height to LeftWall, reused in Update as the horizontal
        // margin past LeftWall.
        this.m_BaseHoz = this.m_TopLeft.position.y - this.m_BaseVer;
    }

    public void SpawnBulletType()
    {
        this.m_PictureController.SpawnExpl(base.transform.position);
        this.m_IsDestroyed = true;
        Object.Destroy(base.GetComponent<Collider2D>());
        // Rolls 1 to 17; bulletType moves to the first bound the roll does not exceed, so 10, above
        // 9 and at most 11, gives index 3, while 1 to 3 stay at index 0.
        int roll = UnityEngine.Random.Range(1, C_BULLET_CASH);
        int bulletType = 0;
        for (int i = 1; i < this.c_BulletCash.Length; i++)
        {
            if (roll > this.c_BulletCash[bulletType] && roll <= this.c_BulletCash[i])
            {
                bulletType = i;
            }
        }
        GameObject gem = Object.Instantiate<GameObject>(this.m_BulletType[bulletType], base.gameObject.transform.position, Quaternion.identity);
        gem.GetComponent<GemController>().m_TargetStage = this.m_TargetStage;
        // Pushes the gem with equal x and y force of m_Force.
        gem.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.m_Force, this.m_Force));
        base.GetComponent<SpriteRenderer>().enabled = false;
    }

    private void Update()
    {
        if (base.transform.position.x < this.m_TopLeft.position.x - this.m_BaseHoz)
        {
            Object.Destroy(base.gameObject);
        }
        // After a hit the hidden orb stops moving.
        if (!this.m_IsDestroyed)
        {
            Vector3 position = base.transform.position;
            position.x -= Time.deltaTime * this.m_Speed;
            // Height follows cos(x) around the start height with amplitude m_Offest, so the wave
            // is tied to world x, not time.
            position.y = Mathf.Cos(position.x) * this.m_Offest + this.m_BaseVer;
            base.transform.position = position;
        }
    }
}
