/*
 * Scrolls a row of land tiles sideways in a direction picked at random on start. When a tile
 * passes the far end, it wraps to the other end. Every motor spins at a rate whose sign follows
 * the same direction. Start spaces the tiles out from the first tile's renderer width.
 */
using UnityEngine;

public class VoyayerController : MonoBehaviour {

	public GameObject[] m_Lands;

	private float landWidth;

	public float m_LoopSpeed;

	private float m_FirstPost;
	private float m_LastPost;

	private int m_LoopDirect;

	public float m_MotorSpeed;
	public Transform[] m_Motors;

	private float m_Angle;

	// Use this for initialization
	void Start () {
		// Gives -1 or 1 with equal chance.
		m_LoopDirect = UnityEngine.Random.Range (0, 2) == 0 ? -1 : 1;
		landWidth = m_Lands [0].GetComponent<Renderer>().bounds.size.x;


		if (m_LoopDirect == 1) {
			Vector3 post = m_Lands [0].transform.position;
			// When moving right, the first tile starts 90% of a width further left.
			post.x -= landWidth * 0.9f;
			m_Lands [0].transform.position = post;
		}
		// Tiles are spaced at 98% of their width, so neighbours overlap slightly. A width of 10
		// gives a spacing of 9.8.
		landWidth *= 0.98f;
		for (int i = 1; i < m_Lands.Length; ++i) {
			Vector3 pos = m_Lands [i].transform.position;
			pos.x = m_Lands [i-1].transform.position.x + landWidth;
			m_Lands [i].transform.position = pos;
		}
		// These start and end positions stay fixed as the limits for wrapping.
		m_FirstPost = m_Lands [0].transform.position.x;
		m_LastPost = m_Lands [m_Lands.Length-1].transform.position.x;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		float shift = m_LoopDirect*Time.deltaTime*m_LoopSpeed;
		for (int i = 0; i < m_Lands.Length; ++i) {
			Vector3 post = m_Lands[i].transform.position;
			post.x += shift;
			m_Lands[i].GetComponent<Rigidbody2D>().MovePosition(post);
		}
		Transform lastBack = m_Lands [0].transform;
		Transform firstBack = m_Lands [0].transform;
		for (int i = 1; i < m_Lands.Length; ++i) {
			if (lastBack.position.x > m_Lands [i].transform.position.x) {
				lastBack = m_Lands [i].transform;
			}
			if (firstBack.position.x < m_Lands [i].transform.position.x) {
				firstBack = m_Lands [i].transform;
			}
		}
		if (m_LoopDirect == -1) {
			// When moving left, a tile more than one spacing left of the start jumps to one
			// spacing right of the rightmost tile. With the first tile at 0 and a spacing of 9.8,
			// it wraps once it is below -9.8.
			if (lastBack.position.x < m_FirstPost - landWidth) {
				Vector3 post = lastBack.position;
				post.x = firstBack.position.x + landWidth;
				// Set on the transform directly, not through the rigidbody.
				lastBack.position = post;
			}
		} else if (m_LoopDirect == 1) { 
			// When moving right, the tile past the end plus one spacing jumps to one spacing left
			// of the leftmost tile.
			if (firstBack.position.x > m_LastPost + landWidth) {
				Vector3 post = firstBack.position;
				post.x = lastBack.position.x - landWidth;
				firstBack.position = post;
			}
		}


		//////////
		m_Angle -= m_LoopDirect * m_MotorSpeed * 60 * Time.deltaTime;
		while (m_Angle > 360) {
			m_Angle -= 360;
		}
		while (m_Angle < - 360) {
			m_Angle += 360;
		}
		// All motors share one angle, so they stay in step.
		for (int i = 0; i < m_Motors.Length; ++i) {
			m_Motors [i].rotation = Quaternion.Euler (0, 0, m_Angle);
		}
	}
}
