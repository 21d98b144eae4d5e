/*
 * After a delay from start, plays one randomly chosen clip on the object's audio source, then can
 * destroy the object once playback stops.
 */
using UnityEngine;

public class PlayRandomSound : MonoBehaviour 
{
	public AudioClip[] m_clips;
	public float m_timeDelay;
	public bool m_destroyAfterwards = true;
	
	private float m_startTime = -1.0f;
	
	// Use this for initialization
	void Start () 
	{
		m_startTime = Time.time + m_timeDelay;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if((m_clips.Length > 0) && (Time.time > m_startTime) && (m_startTime >= 0))
		{
			m_startTime = -1.0f;
			
			audio.clip = m_clips[Random.Range(0, m_clips.Length)];
			audio.Play();
		}	
		
		// m_startTime is -1 only after a clip was started, so destruction waits for playback; with
		// no clips it never happens.
		if((audio.isPlaying == false) && m_destroyAfterwards && (m_startTime == -1.0f))
		{
			Destroy(this.gameObject);
		}
	}
}
