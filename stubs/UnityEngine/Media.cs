/*
 * Stand-in for the engine (not the engine itself): plain stand-ins for the renderer and the audio
 * output. Nothing is drawn or heard; renderers, materials, blits, particles and sounds keep the
 * state the game's scripts set and read, and a clip streamed from an address is ready to play
 * once its bytes have arrived.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Texture : Object { }
	public sealed class Texture2D : Texture { }
	public sealed class Font : Object { }
	public sealed class Shader : Object { }

	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
	}

	public sealed class Material : Object
	{
		internal Shader m_shader;
		internal Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Color color = Color.white;
		public Vector2 mainTextureScale = new Vector2( 1, 1 );

		Material() { }

		public Material( Shader shader )
		{
			m_shader = shader;
			m_name = null == shader ? "Default" : shader.name;
		}

		internal Material( Material source )
		{
			m_name = source.name;
			m_shader = source.m_shader;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
			m_floats = new Dictionary<string, float>( source.m_floats );
		}

		public void SetFloat( string propertyName, float value )
		{
			m_floats[propertyName] = value;
		}
	}

	public sealed class Renderer : Component
	{
		internal bool m_enabled = true;
		internal Material m_sharedMaterial;
		[System.NonSerialized] internal bool m_ownMaterial;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		// The renderer's own copy, made on first use.
		public Material material
		{
			get
			{
				if( !m_ownMaterial )
				{
					m_sharedMaterial = null == m_sharedMaterial ? new Material( (Shader)null ) : new Material( m_sharedMaterial );
					m_ownMaterial = true;
				}
				return m_sharedMaterial;
			}
			set
			{
				m_sharedMaterial = value;
				m_ownMaterial = true;
			}
		}

		public Bounds bounds
		{
			get { return new Bounds { center = transform.position, size = transform.lossyScale }; }
		}
	}

	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public static class Graphics
	{
		internal static List<(Texture source, RenderTexture dest, Material mat)> s_blits = new List<(Texture, RenderTexture, Material)>();

		public static void Blit( Texture source, RenderTexture dest )
		{
			Blit( source, dest, null );
		}

		public static void Blit( Texture source, RenderTexture dest, Material mat )
		{
			s_blits.Add( ( source, dest, mat ) );
		}
	}

	public sealed class ParticleEmitter : Component
	{
		internal int m_emitted;

		public bool emit = true;
		public Vector3 worldVelocity;

		public void Emit( int count )
		{
			m_emitted += count;
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	public sealed class AudioClip : Object
	{
		internal float m_length;
		[System.NonSerialized] internal Task<byte[]> m_download;

		// A streamed clip is read as 16-bit stereo at 44.1 kHz.
		internal float length
		{
			get { return null == m_download ? m_length : ( isReadyToPlay ? m_download.Result.Length / 176400f : 0 ); }
		}

		public bool isReadyToPlay
		{
			get { return null == m_download || ( m_download.IsCompletedSuccessfully && 0 < m_download.Result.Length ); }
		}
	}

	public sealed class AudioSource : Behaviour
	{
		internal float m_endTime;
		internal int m_plays;

		public AudioClip clip;
		public float pitch = 1;
		public float volume = 1;

		// Plays until stopped or until the clip's length has passed, in real time.
		public bool isPlaying
		{
			get { return null != clip && Time.s_realTime < m_endTime; }
		}

		public void Play()
		{
			if( null != clip && clip.isReadyToPlay )
			{
				m_plays++;
				m_endTime = Time.s_realTime + clip.length / System.Math.Max( 0.01f, System.Math.Abs( pitch ) );
			}
		}

		public void Stop()
		{
			m_endTime = 0;
		}
	}

	public sealed class WWW
	{
		readonly string m_url;

		public WWW( string url )
		{
			m_url = url;
		}

		// Fetches the address (http, or file://) in the background.
		public AudioClip GetAudioClip( bool threeD, bool stream )
		{
			AudioClip clip = Host.Asset<AudioClip>( m_url );
			clip.m_download = Fetch( m_url );
			return clip;
		}

		static async Task<byte[]> Fetch( string url )
		{
			if( url.StartsWith( "file://" ) )
			{
				return await File.ReadAllBytesAsync( new System.Uri( url ).LocalPath );
			}
			using( HttpClient client = new HttpClient() )
			{
				return await client.GetByteArrayAsync( url );
			}
		}
	}
}
