using UnityEngine;

///	<summary>
/// 	Manages the screen resizing and input handling of the hud texts provided
///		with the package called EasyGuiHudTex.
///	</summary>
public class EasyGuiHud : MonoBehaviour 
{
	#region members (private)
	
	private int m_curScreenWidth;
	private GUILayer m_guiLayer;						
	private EasyGuiHudTex[] m_guiTex;	
	
	#endregion // members
	
	#region members (public)
	
	/// <summary>
	///		Callback Game Object called when a registered hud button is clicked.
	///		Registered buttons are all ingame hud texture which are marked as button
	///		and have an EasyGuiHudTex.cs component attached to it.
	///	</summary>
	public GameObject m_callbackObject;

	/// <summary>
	///		The reference screen width which parameter you should take from the screen
	///		that has the same aspect ratio like your active camera.
	///	</summary>
	public float m_referenceScreenWidth = 1024;
	
	#endregion // members (public)

    private void Start()
    {
		m_guiLayer = Camera.main.GetComponent< GUILayer >();
		m_guiTex = ( EasyGuiHudTex[] ) FindObjectsOfType( typeof( EasyGuiHudTex ) );		
		ResizeOnResChange();
    }
	
	private void Update()
    {
		HandleInput();
		ResizeOnResChange();
    }
	
	/// <summary>
	///		Handles cross platform input for pressing our ingame buttons
	/// </summary>
	private void HandleInput()
    {		      
		Vector3 inputPos = GetInput();

	    if( Vector3.zero != inputPos ) 
		{
	        GUIElement guiElement;
			guiElement = m_guiLayer.HitTest( inputPos );

	        if( null != guiElement ) 
			{
				for( int i = 0; i < m_guiTex.Length; i++ )
				{								
					if(		null != m_guiTex[i]
						&&	null != m_callbackObject
						&&	m_guiTex[ i ].guiTexture == guiElement
						&&	m_guiTex[ i ].m_isButton ) 
					{
						m_callbackObject.SendMessage( "OnGuiButton", m_guiTex[ i ].gameObject.name, SendMessageOptions.DontRequireReceiver );
					}
				}
	        }			
	    }
	}
	
	/// <summary>
	///		Screen Resize
	/// </summary>
	private void ResizeOnResChange()
	{		
		if( m_curScreenWidth != Screen.width )
		{			
			float factor = ( Screen.width / m_referenceScreenWidth );
						
			for( int i = 0; i < m_guiTex.Length; i++ )
			{									
				if( null == m_guiTex[ i ] )
				{
					continue;
				}
			
				if( factor > 1.7f )
				{	ResizePixelInset( m_guiTex[ i ], 2 );
				}
				else if( factor > 1.25f )
				{	ResizePixelInset( m_guiTex[ i ], 1.5f );
				}
				else if( factor < 0.625f )
				{	ResizePixelInset( m_guiTex[ i ], 0.5f );
				}
				else if( factor < 0.85f )
				{	ResizePixelInset( m_guiTex[ i ], 0.75f );
				}
				else
				{	m_guiTex[ i ].guiTexture.pixelInset = m_guiTex[ i ].GetStartPixelInset();
				}
							
				m_curScreenWidth = Screen.width;
			}
		}
	}

	/// <summary>
	///		Get input, touch or click.
	/// </summary>
	private Vector3 GetInput()
	{
	    Vector3 inputPos = Vector3.zero;

		if( Input.GetMouseButtonDown( 0 ) &&
			0 == Input.touchCount )
		{
			inputPos = Input.mousePosition;
		}
		else
		{
				for( int i = 0; i < Input.touchCount; i++ ) 
				{
				 	Touch touch = Input.GetTouch( i );

				    if( TouchPhase.Began == touch.phase ) 
					{	inputPos = Input.GetTouch( i ).position;
				    }
				}
		}

		return inputPos;
	}
	
	/// <summary>
	///		Resize a hud texture 
	/// </summary>
	/// <param name="a_target">
	///		A the <see cref="EasyGuiHudTex"/>
	///	</param>
	/// <param name="a_factor">
	/// A <see cref="System.Single"/>
	/// </param>
	private void ResizePixelInset( EasyGuiHudTex a_target, float a_factor )
	{
		a_target.guiTexture.pixelInset = 
			new Rect(
				a_target.GetStartPixelInset().x * a_factor,
				a_target.GetStartPixelInset().y * a_factor,
				a_target.GetStartPixelInset().width * a_factor,
				a_target.GetStartPixelInset().height * a_factor );				
	}
}
