/*
 * Waits each frame until the scene's IntroOutro reports the intro is over, then enables this
 * object's RiseAndDie component and removes itself.
 */
using UnityEngine;

public class RiseIfIntroOver : MonoBehaviour {
	private IntroOutro m_introScript = null;
	private RiseAndDie m_targetCarRiseScript = null;	



	// Use this for initialization
	void Start () 
	{		
		m_introScript = (IntroOutro)FindObjectOfType(typeof(IntroOutro));
		m_targetCarRiseScript = GetComponent<RiseAndDie>();
	}
		
	void Update() 
	{		
		if (m_introScript.IsIntroOver())
		{					
			m_targetCarRiseScript.enabled = true;
			Destroy(this);
		}
	}	
	
}
