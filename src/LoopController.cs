/*
 * Scrolls this object left at a fixed speed and recycles its tiles. When the rear tile is more
 * than one tile width left of m_TopLeft, it moves after the front tile and the array rotates. The
 * tiles must start ordered left to right, at least two of them, with the spacing taken from the
 * first pair.
 */
using UnityEngine;

public class LoopController : MonoBehaviour
{
    public Transform[] lands;        
    private float landWidth;
    public float m_LoopSpeed;
    public Transform m_TopLeft;

    // Use this for initialization
    void Start()
    {
        landWidth = Mathf.Abs(lands[0].position.x - lands[1].position.x);
    }

    void FixedUpdate()
    {
        Transform rearLand = lands[0];
        Vector3 pos = rearLand.position;

        if (pos.x < m_TopLeft.position.x - landWidth)
        {
            pos.x = lands[lands.Length - 1].position.x + landWidth;
            rearLand.position = pos;
            for (int x = 1; x < lands.Length; x++)
                lands[x - 1] = lands[x];
            lands[lands.Length - 1] = rearLand;
        }
        pos = transform.position;
        pos.x -= Time.fixedDeltaTime * m_LoopSpeed;
        transform.position = pos;
    }
}
