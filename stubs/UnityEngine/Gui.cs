/*
 * Stand-in for the engine (not the engine itself): GUI elements placed in screen space, the
 * camera, the GUI layer's hit test and the immediate-mode GUI, whose controls are kept for the
 * host to print and whose buttons the host presses by label.
 */
using System;

namespace UnityEngine
{
	public abstract class GUIElement : Behaviour
	{
		internal abstract Rect GetScreenRect();
	}

	public sealed class GUITexture : GUIElement
	{
		public Rect pixelInset;
		public Color color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
		public Texture texture;

		// Viewport position and scale times the screen, plus the pixel inset.
		internal override Rect GetScreenRect()
		{
			Vector3 pos = transform.position;
			Vector3 scale = transform.lossyScale;
			return new Rect( pos.x * Screen.width + pixelInset.x, pos.y * Screen.height + pixelInset.y,
				scale.x * Screen.width + pixelInset.width, scale.y * Screen.height + pixelInset.height );
		}
	}

	public sealed class GUIText : GUIElement
	{
		internal const int c_charWidth = 10;
		internal const int c_lineHeight = 20;

		public string text = string.Empty;
		public Vector2 pixelOffset;
		public Font font;
		internal Material m_material;

		public Material material
		{
			get { return m_material ?? ( m_material = new Material( (Shader)null ) ); }
			set { m_material = value; }
		}

		// A plain rectangle hanging down from the position: 10 pixels a character, 20 a line.
		internal override Rect GetScreenRect()
		{
			string[] lines = ( text ?? string.Empty ).Split( '\n' );
			int longest = 0;
			foreach( string line in lines )
			{
				longest = Math.Max( longest, line.Length );
			}
			Vector3 pos = transform.position;
			float top = pos.y * Screen.height + pixelOffset.y;
			return new Rect( pos.x * Screen.width + pixelOffset.x, top - lines.Length * c_lineHeight, longest * c_charWidth, lines.Length * c_lineHeight );
		}
	}

	public sealed class GUILayer : Behaviour
	{
		public GUIElement HitTest( Vector3 screenPosition )
		{
			return Host.HitTest( screenPosition );
		}
	}

	public sealed class Camera : Behaviour
	{
		internal static RenderTexture s_target = Host.Asset<RenderTexture>( "screen" );

		public float fieldOfView = 60;

		// The enabled camera of an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach( Camera cam in (Camera[])FindObjectsOfType( typeof( Camera ) ) )
				{
					if( cam.enabled && "MainCamera" == cam.gameObject.tag )
					{
						return cam;
					}
				}
				return null;
			}
		}
	}

	public sealed class GUISkin : Object { }

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public static class GUI
	{
		public delegate void WindowFunction( int id );

		public static GUISkin skin { get; set; }

		public static bool Button( Rect position, string text )
		{
			return GUILayout.Button( text );
		}
	}

	public static class GUILayout
	{
		public static Rect Window( int id, Rect screenRect, GUI.WindowFunction func, string text )
		{
			Host.Controls.Add( "window " + id + ( string.IsNullOrEmpty( text ) ? string.Empty : ": " + text ) );
			func( id );
			return screenRect;
		}

		public static bool Button( string text )
		{
			Host.Controls.Add( "button: " + text );
			return Host.TakePress( text );
		}

		public static void Label( string text )
		{
			Host.Controls.Add( "label: " + text );
		}

		public static void Space( float pixels ) { }
		public static void FlexibleSpace() { }
	}
}
