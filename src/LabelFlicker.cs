/*
 * Once the GUIText is seen enabled, toggles its visibility every 20 fixed updates from then on.
 */
using UnityEngine;

public class LabelFlicker : MonoBehaviour
{
	private bool					m_active;
	private int						m_fixedFrames;
	
	void FixedUpdate()
	{
		if( guiText && guiText.enabled && false == m_active )
		{
			m_active = true;	
		}	
		if( m_active && 0==m_fixedFrames%20 )
		{
			guiText.enabled = !guiText.enabled;		
		}
		
		++m_fixedFrames;	
	}
}
