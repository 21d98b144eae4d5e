/*
 * Stand-in for the engine (not the engine itself): application, time, screen, input, saved
 * preferences and the debug log, as the game's scripts call them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static int levelCount { get; internal set; }
		public static int targetFrameRate { get; set; }

		// A player, not the editor: the editor-only branches stay closed.
		public static bool isEditor { get { return false; } }

		// An Android phone, as the billing and ad stand-ins are; Host.SetPlatform changes it.
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;

		/// <summary>
		/// The current working directory here, where Unity gives the folder of the game's data.
		/// </summary>
		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }

		// The level is loaded at the end of the frame.
		public static void LoadLevel( int index )
		{
			Host.s_pendingLevel = index;
		}

		public static void Quit()
		{
			// Only prints here, where Unity ends the player.
			Host.Print( "[Application.Quit]" );
		}

		public static void OpenURL( string url )
		{
			// Only prints here, where Unity opens the address.
			Host.Print( "[OpenURL " + url + "]" );
		}

		public static void CaptureScreenshot( string filename, int superSize )
		{
			// Only prints here; no picture file is written, unlike Unity.
			Host.Print( "[CaptureScreenshot " + filename + " supersize " + superSize + "]" );
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float timeScale { get; set; }
		public static float timeSinceLevelLoad { get; internal set; }
		internal static float s_realTime;

		internal static void Reset()
		{
			time = deltaTime = smoothDeltaTime = timeSinceLevelLoad = s_realTime = 0;
			timeScale = 1;
		}

		internal static void Advance( float frameTime )
		{
			deltaTime = frameTime * timeScale;
			// Equal to deltaTime here, whereas Unity smooths it over recent frames.
			smoothDeltaTime = deltaTime;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			s_realTime += frameTime;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static List<Touch> s_touches = new List<Touch>();
		internal static HashSet<string> s_keysDown = new HashSet<string>();
		internal static HashSet<string> s_keysHeld = new HashSet<string>();
		internal static bool s_mouseDown;
		internal static bool s_mouseHeld;
		internal static bool s_mouseUp;

		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return s_touches.Count; } }

		public static Touch GetTouch( int index ) { return s_touches[index]; }
		/// <summary>
		/// Only button 0 can read true here; Unity also reports the other buttons.
		/// </summary>
		public static bool GetMouseButtonDown( int button ) { return 0 == button && s_mouseDown; }
		public static bool GetMouseButton( int button ) { return 0 == button && s_mouseHeld; }
		public static bool GetMouseButtonUp( int button ) { return 0 == button && s_mouseUp; }
		public static bool GetKeyDown( KeyCode key ) { return GetKeyDown( key.ToString() ); }
		public static bool GetKeyDown( string name ) { return s_keysDown.Contains( name.ToLowerInvariant() ); }
		public static bool GetKey( string name ) { return GetKeyDown( name ) || s_keysHeld.Contains( name.ToLowerInvariant() ); }

		// Input is given per frame.
		internal static void Clear()
		{
			s_touches.Clear();
			s_keysDown.Clear();
			s_keysHeld.Clear();
			s_mouseDown = s_mouseHeld = s_mouseUp = false;
		}
	}

	/// <summary>Kept in a file when the host names one (one "kind key value" a line), else in memory.</summary>
	public static class PlayerPrefs
	{
		internal static SortedDictionary<string, object> s_values = new SortedDictionary<string, object>();
		static string s_file;

		public static int GetInt( string key, int defaultValue = 0 )
		{
			return s_values.TryGetValue( key, out object v ) && v is int i ? i : defaultValue;
		}

		public static string GetString( string key, string defaultValue = "" )
		{
			return s_values.TryGetValue( key, out object v ) && v is string s ? s : defaultValue;
		}

		public static void SetInt( string key, int value ) { Set( key, value ); }
		public static void SetString( string key, string value ) { Set( key, value ); }

		static void Set( string key, object value )
		{
			s_values[key] = value;
			if( null != s_file )
			{
				File.WriteAllLines( s_file, s_values.Select( p => ( p.Value is int ? "int " : "string " ) + p.Key + " " + p.Value ) );
			}
		}

		internal static void Load( string file )
		{
			s_file = file;
			s_values.Clear();
			if( null != file && File.Exists( file ) )
			{
				foreach( string line in File.ReadAllLines( file ) )
				{
					string[] parts = line.Split( ' ', 3 );
					if( 3 == parts.Length )
					{
						s_values[parts[1]] = "int" == parts[0] ? (object)int.Parse( parts[2] ) : parts[2];
					}
				}
			}
		}
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Host.Print( null == message ? "Null" : message.ToString() );
		}

		// The editor's pause: nothing in a player.
		public static void Break() { }
	}
}
