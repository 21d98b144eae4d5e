/*
 * Shows a smoothed frames-per-second figure in this object's GUIText, refreshed on each physics
 * step.
 */
using UnityEngine;

public class DebugInfo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate()
	{
		guiText.text = "fps: " + (1.0f/Time.smoothDeltaTime);	
	}
}
