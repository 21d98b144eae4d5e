/*
 * Streams an audio clip from the configured address and plays it whenever it is ready and not
 * already playing.
 */
using UnityEngine;

public class AudioStream : MonoBehaviour {
	public string url ="http://khkhkhk";		
	
	void Start () {		
		WWW www = new WWW (url);		
		audio.clip = www.GetAudioClip(false,true);
	}	
		
	void Update () {
		if (!audio.isPlaying)
		{			
			if (null != audio.clip && audio.clip.isReadyToPlay)
			{
				audio.Play();	
			}
		}
	}
}
