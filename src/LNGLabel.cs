/*
 * Writes the text for m_textKey into this object's GUIText, or failing that its TextMesh, on every
 * frame.
 */
using UnityEngine;

public class LNGLabel : MonoBehaviour
{
	public string 					m_textKey = string.Empty;
		
	void Update()
	{
		// language might have been changed
		if( guiText ) 
		{
			guiText.text = LNG.Get(m_textKey);
		}
		else
		{
			TextMesh tm = transform.GetComponent<TextMesh>();
			if( tm )
			{
				tm.text = LNG.Get(m_textKey);
			}
		}
	}
}
