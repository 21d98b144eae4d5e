/*
 * On screens narrower than 640 pixels, swaps the attached GUIText's font and material for the
 * assigned ones at start.
 */
using UnityEngine;

public class ReplaceTextOnLowRes : MonoBehaviour {
	public Font m_font = null;
	public Material m_material = null;
	
	// Use this for initialization
	void Start () 
    {
        if (Screen.width < 640 && null != guiText)
        {
            guiText.font = m_font;
            guiText.material = m_material;                  
        }
	}
	
}
