/*
 * The example host: plays the game from a command script on standard input, one command a line,
 * and prints what a player would see or hear of. Pixel coordinates have their origin at the
 * bottom left. Usage: dotnet run --project example -- [prefs-file] < script.txt
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const int c_fps = 60;

	public static void Main( string[] args )
	{
		// Takes the player-preferences file from the first argument when there is one, and
		// otherwise uses "playerprefs.txt".
		Host.Start( Scenes.Build, Scenes.c_levelCount, 0 < args.Length ? args[0] : "playerprefs.txt" );
		string line;
		// Reads lines until standard input ends or Run returns false for "quit". The loop body is
		// empty because Run does all the work.
		while( null != ( line = Console.ReadLine() ) && Run( line ) )
		{
		}
	}

	static float Number( string s )
	{
		// Parses with the invariant culture, so "0.5" in a script reads the same on every machine
		// whatever its locale.
		return float.Parse( s, CultureInfo.InvariantCulture );
	}

	static int Frames( float seconds )
	{
		// Rounds to the nearest whole frame at c_fps. For example, 0.25 s gives 15 frames, and
		// 0.005 s gives 0.3, which rounds to 0 frames.
		return (int)Math.Round( seconds * c_fps );
	}

	/// <summary>Runs one command line; false once the script says quit.</summary>
	public static bool Run( string line )
	{
		// Drops everything from the first '#' on, then splits on any whitespace and removes empty
		// entries. Blank lines and comment-only lines therefore give no tokens and are skipped.
		string[] a = line.Split( '#' )[0].Split( (char[])null, StringSplitOptions.RemoveEmptyEntries );
		if( 0 == a.Length )
		{
			return true;
		}
		switch( a[0] )
		{
		case "level":
			// Loads the level by its index, then steps one frame before the next command is read.
			Application.LoadLevel( int.Parse( a[1] ) );
			Host.Frame();
			break;
		case "wait":
			Host.Frames( Frames( Number( a[1] ) ) );
			break;
		case "tap":
			// A tap is a hold for one frame's time. Frames(1/60) is 1, so the touch goes Began,
			// one Stationary, then Ended over three frames.
			Hold( Number( a[1] ), Number( a[2] ), 1.0f / c_fps );
			break;
		case "hold":
			Hold( Number( a[1] ), Number( a[2] ), Number( a[3] ) );
			break;
		case "swipe":
			// The optional sixth token is how long to stay at the end point. Without it the touch
			// ends straight after the last move.
			Swipe( Number( a[1] ), Number( a[2] ), Number( a[3] ), Number( a[4] ), 5 < a.Length ? Number( a[5] ) : 0 );
			break;
		case "key":
			Host.Key( a[1] );
			Host.Frame();
			break;
		case "button":
			// Rejoins the rest of the line with single spaces, so a label of several words works,
			// but runs of spaces in it collapse to one.
			string label = string.Join( " ", a.Skip( 1 ) );
			if( !Host.Press( label ) )
			{
				Console.WriteLine( "no button \"" + label + "\" on the screen" );
			}
			break;
		case "focus":
			Host.Focus( "on" == a[1] );
			Host.Frame();
			break;
		case "size":
			Host.SetScreen( int.Parse( a[1] ), int.Parse( a[2] ) );
			break;
		case "seed":
			Host.Seed( int.Parse( a[1] ) );
			break;
		case "screen":
			PrintScreen();
			break;
		case "find":
			Find( a[1] );
			break;
		case "prefs":
			foreach( var pref in PlayerPrefs.s_values )
			{
				Console.WriteLine( "  " + pref.Key + " = " + pref.Value );
			}
			break;
		// Returning false is the only way Run stops the loop in Main.
		case "quit":
			return false;
		default:
			Console.WriteLine( "unknown command: " + line );
			break;
		}
		return true;
	}

	/// <summary>A touch pressed, held for the given time (one frame at least), then released.</summary>
	public static void Hold( float x, float y, float seconds )
	{
		Host.Touch( x, y, TouchPhase.Began );
		Host.Frame();
		// Math.Max keeps at least one Stationary frame for zero or tiny times. Holding 0.5 s gives
		// 30 Stationary frames, 32 frames in all.
		for( int i = 0; i < Math.Max( 1, Frames( seconds ) ); i++ )
		{
			Host.Touch( x, y, TouchPhase.Stationary );
			Host.Frame();
		}
		Host.Touch( x, y, TouchPhase.Ended );
		Host.Frame();
	}

	/// <summary>A touch moved over 0.25 s, held at its end for the given time, then released.</summary>
	public static void Swipe( float x1, float y1, float x2, float y2, float holdSeconds = 0 )
	{
		Host.Touch( x1, y1, TouchPhase.Began );
		Host.Frame();
		// 60 / 4 = 15 moves, one per frame, which makes a quarter second.
		int steps = c_fps / 4;
		for( int i = 1; i <= steps; i++ )
		{
			// Interpolates by i/steps, so the first move is already 1/15 of the way and the last
			// lands exactly on the end point. From x 100 to 400 the moves go 120, 140, and so on
			// up to 400.
			Host.Touch( x1 + ( x2 - x1 ) * i / steps, y1 + ( y2 - y1 ) * i / steps, TouchPhase.Moved );
			Host.Frame();
		}
		// Unlike Hold there is no minimum here, so a hold time of 0 sends no Stationary frame.
		for( int i = 0; i < Frames( holdSeconds ); i++ )
		{
			Host.Touch( x2, y2, TouchPhase.Stationary );
			Host.Frame();
		}
		Host.Touch( x2, y2, TouchPhase.Ended );
		Host.Frame();
	}

	static string Format( Rect r )
	{
		return string.Format( CultureInfo.InvariantCulture, "({0:F0}, {1:F0}, {2:F0}, {3:F0})", r.x, r.y, r.width, r.height );
	}

	static void PrintScreen()
	{
		Console.WriteLine( "-- level " + Application.loadedLevel + ", " + Time.timeSinceLevelLoad.ToString( "F1", CultureInfo.InvariantCulture ) + " s" );
		// Keeps enabled elements, drops texts whose text is empty, and keeps only rects that
		// overlap the screen. It orders them by top edge, highest first, since the origin is
		// bottom left; ties are ordered left to right.
		var shown = ( (GUIElement[])UnityEngine.Object.FindObjectsOfType( typeof( GUIElement ) ) )
			.Where( e => e.enabled && !( e is GUIText t && string.IsNullOrEmpty( t.text ) ) )
			.Select( e => ( element: e, rect: e.GetScreenRect() ) )
			.Where( e => e.rect.x < Screen.width && e.rect.x + e.rect.width > 0 && e.rect.y < Screen.height && e.rect.y + e.rect.height > 0 )
			.OrderByDescending( e => e.rect.y + e.rect.height ).ThenBy( e => e.rect.x );
		foreach( var e in shown )
		{
			if( e.element is GUIText text )
			{
				Console.WriteLine( "  text " + text.name + " \"" + text.text.Replace( "\n", " / " ) + "\" " + Format( e.rect ) );
			}
			else
			{
				// Every element that is not a GUIText is read as a GUITexture here.
				Color c = ( (GUITexture)e.element ).color;
				Console.WriteLine( "  tex  " + e.element.name + " " + Format( e.rect ) + string.Format( CultureInfo.InvariantCulture, " colour ({0:F2}, {1:F2}, {2:F2}, {3:F2})", c.r, c.g, c.b, c.a ) );
			}
		}
		foreach( string control in Host.Controls )
		{
			Console.WriteLine( "  gui  " + control );
		}
	}

	static void Find( string text )
	{
		// Names match by case-sensitive substring, and only objects active in the hierarchy are
		// listed.
		foreach( GameObject go in Host.s_objects.Where( g => g.activeInHierarchy && g.name.Contains( text ) ) )
		{
			Renderer r = go.GetComponent<Renderer>();
			AudioSource sound = go.GetComponent<AudioSource>();
			Camera cam = go.GetComponent<Camera>();
			// The renderer state, the sound and the field of view are each appended only when the
			// object has that component.
			Console.WriteLine( "  " + go.name + " at " + go.transform.position + " scale " + go.transform.lossyScale + ( null == r ? string.Empty : r.enabled ? " shown" : " hidden" )
				+ ( null == sound ? string.Empty : string.Format( CultureInfo.InvariantCulture, ", sound {0} {1} at pitch {2:F2}", null == sound.clip ? "none" : sound.clip.name, sound.isPlaying ? "playing" : "stopped", sound.pitch ) )
				+ ( null == cam ? string.Empty : string.Format( CultureInfo.InvariantCulture, ", field of view {0:F1}", cam.fieldOfView ) ) );
		}
	}
}
