/*
 * Helpers for the tests: launch a level of the example's scenes on the engine stand-in, play it
 * with the example's touches, and read what the game shows and saves.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public abstract class Play
{
	protected Play()
	{
		Host.Output = null;
		Host.SetPlatform( RuntimePlatform.Android );
		Global.isAdInited = false;
		GoogleIABEventListener.m_purchasedProduct = string.Empty;
	}

	/// <summary>Starts the game with saved prefs ("int key value" lines) and a random seed, then loads the level.</summary>
	protected static void Launch( int level = 0, string prefs = "", int seed = 1 )
	{
		string file = Path.GetTempFileName();
		File.WriteAllText( file, prefs );
		Host.Seed( seed );
		Host.Start( Scenes.Build, Scenes.c_levelCount, file );
		Host.Frame();
		if( 0 < level )
		{
			Load( level );
		}
	}

	protected static void Load( int level )
	{
		Application.LoadLevel( level );
		Host.Frames( 2 );
	}

	protected static void Wait( float seconds )
	{
		Host.Frames( (int)( seconds * 60 ) );
	}

	protected static T One<T>() where T : Object
	{
		return (T)Object.FindObjectOfType( typeof( T ) );
	}

	protected static GameObject Obj( string name )
	{
		return GameObject.Find( name );
	}

	protected static string Text( string name )
	{
		return Obj( name ).guiText.text;
	}

	protected static bool Shown( string name )
	{
		GameObject go = Obj( name );
		return null != go && ( (GUIElement)go.GetComponent<GUIText>() ?? go.GetComponent<GUITexture>() ).enabled;
	}

	protected static void Tap( string name, float seconds = Host.c_frameTime )
	{
		Rect r = Obj( name ).GetComponent<GUIText>()?.GetScreenRect() ?? Obj( name ).guiTexture.GetScreenRect();
		Program.Hold( r.x + r.width / 2, r.y + r.height / 2, seconds );
	}

	protected static Vehicle[] Cars( string name )
	{
		return Object.FindObjectsOfType( typeof( Vehicle ) ).Cast<Vehicle>().Where( v => v.name.StartsWith( name ) ).ToArray();
	}

	protected static void Place( Vehicle car, int lane, float z )
	{
		car.transform.position = new Vector3( 0, 0.1f, z );
		car.SetLane( lane, true );
	}

	protected static bool Logged( string part )
	{
		return Host.Log.Any( line => line.Contains( part ) );
	}

	/// <summary>Loads a mission level and leaves the car shop with Play.</summary>
	protected static void LeaveShop( int level, string prefs = "", int seed = 1 )
	{
		Launch( level, prefs, seed );
		Wait( 1.1f );
		Tap( "shopPlay" );
	}

	/// <summary>Taps the intro's Tap to Begin and waits for the bars to slide away.</summary>
	protected static void TapToBegin()
	{
		Program.Hold( 500, 400, Host.c_frameTime );
		Wait( 1.1f );
	}

	/// <summary>Loads a mission level, leaves the car shop with Play and taps the intro away.</summary>
	protected static Vehicle Drive( int level, string prefs = "", int seed = 1 )
	{
		LeaveShop( level, prefs, seed );
		Wait( 1.1f );
		TapToBegin();
		return One<TrafficManager>().GetPlayerCar();
	}
}
