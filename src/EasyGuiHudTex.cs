using UnityEngine;

/// <summary>
/// 	Sets references for resizing the hud element on screen resize.
///		@see EasyGuiHud.cs
/// </summary>
[ RequireComponent( typeof( GUITexture ) ) ]
public class EasyGuiHudTex : MonoBehaviour 
{
	#region members (public)
	
	/// <summary>
	///	If true, this component will create a callback on input event.
	/// @see EasyGuiHud.cs
	/// </summary>
	public bool m_isButton	= false;
	
	#endregion // members (public)

	#region members (private)
	
	private Rect m_startPixelInset;
	
	#endregion // members (private)

	void Awake()
	{
		m_startPixelInset = guiTexture.pixelInset;
	}

	#region (public)

	public Rect GetStartPixelInset()
	{
		return m_startPixelInset;
	}
	
	#endregion // (public)
}
