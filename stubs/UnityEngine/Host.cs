/*
 * Stand-in for the engine (not the engine itself): the frame loop and the small host interface
 * through which the example and the tests build scenes, feed input and read what was drawn.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation
		{
			public MonoBehaviour m_target;
			public string m_method;
			public float m_time;
		}

		internal const float c_frameTime = 1.0f / 60.0f;
		internal const float c_fixedTime = 0.02f;

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Object> s_destroyQueue = new List<Object>();
		internal static List<Invocation> s_invokes = new List<Invocation>();
		internal static bool s_building;
		internal static int s_pendingLevel = -1;
		static float s_fixedTimeLeft;
		static string s_press;
		static bool s_pressed;
		static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Builds level i into the scene; called by Application.LoadLevel.</summary>
		public static Action<int> LevelBuilder;
		/// <summary>Where printed lines go; they are also kept in Log.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Log = new List<string>();
		/// <summary>The OnGUI controls drawn in the last frame, as "kind: text".</summary>
		public static readonly List<string> Controls = new List<string>();

		/// <summary>Empties the scene and the engine's state, then loads level 0 with the builder.</summary>
		public static void Start( Action<int> levelBuilder, int levelCount, string prefsFile = null )
		{
			foreach( GameObject go in s_objects.ToArray() )
			{
				DestroyNow( go );
			}
			s_destroyQueue.Clear();
			s_invokes.Clear();
			s_pendingLevel = -1;
			s_fixedTimeLeft = 0;
			Log.Clear();
			Controls.Clear();
			Time.Reset();
			Input.Clear();
			Screen.width = 1024;
			Screen.height = 768;
			AudioListener.volume = 1;
			Application.targetFrameRate = -1;
			Application.levelCount = levelCount;
			PlayerPrefs.Load( prefsFile );
			LevelBuilder = levelBuilder;
			LoadLevelNow( 0 );
		}

		public static void Print( string line )
		{
			Log.Add( line );
			Output?.Invoke( line );
		}

		public static void Seed( int seed )
		{
			Random.s_random = new System.Random( seed );
		}

		public static void SetScreen( int width, int height )
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetPlatform( RuntimePlatform platform )
		{
			Application.platform = platform;
		}

		/// <summary>A GameObject kept out of the scene, as an original for Instantiate.</summary>
		public static GameObject Prefab( string name )
		{
			return new GameObject( name, true );
		}

		/// <summary>A blank placeholder asset (texture, clip, material, font ...) with a name.</summary>
		public static T Asset<T>( string name ) where T : Object
		{
			T asset = (T)Activator.CreateInstance( typeof( T ), true );
			asset.name = name;
			return asset;
		}

		/// <summary>Input for the next frame: a touch, which also moves the mouse as a phone does.</summary>
		public static void Touch( float x, float y, TouchPhase phase )
		{
			Input.s_touches.Add( new Touch { position = new Vector2( x, y ), phase = phase } );
			Mouse( x, y, TouchPhase.Began == phase, TouchPhase.Ended != phase && TouchPhase.Canceled != phase, TouchPhase.Ended == phase );
		}

		public static void Mouse( float x, float y, bool down, bool held, bool up )
		{
			Input.mousePosition = new Vector3( x, y, 0 );
			Input.s_mouseDown = down;
			Input.s_mouseHeld = held;
			Input.s_mouseUp = up;
		}

		/// <summary>A key (KeyCode name or key name) pressed down in the next frame.</summary>
		public static void Key( string name, bool held = false )
		{
			( held ? Input.s_keysHeld : Input.s_keysDown ).Add( name.ToLowerInvariant() );
		}

		/// <summary>Runs one frame in which the OnGUI button with this label is pressed; false if none was drawn.</summary>
		public static bool Press( string label )
		{
			s_press = label;
			s_pressed = false;
			Frame();
			s_press = null;
			return s_pressed;
		}

		internal static bool TakePress( string label )
		{
			if( null != s_press && label == s_press )
			{
				s_press = null;
				s_pressed = true;
				return true;
			}
			return false;
		}

		/// <summary>The app loses (false) or gets (true) the focus.</summary>
		public static void Focus( bool focus )
		{
			foreach( MonoBehaviour b in Behaviours( false ) )
			{
				Call( b, "OnApplicationFocus", focus );
				Call( b, "OnApplicationPause", !focus );
			}
		}

		public static void Frames( int count )
		{
			for( int i = 0; i < count; i++ )
			{
				Frame();
			}
		}

		public static void Frame()
		{
			Time.Advance( c_frameTime );

			if( Input.s_mouseDown )
			{
				GUIElement hit = HitTest( Input.mousePosition );
				if( null != hit )
				{
					// Only a GUITexture or GUIText under the mouse gets OnMouseDown here. The
					// engine also sends it to objects whose collider the mouse ray hits, and this
					// stub never tests colliders.
					Send( hit.gameObject, "OnMouseDown", null );
				}
			}

			s_fixedTimeLeft += Time.deltaTime;
			while( s_fixedTimeLeft >= c_fixedTime )
			{
				s_fixedTimeLeft -= c_fixedTime;
				RunStarts();
				CallAll( "FixedUpdate" );
			}

			RunStarts();
			CallAll( "Update" );
			foreach( Invocation inv in s_invokes.ToArray() )
			{
				if( inv.m_time <= Time.time && s_invokes.Remove( inv ) && !inv.m_target.m_destroyed )
				{
					Call( inv.m_target, inv.m_method, null );
				}
			}
			CallAll( "LateUpdate" );
			Render();

			// A pressed button is followed by a repaint, as the engine's GUI events are.
			Controls.Clear();
			CallAll( "OnGUI" );
			if( s_pressed )
			{
				Controls.Clear();
				CallAll( "OnGUI" );
			}

			EndFrame();
		}

		static void Render()
		{
			Graphics.s_blits.Clear();
			Camera cam = Camera.main;
			if( null == cam )
			{
				return;
			}
			List<MonoBehaviour> scripts = Behaviours( true ).FindAll( b => b.gameObject == cam.gameObject );
			RenderTexture.active = Camera.s_target;
			foreach( MonoBehaviour b in scripts )
			{
				Call( b, "OnPreRender", null );
			}
			RenderTexture source = Camera.s_target;
			foreach( MonoBehaviour b in scripts )
			{
				if( null != Method( b.GetType(), "OnRenderImage", 2 ) )
				{
					RenderTexture destination = Asset<RenderTexture>( "image" );
					Call( b, "OnRenderImage", source, destination );
					source = destination;
				}
			}
		}

		static void EndFrame()
		{
			// Queued destroys are carried out only here, after rendering and OnGUI, so a destroyed
			// object still takes part in the whole frame. The engine removes them after the update
			// loop and before rendering.
			while( 0 < s_destroyQueue.Count )
			{
				Object o = s_destroyQueue[0];
				s_destroyQueue.RemoveAt( 0 );
				DestroyNow( o );
			}
			Input.Clear();
			if( 0 <= s_pendingLevel )
			{
				int level = s_pendingLevel;
				s_pendingLevel = -1;
				LoadLevelNow( level );
			}
		}

		static void LoadLevelNow( int level )
		{
			foreach( GameObject go in s_objects.ToArray() )
			{
				if( !go.m_destroyed && go.transform.m_parent is null && !go.m_keep )
				{
					DestroyNow( go );
				}
			}
			s_invokes.RemoveAll( inv => inv.m_target.m_destroyed );
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0;
			// No OnLevelWasLoaded message is sent once the level is built, unlike the engine's
			// LoadLevel.
			Print( "[level " + level + " loaded]" );
			s_building = true;
			try
			{
				LevelBuilder?.Invoke( level );
			}
			finally
			{
				s_building = false;
			}
			foreach( GameObject go in s_objects.ToArray() )
			{
				if( go.transform.m_parent is null )
				{
					AwakeTree( go );
				}
			}
		}

		internal static void Walk( GameObject go, Action<GameObject> action )
		{
			action( go );
			foreach( Transform child in go.transform.m_children.ToArray() )
			{
				Walk( child.gameObject, action );
			}
		}

		internal static void AwakeTree( GameObject root )
		{
			Walk( root, go =>
			{
				if( go.activeInHierarchy && !go.m_destroyed )
				{
					foreach( Component c in go.m_components.ToArray() )
					{
						AwakeComponent( c );
					}
				}
			} );
		}

		internal static void AwakeComponent( Component c )
		{
			if( c is MonoBehaviour b && !b.m_awoken && !b.m_destroyed )
			{
				b.m_awoken = true;
				Call( b, "Awake", null );
			}
		}

		static List<MonoBehaviour> Behaviours( bool onlyEnabled )
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach( GameObject go in s_objects.ToArray() )
			{
				if( !go.m_destroyed && go.activeInHierarchy )
				{
					foreach( Component c in go.m_components )
					{
						if( c is MonoBehaviour b && b.m_awoken && !b.m_destroyed && ( b.enabled || !onlyEnabled ) )
						{
							list.Add( b );
						}
					}
				}
			}
			return list;
		}

		static void RunStarts()
		{
			bool started = true;
			while( started )
			{
				started = false;
				foreach( MonoBehaviour b in Behaviours( true ) )
				{
					if( !b.m_started && !b.m_destroyed && b.enabled )
					{
						b.m_started = true;
						started = true;
						Call( b, "Start", null );
					}
				}
			}
		}

		static void CallAll( string method )
		{
			foreach( MonoBehaviour b in Behaviours( true ) )
			{
				if( b.m_started && !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy )
				{
					Call( b, method, null );
				}
			}
		}

		static MethodInfo Method( Type type, string name, int argCount )
		{
			if( !s_methods.TryGetValue( ( type, name + argCount ), out MethodInfo found ) )
			{
				for( Type t = type; null != t && null == found; t = t.BaseType )
				{
					foreach( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					{
						if( m.Name == name && m.GetParameters().Length == argCount )
						{
							found = m;
							break;
						}
					}
				}
				s_methods[( type, name + argCount )] = found;
			}
			return found;
		}

		/// <summary>Calls the method by name, with the argument if it takes one; false if it has none.</summary>
		internal static bool Call( MonoBehaviour b, string name, params object[] args )
		{
			args = args ?? new object[] { null };
			MethodInfo m = Method( b.GetType(), name, args.Length ) ?? ( 1 == args.Length ? Method( b.GetType(), name, 0 ) : null );
			if( null == m )
			{
				return false;
			}
			try
			{
				m.Invoke( b, 0 == m.GetParameters().Length ? null : args );
			}
			catch( TargetInvocationException e )
			{
				Print( "Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException );
			}
			return true;
		}

		internal static bool Send( GameObject go, string method, object value )
		{
			bool received = false;
			foreach( Component c in go.m_components.ToArray() )
			{
				if( c is MonoBehaviour b && !b.m_destroyed )
				{
					received |= Call( b, method, value );
				}
			}
			return received;
		}

		/// <summary>The topmost (highest z) enabled GUITexture or GUIText of an active object holding the point.</summary>
		internal static GUIElement HitTest( Vector3 screenPosition )
		{
			GUIElement best = null;
			foreach( GUIElement e in (GUIElement[])Object.FindObjectsOfType( typeof( GUIElement ) ) )
			{
				if( e.enabled && e.GetScreenRect().Contains( screenPosition )
					&& ( null == best || e.transform.position.z > best.transform.position.z ) )
				{
					best = e;
				}
			}
			return best;
		}

		internal static void DestroyNow( Object o )
		{
			if( Object.IsNull( o ) )
			{
				return;
			}
			if( o is GameObject go )
			{
				foreach( Transform child in go.transform.m_children.ToArray() )
				{
					DestroyNow( child.gameObject );
				}
				go.transform.SetParentRaw( null );
				foreach( Component c in go.m_components )
				{
					// Components are only marked destroyed. No OnDisable or OnDestroy is called,
					// unlike the engine, which sends OnDestroy to scripts that had awoken.
					c.m_destroyed = true;
				}
				s_objects.Remove( go );
			}
			else if( o is Transform t )
			{
				// Destroying a Transform is silently ignored here. The engine also refuses to do
				// it, but it logs an error.
				return;
			}
			else if( o is Component c )
			{
				c.gameObject.m_components.Remove( c );
			}
			o.m_destroyed = true;
		}

		/// <summary>Copies an object with its components and children, as Instantiate does.</summary>
		internal static Object Clone( Object original, Vector3? position, Quaternion? rotation )
		{
			GameObject source = original as GameObject ?? ( (Component)original ).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>( ReferenceEqualityComparer.Instance );
			GameObject copy = CopyTree( source, null, map );
			foreach( KeyValuePair<Object, Object> pair in map )
			{
				if( pair.Key is Component )
				{
					CopyFields( pair.Key, pair.Value, map );
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			copy.transform.localScale = source.transform.lossyScale;
			AwakeTree( copy );
			return map[original];
		}

		static GameObject CopyTree( GameObject source, Transform parent, Dictionary<Object, Object> map )
		{
			GameObject copy = new GameObject( source.name );
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.isStatic = source.isStatic;
			copy.m_active = source.m_active;
			copy.transform.SetParentRaw( parent );
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach( Component c in source.m_components )
			{
				if( !( c is Transform ) )
				{
					Component cc = (Component)Activator.CreateInstance( c.GetType(), true );
					cc.m_gameObject = copy;
					copy.m_components.Add( cc );
					map[c] = cc;
				}
			}
			foreach( Transform child in source.transform.m_children )
			{
				CopyTree( child.gameObject, copy.transform, map );
			}
			return copy;
		}

		// Engine components keep all their state; the game's scripts keep their public fields.
		static void CopyFields( Object source, Object copy, Dictionary<Object, Object> map )
		{
			for( Type t = source.GetType(); typeof( Object ) != t; t = t.BaseType )
			{
				bool engineType = t.Assembly == typeof( Object ).Assembly;
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					// Private fields of the game's scripts are skipped even when they carry
					// SerializeField, which the engine copies. Engine types copy every field that
					// is not marked NonSerialized.
					if( f.IsDefined( typeof( NonSerializedAttribute ) ) || !( engineType || f.IsPublic ) )
					{
						continue;
					}
					f.SetValue( copy, Remap( f.GetValue( source ), map ) );
				}
			}
		}

		static object Remap( object value, Dictionary<Object, Object> map )
		{
			if( value is Object o && map.TryGetValue( o, out Object mapped ) )
			{
				return mapped;
			}
			if( value is Array array )
			{
				Array copy = (Array)array.Clone();
				for( int i = 0; i < copy.Length; i++ )
				{
					copy.SetValue( Remap( copy.GetValue( i ), map ), i );
				}
				return copy;
			}
			return value;
		}
	}

}
