/*
 * Handles the language flag buttons. When a nonzero input position hits the de or en flag, the tag
 * is saved to PlayerPrefs "language", LNG is reinitialised with it and the missions caption is
 * refreshed.
 */
using UnityEngine;

public class LanguageGui : MonoBehaviour
{
	public GUIText				m_missionsText;
	public GameObject			m_deFlagButton;
	public GameObject			m_enFlagButton;
	private GUILayer			m_guiLayer;

	// Use this for initialization
	void Start ()
	{
		m_guiLayer = Camera.main.GetComponent<GUILayer>();	
		m_missionsText.text = LNG.Get( "MENU_MISSIONSELECT" );
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 tpos = transform.position;
		// Input is checked only while this object's x lies strictly between -0.5 and 0.5; buttons
		// are matched by object name.
		if( tpos.x > -0.5f )
		{
			if(transform.position.x < 0.5f )
			{
				Vector3 pos = Util.GetInput();
				if(Vector3.zero!=pos)
				{
					GUIElement tch = 
						m_guiLayer.HitTest( pos );
			
					if( null != tch )
					{
						if( tch.name == m_deFlagButton.name )
						{
							string tag = "de";
							PlayerPrefs.SetString( "language", tag );
							LNG.Init( tag );
							m_missionsText.text = LNG.Get( "MENU_MISSIONSELECT" );
						}
						else if( tch.name == m_enFlagButton.name )
						{
							string tag = "en";
							PlayerPrefs.SetString( "language", tag );
							LNG.Init( tag );
							m_missionsText.text = LNG.Get( "MENU_MISSIONSELECT" );
						}
					} // if
				} // if
			} // if
		} // if
	}
}
