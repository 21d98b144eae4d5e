/*
 * One mission card in the menu. Its local x position minus one gives the mission index, which
 * selects the highscore key "h"+index and the title key "MISSION_"+index. The card is locked when
 * the previous mission has no stored highscore. Tapping play on an unlocked card loads scene
 * index+1, or spawns the tutorial prefab for index 0. Its texts are refreshed every frame to
 * follow language changes.
 */
using UnityEngine;

public class MissionGui : MonoBehaviour
{
	public GameObject 			m_tutorialPrefab;
	public GameObject 			m_carSelectPrefab;
	public GameObject 			m_loadingPrefab;
	public GameObject 			m_playBtn;
	public GUIText 				m_title;
	public GUIText 				m_highscore;
	public GUITexture			m_unlockedTex;
	public GUITexture			m_lockedTex;
	private GUILayer			m_guiLayer;
	private int					m_missionIndex;
	private int					m_missionHighscore;

	void Start()
	{
		m_guiLayer = Camera.main.GetComponent<GUILayer>();	
		// For example, x=3 gives index 2, key "h2" and scene 3; the cast truncates fractions.
		m_missionIndex = (int)transform.localPosition.x-1;
		m_missionHighscore = PlayerPrefs.GetInt( "h"+m_missionIndex, 0 );
		if( m_missionIndex > 0 && 0 == PlayerPrefs.GetInt( "h"+(m_missionIndex-1), 0 ) )
		{
			m_unlockedTex.enabled = false;
			m_lockedTex.enabled = true;
			m_playBtn.guiText.material.color = new Color(0.25f, 0.25f, 0.25f, 1.0f); 
		}
	}

	void Update()
	{
		Vector3 pos = Util.GetInput();
		
		if(Vector3.zero!=pos)
		{
			GUIElement tch = 
				m_guiLayer.HitTest( pos );
	
			if( null != tch )
			{
				// was it a button click?
				if( tch.transform.position == m_playBtn.transform.position 
					&& m_unlockedTex.enabled )
				{
					// Destroy takes effect at the end of the frame, so the text updates below
					// still run this frame.
					Destroy( gameObject );
					if(0<m_missionIndex)
					{
						Instantiate( m_loadingPrefab );
						Application.LoadLevel( m_missionIndex+1 );
					}
					else
					{
						Instantiate( m_tutorialPrefab );
					}
				}
			} // if
		} // if
		
		m_playBtn.guiText.text = LNG.Get( "MENU_PLAY" );
		m_title.text = LNG.Get( "MISSION_" + m_missionIndex );
		m_highscore.text = "(" + LNG.Get( "MENU_HIGHSCORE" ) + " " + m_missionHighscore + "$)";
	}
}
