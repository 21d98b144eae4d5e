/*
 * Drives the in-game HUD. Each frame it reads wipe, touch, editor mouse or keyboard input into
 * four pressed flags that other code polls through the getter methods. It fades the on-screen
 * buttons, animates the score text after gains, and ends a frenzy mission once enough explosions
 * have been counted since the scene started. The pause and end menus work by toggling GUI elements
 * through SetVisibility and setting Time.timeScale, and every level change goes through LoadLevel.
 * On scene index 10, if the mission pack is not owned, the next-mission button becomes a buy
 * button until the store reports the purchase.
 */
using UnityEngine;

public class GameGui : MonoBehaviour
{
	/// <summary>
	/// Alpha that a button is raised to when touched; MakeButtonsInvisible then lowers it toward
	/// c_emptyBtnAlpha.
	/// </summary>
	private const float				c_fullBtnAlpha = 0.8f;
	private const float				c_emptyBtnAlpha = 0.3f;
	public IntroOutro				m_intro;
	public GameObject				m_moneyEffectPrefab;
	public GameObject				m_loadingPrefab;
	/// <summary>
	/// Fade speed in alpha per second; at the default 0.1 a button goes from 0.8 to 0.3 in 5
	/// seconds.
	/// </summary>
	public float					m_alphaDecPerSec = 0.1f;
	public GUITexture				m_heatlhFrame;
	public GUITexture				m_fuelFrame;
	public GUITexture				m_heatlh;
	public GUITexture				m_fuel;
	public GUITexture				m_left_symbol;
	public GUITexture				m_right_symbol;
	public GUIText					m_scoreText;
	public GUIText					m_timeText;
	public GUITexture				m_pause;
	public GUITexture				m_sound;
	public GUITexture				m_left;
	public GUITexture				m_right;
	public GUITexture				m_brake;
	public GUITexture				m_pmPlay;
	public GUITexture				m_pmStop;
	public GUIText					m_pauseText;
	public GUITexture				m_end;
	public GUITexture				m_endReplay;
	public GUITexture				m_endNext;
	public GUIText					m_endText;
	public GUIText					m_endTextFail;
	public GUIText					m_endTextHigh;
	public GUIText					m_exploCountText;
	public bool						m_useWipeControls = true;
	public Texture					m_buyMissionsTex;
	/// <summary>
	/// The next-button texture as set up in the scene, kept so it can be restored after a purchase.
	/// </summary>
	private Texture					m_nextMissionTex;
	public Texture					m_soundOffTex;
	public int						m_carsToKill = 10;
	/// <summary>
	/// Value of PlayerPrefs "explo" at Start; Update counts explosions as the difference from it.
	/// </summary>
	private int						m_startExplosions;
	/// <summary>
	/// Buttons that MakeButtonsInvisible fades; the slots are filled in Start.
	/// </summary>
	GUITexture[]					m_disappButtons = new GUITexture[5];
	int								m_score = 0;
	public int						m_scoreJumpPixels = 100;
	public float					m_scoreAnimDur = 0.5f;
	/// <summary>
	/// Overwritten in Start with the score text's real x offset; it is the rest position the jump
	/// animation returns to.
	/// </summary>
	int								m_scoreStartX = 20;
	bool							m_leftPressed;
	bool							m_rightPressed;
	bool							m_brakePressed;
	bool							m_shootPressed;
	private WipeInput				m_wipeInput;
	private MissionControl			m_missionControl;
	private InAppPurchases			m_storeKit;
	private Texture					m_soundOnTex;
	private GUILayer				m_guiLayer;
	/// <summary>
	/// Time at which the score sound plays and the jump ends; zero means no animation is pending.
	/// </summary>
	private float					m_nextSoundTime;
	private bool					m_hasToBuyMissionPack;
	
	void Start()
	{		
		m_guiLayer = Camera.main.GetComponent<GUILayer>();
		m_wipeInput = GetComponent<WipeInput>();
		m_missionControl = (MissionControl)GameObject.FindObjectOfType( typeof( MissionControl ) );
		m_storeKit = (InAppPurchases)GameObject.FindObjectOfType( typeof( InAppPurchases ) );
		
		// initialize disappearing buttons
		m_disappButtons[0] = m_left_symbol;
		m_disappButtons[1] = m_right_symbol;
		m_disappButtons[2] = m_brake;
		m_disappButtons[3] = m_pause;
		m_disappButtons[4] = m_sound;
		
		// Captured before any jump animation can move the text.
		m_scoreStartX = (int)m_scoreText.pixelOffset.x;
		
		// music on/off
		m_soundOnTex = m_sound.texture;
		// GetInt returns 0 for a missing key, so a fresh install starts unmuted.
		if( 1 == PlayerPrefs.GetInt( "muted" ) )
		{
			AudioListener.volume = 0.0f;
			m_sound.texture = m_soundOffTex;	
		}
		// A zero change only writes the initial score text, because the animation starts only when
		// v > 0.
		ChangeScoreBy( 0 );
		
		m_startExplosions = PlayerPrefs.GetInt("explo");
		m_hasToBuyMissionPack = Application.loadedLevel == 10 && m_storeKit != null && !m_storeKit.HasProduct( InAppPurchases.eProduct.missionPack1 );
		// Saved before the possible swap below so CheckForSuccessfulPurchase can put it back.
		m_nextMissionTex = m_endNext.texture;
		if( m_hasToBuyMissionPack )
		{
			m_endNext.texture = m_buyMissionsTex;	
		}
	}
	
	void Update()
	{
		// The store is polled only while the next button is shown, which happens on the end menu.
		if( m_hasToBuyMissionPack && m_endNext.enabled )
		{
			CheckForSuccessfulPurchase();
		}
		
		// Input is read before the fade step, so a button touched this frame is recharged first
		// and then loses only one frame's worth of alpha.
		GetInput();
		
		// make buttons transparent
		MakeButtonsInvisible();
		
		if( m_nextSoundTime > 0 )
		{
			if (m_nextSoundTime < Time.time) 
			{
				audio.Play();
				SetScoreTextX(m_scoreStartX);
				m_nextSoundTime = 0;
			}
			else
			{
				// jump effect
				float anim = (m_nextSoundTime - Time.time) / m_scoreAnimDur;
				// anim falls from 1 to 0 over m_scoreAnimDur, so the sine rises and then falls
				// back; with duration 0.5 and 100 pixels, at 0.25 s anim is 0.5 and the text sits
				// 100 px right of rest.
				SetScoreTextX(m_scoreStartX + (int)(m_scoreJumpPixels * Mathf.Sin(anim * Mathf.PI)));
			}	
		}
		
		// done?
		int explod = PlayerPrefs.GetInt("explo") - m_startExplosions;
		if( null != m_exploCountText )
		{
			m_exploCountText.text = explod + "/" + m_carsToKill;
		}
		// Frenzy missions are won by the count alone; other win criteria only display the counter.
		if( eWinCriterion.frenzy == m_missionControl.m_winCriterion
			&& explod >= m_carsToKill )
		{
			m_missionControl.EndMission( true, string.Empty );
		}
	}
	
	private void CheckForSuccessfulPurchase()
	{
		if( m_storeKit.HasProduct( InAppPurchases.eProduct.missionPack1 ) && m_hasToBuyMissionPack )
		{
			m_hasToBuyMissionPack = false;
			m_endNext.texture = m_nextMissionTex;
		}
	}
	
	void OnApplicationPause(bool pause)
	{
		// Auto-pause only during active play: the mission is not over, the end screen is not shown
		// and the intro has finished.
		if( pause && !m_missionControl.IsMissionOver() && !m_end.enabled && m_intro.IsIntroOver() )
		{
			ShowPauseMenu( true );
		}
	}
	
	void OnApplicationFocus(bool focus)
	{
		if( !focus && !m_missionControl.IsMissionOver() && !m_end.enabled && m_intro.IsIntroOver() )
		{
			ShowPauseMenu( true );
		}
	}
	
	private void SetScoreTextX(int x)
	{
		// pixelOffset is a struct, so it is copied, changed and written back.
		Vector2 pix = m_scoreText.pixelOffset;
		pix.x = x;
		m_scoreText.pixelOffset = pix;
	}
	
	void GetInput()
	{
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			// Escape returns to scene 0 through the same loading path as the menu buttons.
			LoadLevel( 0 );
		}
		// Flags are cleared each frame. Wipe input may set them, and the touch and mouse code
		// below only sets them to true, so the results combine as an OR.
		m_leftPressed = m_rightPressed = m_brakePressed = m_shootPressed = false;
		
		// get wipe/press inputs
		if(m_useWipeControls && null != m_wipeInput)
		{
			GetWipeInput();
		}
		
		for( int t = 0; t < Input.touchCount; ++t )
		{		
			GUIElement tch = 
				m_guiLayer.HitTest( Input.GetTouch(t).position );
	
			if( null != tch )
			{
				// Ended and Canceled touches are ignored.
				if( TouchPhase.Began != Input.GetTouch(t).phase 
					&& TouchPhase.Stationary != Input.GetTouch(t).phase
					&& TouchPhase.Moved != Input.GetTouch(t).phase )
				{
					// no action right now
					continue;
				}
				
				// Menu buttons fire only on Began, so holding a finger does not retrigger them.
				// The steering and brake checks below also accept Moved and Stationary, so they
				// stay pressed while held.
				if( TouchPhase.Began == Input.GetTouch(t).phase )
				{
					// was it a button click?
					if( tch.name == m_pause.name )
					{
						ShowPauseMenu( true );
						RechargeAlpha( tch as GUITexture );
					}
					else if( tch.name == m_sound.name )
					{
						// Toggles mute and saves it, so Start restores the same state next time.
						if( 1 == PlayerPrefs.GetInt( "muted" ) )
						{
							AudioListener.volume = 1.0f;
							m_sound.texture = m_soundOnTex;
							PlayerPrefs.SetInt( "muted", 0 );
						}
						else
						{
							AudioListener.volume = 0.0f;
							m_sound.texture = m_soundOffTex;
							PlayerPrefs.SetInt( "muted", 1 );
						}
						RechargeAlpha( tch as GUITexture );
					}
					else if( tch.name == m_pmStop.name )
					{
						LoadLevel( 0 );
					}
					else if( tch.name == m_pmPlay.name )
					{
						ShowPauseMenu( false );
					}
					else if( tch.name == m_end.name )
					{
						LoadLevel( 0 );
					}
					else if( tch.name == m_endNext.name )
					{
						NextLevelButtonDown();
					}
					else if( tch.name == m_endReplay.name )
					{
						LoadLevel( Application.loadedLevel );
					}
				}
				
				if( null != tch )
				{
					// was it a wipe?
					if( tch.name == m_brake.name )
					{
						m_brakePressed = true;
						RechargeAlpha( tch as GUITexture );
					}
					else if( tch.name == m_left.name || tch.name == m_left_symbol.name )
					{
						m_leftPressed = true;
						// The large touch area and the symbol both steer left, but only the symbol
						// is recharged because the symbol is the one in the fade list.
						RechargeAlpha( m_left_symbol );
					}
					else if( tch.name == m_right.name || tch.name == m_right_symbol.name )
					{
						m_rightPressed = true;
						RechargeAlpha( m_right_symbol );
					}
				}
			} // if
		} // for
		// check mouse
		if( Application.isEditor )
		{
			// Editor-only mouse emulation. Pause, sound and the pause-menu buttons need
			// GetMouseButtonDown, so they fire once per click. The steering, brake and end-menu
			// branches fire on every frame the button is held.
			if( Input.GetMouseButton(0) )
			{
				GUIElement tch = m_guiLayer.HitTest( Input.mousePosition );
				if( null != tch )
				{
					if( tch.name == m_pause.name && Input.GetMouseButtonDown( 0 ) )
					{
						ShowPauseMenu( true );
						RechargeAlpha( tch as GUITexture );
					}
					else if( tch.name == m_sound.name && Input.GetMouseButtonDown( 0 ) )
					{
						if( 1 == PlayerPrefs.GetInt( "muted" ) )
						{
							AudioListener.volume = 1.0f;
							m_sound.texture = m_soundOnTex;
							PlayerPrefs.SetInt( "muted", 0 );
						}
						else
						{
							AudioListener.volume = 0.0f;
							m_sound.texture = m_soundOffTex;
							PlayerPrefs.SetInt( "muted", 1 );
						}
						RechargeAlpha( tch as GUITexture );
					}
					else if( tch.name == m_pmStop.name && Input.GetMouseButtonDown( 0 ) )
					{
						LoadLevel( 0 );
					}
					else if( tch.name == m_pmPlay.name && Input.GetMouseButtonDown( 0 ) )
					{
						ShowPauseMenu( false );
					}
					else if( tch.name == m_brake.name )
					{
						m_brakePressed = true;
						RechargeAlpha( tch as GUITexture );
					}
					else if( tch.name == m_left.name || tch.name == m_left_symbol.name )
					{
						m_leftPressed = true;
						RechargeAlpha( m_left_symbol );
					}
					else if( tch.name == m_right.name || tch.name == m_right_symbol.name )
					{
						m_rightPressed = true;
						RechargeAlpha( m_right_symbol );
					}
					else if( tch.name == m_end.name )
					{
						LoadLevel( 0 );
					}
					else if( tch.name == m_endNext.name )
					{
						NextLevelButtonDown();
					}
					else if( tch.name == m_endReplay.name )
					{
						LoadLevel( Application.loadedLevel );
					}						
				}
			}
			else
			{
				// Keyboard steering is read only while the left mouse button is up: s brakes, w
				// shoots, a steers left and d steers right.
				if( Input.GetKey("s") )
				{
					m_brakePressed = true;	
				}
				if( Input.GetKey("w") )
				{
					m_shootPressed = true;	
				}
				if( Input.GetKey("a") )
				{
					m_leftPressed = true;	
				}
				if( Input.GetKey("d") )
				{
					m_rightPressed = true;	
				}
			}
		}
	}
	
	private void NextLevelButtonDown()
	{
		// While the pack is unowned, the button starts a purchase instead of loading the next
		// scene index.
		if (m_hasToBuyMissionPack) 
		{
			m_storeKit.TryBuyProduct(InAppPurchases.eProduct.missionPack1);
		}
		else
		{
			LoadLevel( Application.loadedLevel + 1 );
		}
	}
	
	private void GetWipeInput()
	{
		// Assigns all four flags directly; it is called right after they are cleared.
		m_shootPressed = m_wipeInput.GetShoot();
		m_brakePressed = m_wipeInput.GetBrake();
		m_leftPressed = m_wipeInput.GetLeft();
		m_rightPressed = m_wipeInput.GetRight();
	}
	
	private void RechargeAlpha(GUITexture tex)
	{
		Color c = tex.color;
		c.a = c_fullBtnAlpha;
		tex.color = c;
	}
	
	private void LoadLevel(int i)
	{
		// Hides the HUD and all menu elements and spawns the loading prefab before the scene is
		// replaced.
		SetVisibility( false );
		Instantiate(m_loadingPrefab);
		Application.LoadLevel( i );
	}
	
	private void MakeButtonsInvisible()
	{
		for( int i=0;i<m_disappButtons.Length; ++i ) 
		{
			// Disabled buttons keep their alpha. Time.deltaTime scales with Time.timeScale, so
			// fading almost stops while paused.
			if( m_disappButtons[i].enabled )
			{
				Color c = m_disappButtons[i].color;
				if(c.a > c_emptyBtnAlpha) 
				{
					// The clamp keeps alpha at or above c_emptyBtnAlpha, so buttons never vanish
					// completely.
					c.a = Mathf.Clamp(c.a - m_alphaDecPerSec*Time.deltaTime, c_emptyBtnAlpha ,1);
				}
				m_disappButtons[i].color = c;
			}
		}
	}
	
	// pause menu
	private void ShowPauseMenu(bool show)
	{
		// Pausing silences audio without touching PlayerPrefs, and resuming restores volume only
		// when the saved setting is unmuted, so the player's mute choice survives a pause.
		if( show && 0.0f < AudioListener.volume )
		{
			AudioListener.volume = 0;	
		}
		if( !show && 0 == PlayerPrefs.GetInt("muted") )
		{
			AudioListener.volume = 1;	
		}
		m_intro.ShowMovieBars( show );
		SetVisibility( !show );
		m_pmPlay.enabled = show;
		m_pmStop.enabled = show;
		m_pauseText.enabled = show;
		m_endReplay.enabled = show;
		// A near-zero time scale freezes gameplay; closing the menu restores normal speed.
		Time.timeScale = show ? 0.00001f : 1.0f;
	}
	
	// end menu
	public void ShowEndMenu(bool success, string failMsg, bool isNewHighscore, int newScore)
	{
		// SetVisibility(false) also clears every menu element, so only the items enabled below are
		// visible afterwards.
		SetVisibility( false );
		m_end.enabled = true;
		m_endReplay.enabled = true;
		// Next is offered on success, or when the previous scene's highscore key is set, and only
		// if a later scene exists. For scene 3 it reads "h2", matching MissionGui, which stores
		// mission i under "h"+i and loads scene i+1.
		if(success || 0 < PlayerPrefs.GetInt("h"+(Application.loadedLevel-1)) )
		{
			if( Application.levelCount > Application.loadedLevel+1 )
			{
				m_endNext.enabled = true;
			}
		}

		Time.timeScale = 0.00001f;
		m_endText.text = LNG.Get(success ? "MISSION_WIN" : "MISSION_FAIL");
		m_endText.enabled = true;
		if(success)
		{
			// GUIText positions are in viewport units, so this moves the win text down by 3.5% of
			// the screen height.
			m_endText.transform.position -= Vector3.up * 0.035f;
			if( isNewHighscore )
			{
				m_endTextHigh.text = LNG.Get("MISSION_NEWHIGHSCORE") + newScore + "$";
				m_endTextHigh.enabled = true;
			}
		}
		else
		{
			m_endTextFail.text = LNG.Get(failMsg);
			m_endTextFail.enabled = true;
		}
	}
	
	public void SetVisibility(bool v)
	{
		// HUD parts follow v. Steering and brake buttons are shown only when wipe controls are
		// off. Showing leaves the menu items as they are, while hiding turns them all off.
		m_heatlhFrame.enabled = v;
		m_fuelFrame.enabled = v;
		m_heatlh.enabled = v;
		m_fuel.enabled = v;
		m_left_symbol.enabled = v && false == m_useWipeControls;
		m_right_symbol.enabled = v && false == m_useWipeControls;
		m_scoreText.enabled = v;
		m_timeText.enabled = v;
		m_pause.enabled = v;
		m_sound.enabled = v;
		m_left.enabled = v && !m_useWipeControls;
		m_right.enabled = v && !m_useWipeControls;
		m_brake.enabled = v && !m_useWipeControls;
		if( null != m_exploCountText )
		{
			m_exploCountText.enabled = v;
		}
		if( false == v )
		{
			m_pmPlay.enabled = false;
			m_pmStop.enabled = false;
			m_pauseText.enabled = false;
			m_end.enabled = false;
			m_endReplay.enabled = false;
			m_endNext.enabled = false;
		}
	}
	
	// getter
	#region getter
	public bool GetLeftButton()
	{
		return m_leftPressed;
	}
	public bool GetRightButton()
	{
		return m_rightPressed;
	}
	public bool GetBrakeButton()
	{
		return m_brakePressed;	
	}
	
	public bool GetShootButton()
	{
		return m_shootPressed;	
	}
	#endregion
	
	public void SetHealth(float v)
	{
		Color c = m_heatlh.color;
		// Colour ramp for v in 0 to 1: above 0.5 red falls to 0 while green stays at 1, and below
		// 0.5 red is 1 and green is 2v. For example, v=0.75 gives r 0.5 and g 1, and v=0.25 gives
		// r 1 and g 0.5.
		c.r = (v>0.5f) ? (0.5f-(v-0.5f))*2f : 1f;
		c.g = (v>0.5f) ? 1f : v*2f;
		m_heatlh.color = c;
	}
	
	public void SetFuel(float v)
	{
		Color c = m_fuel.color;
		// Same ramp as SetHealth.
		c.r = (v>0.5f) ? (0.5f-(v-0.5f))*2f : 1f;
		c.g = (v>0.5f) ? 1f : v*2f;
		m_fuel.color = c;
	}
	
	public void ChangeScoreBy(int v, Vector3 pos = default(Vector3), bool timebonus = false)
	{
		if( v > 0 )
		{
			// Only gains start the jump animation and the delayed sound; losses just update the
			// text.
			m_nextSoundTime = Time.time + m_scoreAnimDur;
			// Vector3.zero is the default and means no effect, so a gain at the world origin
			// spawns no floating text.
			if( Vector3.zero != pos )
			{
				GameObject eff = Instantiate(m_moneyEffectPrefab, pos, Quaternion.identity) as GameObject;
				TextMesh tm = eff.GetComponent<TextMesh>();
				// For example, v=50 with timebonus shows "TIMEBONUS +50 $".
				tm.text = (timebonus?"TIMEBONUS ":"") + "+" + v + " $";
			}
		}
		m_score += v;
		m_scoreText.text = "$ " + m_score;	
	}

	public int GetScore()
	{
		return m_score;	
	}
	
	public void SetTimeText(string t)
	{
		m_timeText.text = t;	
	}
}
