/*
 * Draws a localized menu with Unity's immediate-mode GUI, showing one window at a time. OnGUI
 * picks the window method from m_activeWindow, and each window's buttons change that state, which
 * takes effect on a later OnGUI call; choosing a mission clears the window and loads a scene. All
 * text comes from LNG.Get by key.
 */
using UnityEngine;

public class MainGUI : MonoBehaviour 
{
	const int c_btnSpace = 6;

	public GUISkin m_guiSkin;
	Rect m_windowRect;

	public int m_missionCount = 2;

	enum eActiveWindow { none, main, missions, options, credits };
	eActiveWindow m_activeWindow = eActiveWindow.main;

	void Start() 
	{
		// Setup Window, 320 pixel high, 50% right of screen
		int addX = ( Screen.width >= 500 ) ? 64 : 12, 
		    addY = 320;
		// Example: at 1024x768 addX is 64, so the window starts at x=576, y=153.6 and is 384 wide;
		// screens narrower than 500 pixels use a 12-pixel margin.
		m_windowRect = new Rect( Screen.width * 0.5f + addX, Screen.height * 0.2f, Screen.width * 0.5f - addX * 2, addY );
	}

	void OnGUI() 
	{
		GUI.skin = m_guiSkin;

		switch( m_activeWindow )
		{
		case eActiveWindow.main:
			// All four windows share id 1 and m_windowRect; only one is drawn per call, and the
			// none state draws nothing.
			GUILayout.Window( 1, m_windowRect, MainWindow, string.Empty );
			break;
		case eActiveWindow.missions:
			GUILayout.Window( 1, m_windowRect, MissionsWindow, string.Empty );
			break;
		case eActiveWindow.options:
			GUILayout.Window( 1, m_windowRect, OptionsWindow, string.Empty );
			break;
		case eActiveWindow.credits:
			GUILayout.Window( 1, m_windowRect, CreditsWindow, string.Empty );
			break;
		}
	}

	void MainWindow( int id ) 
	{
		GUILayout.Space( c_btnSpace );
		if( GUILayout.Button( LNG.Get( "MENU_PLAY" ) ) )
		{
			m_activeWindow = eActiveWindow.missions;
		}
		GUILayout.Space( c_btnSpace );
		if( GUILayout.Button( LNG.Get( "MENU_OPTIONS" ) ) )
		{
			m_activeWindow = eActiveWindow.options;
		}
		GUILayout.Space( c_btnSpace );
		if( GUILayout.Button( LNG.Get( "MENU_CREDITS" ) ) )
		{
			m_activeWindow = eActiveWindow.credits;
		}
	}

	void MissionsWindow( int id ) 
	{
		for( int i = 0; i < m_missionCount; i++ )
		{
			GUILayout.Space( c_btnSpace );
			if( GUILayout.Button( LNG.Get( "MISSION_" + i ) ) )
			{
				m_activeWindow = eActiveWindow.none;
				// Scenes are offset by one, so mission 0 loads build index 1; keys run MISSION_0
				// to MISSION_ followed by m_missionCount minus one.
				Application.LoadLevel( i + 1 );
			}
		}

		GUILayout.FlexibleSpace();
		if( GUILayout.Button( LNG.Get( "MENU_BACK" ) ) )
		{	m_activeWindow = eActiveWindow.main;
		}
	}

	void OptionsWindow( int id ) 
	{
		GUILayout.FlexibleSpace();
		if( GUILayout.Button( LNG.Get( "MENU_BACK" ) ) )
		{	m_activeWindow = eActiveWindow.main;
		}
	}

	void CreditsWindow( int id ) 
	{
		GUILayout.Space( c_btnSpace );
		GUILayout.Label( LNG.Get( "MENU_CREDITSLABEL" ) );
		
		GUILayout.FlexibleSpace();
		if( GUILayout.Button( LNG.Get( "MENU_BACK" ) ) )
		{	m_activeWindow = eActiveWindow.main;
		}
	}
}
