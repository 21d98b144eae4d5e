/*
 * Runs the scene intro. Two bar textures each cover a fraction of the screen height and a tap
 * prompt waits for input. After a tap the prompt objects are destroyed and the bars slide apart
 * over m_fadeDuration, and then the HUD is revealed. While a CarSelectGUI exists in the scene,
 * Update does nothing. GameGui reuses the bars through ShowMovieBars and checks IsIntroOver before
 * auto-pausing.
 */
using UnityEngine;

public class IntroOutro : MonoBehaviour
{
	public GameGui					m_gui;
	public float					m_fadeDuration = 1.0f;
	public float					m_barSize = 0.5f;
	public GameObject				m_animGuiText;
	public GUIText					m_tapGuiText;
	public GUITexture				m_topBar;
	public GUITexture				m_botBar;
	float							m_progress;
	int								m_barHeight;
	bool							m_introIsOver;
	CarSelectGUI					m_startupShop;
	float							m_timeSinceActive;
	
	void Start()
	{
		// With the default 0.5 on a 1080-pixel screen, each bar is 540 px tall and together they
		// cover the screen.
		m_barHeight = (int)(Screen.height * m_barSize);
		m_topBar.pixelInset = new Rect(0, -m_barHeight, Screen.width, m_barHeight);
		m_botBar.pixelInset = new Rect(0, 0, Screen.width, m_barHeight);	
		m_gui.SetVisibility( false );
		
		m_tapGuiText.text = LNG.Get( "GAME_TAPTOBEGIN" );
		m_startupShop = (CarSelectGUI)GameObject.FindObjectOfType( typeof( CarSelectGUI ) );
		// With a shop present, the prompt stays hidden. Update returns early until the shop object
		// is destroyed, because Unity's null check is true for destroyed objects.
		if(null != m_startupShop)
		{
			m_tapGuiText.enabled = false;
			m_animGuiText.SetActive(false);
		}
	}
	
	void Update()
	{
		if( null != m_startupShop )
		{
			return;	
		}
		
		// The timer is still zero on the first active frame, so the prompt is enabled exactly
		// then.
		if( 0f == m_timeSinceActive )
		{
			m_tapGuiText.enabled = true;
			m_animGuiText.SetActive(true);
		}
		
		m_timeSinceActive += Time.deltaTime;
		
		// Taps during the first second are ignored.
		if( Input.GetMouseButtonDown(0) && 1f < m_timeSinceActive )
		{
			Destroy( m_animGuiText );
		}
		
		if( null == m_animGuiText && !m_introIsOver )
		{
			if( null != m_tapGuiText )
			{
				Destroy( m_tapGuiText.gameObject );
			}
			Rect topPixel = m_topBar.pixelInset;
			Rect botPixel = m_botBar.pixelInset;
			// v equals 1 - cos(p·π/2), which eases from 0 to 1 over the duration; halfway through
			// it is about 0.29. The top bar moves from -h to 0 and the bottom bar from 0 to -h.
			float v = 1f+Mathf.Sin( (m_progress/m_fadeDuration) * Mathf.PI*0.5f +Mathf.PI*1.5f );
			topPixel.y = -m_barHeight * (1f - v);
			botPixel.y = -m_barHeight * v;
			m_topBar.pixelInset = topPixel;
			m_botBar.pixelInset = botPixel;
			m_progress += Time.deltaTime; 
			if( m_progress > m_fadeDuration )
			{
				m_gui.SetVisibility( true );
				m_introIsOver = true;
				m_botBar.enabled = m_topBar.enabled = false;
				// Insets are reset to the closed layout so ShowMovieBars can show the bars
				// covering the screen later.
				m_topBar.pixelInset = new Rect(0, -m_barHeight, Screen.width, m_barHeight);
				m_botBar.pixelInset = new Rect(0, 0, Screen.width, m_barHeight);	
			}
		}
	}
	
	public bool IsIntroOver()
	{
		return m_introIsOver;
	}
	
	public void ShowMovieBars(bool show)
	{
		m_botBar.enabled = m_topBar.enabled = show;
	}
}
