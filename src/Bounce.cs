using UnityEngine;

public class Bounce : MonoBehaviour {
	
	public Vector3 m_direction;
	public float m_speed = 2.0f;
	
	private Vector3 m_startPos;
	
	void Start () 
	{
		m_startPos = transform.localPosition;
	}
	
	void Update () 
    {
        // The absolute sine runs from 0 to 1, so the object moves from its start to start plus
        // m_direction and back. At speed 2 one bounce takes pi/2, about 1.57 seconds.
        transform.localPosition = m_startPos + (m_direction * Mathf.Abs(Mathf.Sin(Time.time * m_speed)));
    }
}
