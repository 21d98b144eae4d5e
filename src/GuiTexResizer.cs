using UnityEngine;

/// <summary>
/// This class initializes a hud element with a reference screen width.
/// On screen change, the reference screen width helps to resize the pixel inset like
/// the hud element had the same pixel size like on the inital reference screen width.
/// </summary>
[ RequireComponent( typeof( GUITexture ) ) ]
public class GuiTexResizer : MonoBehaviour
{
	#region members (private)
	
	private int m_curScreenWidth;
	private Rect m_startPixelInset;
	
	#endregion // members (private)
	
	#region members (public)
	
	/// <summary>
	/// The reference Screen width. 
	///	Usually you have to set here the screen width of your own resolution.
	/// </summary>
	public float m_referenceScreenWidth = 1024;
	
	#endregion // members (public)

    private void Start()
    {
		m_startPixelInset = guiTexture.pixelInset;
		ResizeOnResChange();
    }

	private void Update()
    {
		ResizeOnResChange();
    }

	/// <summary>
	///		Screen Resize
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	private bool ResizeOnResChange()
	{		
		if( m_curScreenWidth != Screen.width )
		{			
			float factor = ( Screen.width / m_referenceScreenWidth );

			// calculation for some given reference resolution(s) 
			// (which scale up exactly corresponding to the predefined ranges)
			// for a smooth resizing operation
			if( factor > 1.75f )
			{
				ResizePixelInset( ( int ) ( factor + 0.25f ) );
			}
			else if( factor > 1.3f )
			{
				ResizePixelInset( 1.5f );
				
			}
			else if( factor < 0.65f )
			{
				ResizePixelInset( 0.5f );
			}
			else if( factor < 0.85f )
			{
				ResizePixelInset( 0.75f );
			}
			else
			{
				guiTexture.pixelInset = m_startPixelInset;
			}
						
			m_curScreenWidth = Screen.width;
			return true;
		}
		
		return false;
	}
	
	private void ResizePixelInset( float a_factor )
	{
		guiTexture.pixelInset = new Rect( m_startPixelInset.x * a_factor, m_startPixelInset.y * a_factor,
											m_startPixelInset.width * a_factor, m_startPixelInset.height * a_factor );				
	}
}
