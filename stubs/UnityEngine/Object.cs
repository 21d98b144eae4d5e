/*
 * Stand-in for the engine (not the engine itself): the object model the game's scripts use.
 * GameObjects hold components and a Transform; destroyed objects compare equal to null and are
 * false as a bool, as in the engine.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public class RequireComponent : Attribute
	{
		internal Type m_required;
		public RequireComponent( Type requiredComponent ) { m_required = requiredComponent; }
	}

	public class ExecuteInEditMode : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu( string menuName ) { }
	}

	public class Object
	{
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] internal string m_name = string.Empty;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		internal static bool IsNull( Object o )
		{
			return o is null || o.m_destroyed;
		}

		public static implicit operator bool( Object o )
		{
			return !IsNull( o );
		}

		public static bool operator ==( Object a, Object b )
		{
			if( IsNull( a ) || IsNull( b ) )
			{
				return IsNull( a ) && IsNull( b );
			}
			return ReferenceEquals( a, b );
		}

		public static bool operator !=( Object a, Object b )
		{
			return !( a == b );
		}

		public static Object Instantiate( Object original )
		{
			return Host.Clone( original, null, null );
		}

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			return Host.Clone( original, position, rotation );
		}

		public static void Destroy( Object obj )
		{
			if( !IsNull( obj ) )
			{
				Host.s_destroyQueue.Add( obj );
			}
		}

		public static void DestroyObject( Object obj )
		{
			Destroy( obj );
		}

		public static void DestroyImmediate( Object obj )
		{
			Host.DestroyNow( obj );
		}

		public static void DontDestroyOnLoad( Object target )
		{
			GameObject go = target as GameObject ?? ( (Component)target ).gameObject;
			go.transform.root.gameObject.m_keep = true;
		}

		public static Object FindObjectOfType( Type type )
		{
			Object[] found = FindObjectsOfType( type );
			return 0 < found.Length ? found[0] : null;
		}

		public static Object[] FindObjectsOfType( Type type )
		{
			List<Object> found = new List<Object>();
			foreach( GameObject go in Host.s_objects )
			{
				if( !go.m_destroyed && go.activeInHierarchy )
				{
					if( type.IsInstanceOfType( go ) )
					{
						found.Add( go );
					}
					foreach( Component c in go.m_components )
					{
						if( type.IsInstanceOfType( c ) && !c.m_destroyed )
						{
							found.Add( c );
						}
					}
				}
			}
			Array result = Array.CreateInstance( type, found.Count );
			for( int i = 0; i < found.Count; i++ )
			{
				result.SetValue( found[i], i );
			}
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_components = new List<Component>();
		[NonSerialized] internal Transform m_transform;
		[NonSerialized] internal bool m_active = true;
		[NonSerialized] internal bool m_isPrefab;
		[NonSerialized] internal bool m_keep;

		public string tag = "Untagged";
		public int layer;
		public bool isStatic;

		public GameObject() : this( "New Game Object" ) { }

		public GameObject( string name ) : this( name, false ) { }

		internal GameObject( string name, bool isPrefab )
		{
			m_name = name;
			m_isPrefab = isPrefab;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add( m_transform );
			if( !isPrefab )
			{
				Host.s_objects.Add( this );
			}
		}

		public Transform transform { get { return m_transform; } }

		internal bool activeInHierarchy
		{
			get { return m_active && ( m_transform.m_parent is null || m_transform.m_parent.gameObject.activeInHierarchy ); }
		}

		public void SetActive( bool value )
		{
			// Activation only runs Awake. No OnEnable or OnDisable is sent when an object or a
			// Behaviour is switched on or off, unlike the engine.
			m_active = value;
			if( activeInHierarchy && !m_isPrefab && !Host.s_building )
			{
				Host.AwakeTree( this );
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent( typeof( T ) );
		}

		internal Component GetComponent( Type type )
		{
			foreach( Component c in m_components )
			{
				if( type.IsInstanceOfType( c ) && !c.m_destroyed )
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			// Components on every descendant are returned, inactive ones included. By default the
			// engine leaves out components on inactive objects.
			Host.Walk( this, go => { foreach( Component c in go.m_components ) { if( c is T t ) found.Add( t ); } } );
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}

		internal Component AddComponent( Type type )
		{
			foreach( RequireComponent req in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
			{
				if( null == GetComponent( req.m_required ) )
				{
					AddComponent( req.m_required );
				}
			}
			Component c = (Component)Activator.CreateInstance( type, true );
			c.m_gameObject = this;
			m_components.Add( c );
			if( !m_isPrefab && !Host.s_building && activeInHierarchy )
			{
				Host.AwakeComponent( c );
			}
			return c;
		}

		public static GameObject Find( string name )
		{
			foreach( GameObject go in Host.s_objects )
			{
				if( !go.m_destroyed && go.activeInHierarchy && go.name == name )
				{
					return go;
				}
			}
			return null;
		}

		public void SendMessage( string methodName, object value, SendMessageOptions options )
		{
			if( !Host.Send( this, methodName, value ) && SendMessageOptions.RequireReceiver == options )
			{
				// The engine reports a missing receiver as an error. This stub writes it as a
				// plain Debug.Log line.
				Debug.Log( "SendMessage " + methodName + " has no receiver!" );
			}
		}

		public void BroadcastMessage( string methodName, object parameter, SendMessageOptions options )
		{
			bool received = false;
			Host.Walk( this, go => { if( go.activeInHierarchy ) received |= Host.Send( go, methodName, parameter ); } );
			if( !received && SendMessageOptions.RequireReceiver == options )
			{
				Debug.Log( "BroadcastMessage " + methodName + " has no receiver!" );
			}
		}

		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.m_transform; } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }

		public GUIText guiText { get { return m_gameObject.guiText; } }
		public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }
		public Light light { get { return GetComponent<Light>(); } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_started;

		public void Invoke( string methodName, float time )
		{
			Host.s_invokes.Add( new Host.Invocation { m_target = this, m_method = methodName, m_time = Time.time + time } );
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		internal Vector3 lossyScale
		{
			get { return m_parent is null ? m_localScale : Vector3.Scale( m_parent.lossyScale, m_localScale ); }
		}

		public Vector3 position
		{
			get { return m_parent is null ? m_localPosition : m_parent.position + m_parent.rotation * Vector3.Scale( m_parent.lossyScale, m_localPosition ); }
			set { m_localPosition = m_parent is null ? value : Vector3.Unscale( Quaternion.Inverse( m_parent.rotation ) * ( value - m_parent.position ), m_parent.lossyScale ); }
		}

		public Quaternion rotation
		{
			get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent is null ? value : Quaternion.Inverse( m_parent.rotation ) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		internal Transform root { get { return m_parent is null ? this : m_parent.root; } }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				SetParentRaw( value );
				position = pos;
				rotation = rot;
				m_localScale = m_parent is null ? scale : Vector3.Unscale( scale, m_parent.lossyScale );
			}
		}

		internal void SetParentRaw( Transform value )
		{
			if( !( m_parent is null ) )
			{
				m_parent.m_children.Remove( this );
			}
			m_parent = value;
			if( !( value is null ) )
			{
				value.m_children.Add( this );
			}
		}

		public Transform Find( string name )
		{
			// Only direct children are matched, by exact name. The engine's Transform.Find also
			// takes a slash-separated path into deeper children.
			foreach( Transform child in m_children )
			{
				if( child.name == name && !child.m_destroyed )
				{
					return child;
				}
			}
			return null;
		}

		public void Rotate( Vector3 eulerAngles )
		{
			m_localRotation = m_localRotation * Quaternion.Euler( eulerAngles.x, eulerAngles.y, eulerAngles.z );
		}

		public void LookAt( Transform target )
		{
			rotation = Quaternion.LookRotation( target.position - position );
		}

		public void DetachChildren()
		{
			foreach( Transform child in m_children.ToArray() )
			{
				child.parent = null;
			}
		}
	}
}
