/*
 * Enabled by RiseIfIntroOver once the intro is over: moves its object upward at m_speed units per
 * second and destroys the object after m_lifetime seconds.
 */
using UnityEngine;

public class RiseAndDie : MonoBehaviour
{
	public float m_speed = 2.0f;
	public float m_lifetime = 3.0f;
	private float m_dieTime;

	void Start()
	{
		m_dieTime = Time.time + m_lifetime;
	}

	void Update()
	{
		transform.position += Vector3.up * m_speed * Time.deltaTime;
		if( Time.time > m_dieTime )
		{
			Destroy( gameObject );
		}
	}
}
