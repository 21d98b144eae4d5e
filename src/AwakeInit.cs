/*
 * Resets global frame-rate, time-scale and volume settings, which persist across scene loads, and
 * loads the saved language, defaulting to en.
 */
using UnityEngine;

public class AwakeInit : MonoBehaviour
{
	public bool deleteHighscores;
	void Awake()
	{
		Application.targetFrameRate = 60;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		LNG.Init(PlayerPrefs.GetString("language","en"));
		
		if(deleteHighscores)
		{
            // Only in the editor are the five scores h0 to h4 zeroed.
            if (Application.isEditor)
            {
                for (int n = 0; n < 5; n++)
                {
                    PlayerPrefs.SetInt("h" + n, 0);
                }
            }
		}
	}
}
