/*
 * Removes its own object when the saved muted flag is 1; otherwise, whenever the dynamic clip has
 * stopped and there is input, plays it again at a random pitch.
 */
using UnityEngine;

public class MusicBox : MonoBehaviour
{
           	public          AudioSource m_dynAudio;

	public    		  float 	m_minPitch	    = 0.9f;
	public			  float		m_maxPitch	    = 1.1f;

	void Start ()
    {
        if (PlayerPrefs.GetInt("muted") == 1)
            Destroy(this.gameObject);
	}
		
	void Update ()
    {
        // A zero vector from Util.GetInput counts as no input.
        if (null != this.m_dynAudio && !this.m_dynAudio.isPlaying && Vector3.zero != Util.GetInput())
        {
            this.m_dynAudio.pitch = Random.Range(this.m_minPitch, this.m_maxPitch);
            this.m_dynAudio.Play();
        }
	}
}
