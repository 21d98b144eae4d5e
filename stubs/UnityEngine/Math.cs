/*
 * Stand-in for the engine (not the engine itself): vectors, rotations, colours, rectangles and
 * the math and random helpers the game's scripts call.
 */
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		internal static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt( sqrMagnitude ); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1E-05f ? this / m : zero;
			}
		}

		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }

		internal static Vector3 Unscale( Vector3 a, Vector3 b )
		{
			return new Vector3( 0 == b.x ? 0 : a.x / b.x, 0 == b.y ? 0 : a.y / b.y, 0 == b.z ? 0 : a.z / b.z );
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }

		// Equal within the engine's small tolerance.
		public static bool operator ==( Vector3 a, Vector3 b ) { return ( a - b ).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z );
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		static Quaternion Axis( float degrees, int axis )
		{
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin( half );
			return new Quaternion( 0 == axis ? s : 0, 1 == axis ? s : 0, 2 == axis ? s : 0, (float)Math.Cos( half ) );
		}

		// Rotates about z, then x, then y, as the engine does.
		public static Quaternion Euler( float x, float y, float z )
		{
			return Axis( y, 1 ) * Axis( x, 0 ) * Axis( z, 2 );
		}

		internal static Quaternion Inverse( Quaternion q ) { return new Quaternion( -q.x, -q.y, -q.z, q.w ); }

		internal static Quaternion LookRotation( Vector3 forward )
		{
			Vector3 f = forward.normalized;
			// A zero or near-zero direction silently gives identity here. The engine also returns
			// identity, but it logs that the viewing vector is zero.
			if( Vector3.zero == f )
			{
				return identity;
			}
			double yaw = Math.Atan2( f.x, f.z ) * 180.0 / Math.PI;
			double pitch = -Math.Asin( Math.Clamp( f.y, -1f, 1f ) ) * 180.0 / Math.PI;
			return Euler( (float)pitch, (float)yaw, 0 );
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = 2.0f * Cross( u, v );
			return v + q.w * t + Cross( u, t );
		}

		static Vector3 Cross( Vector3 a, Vector3 b )
		{
			return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color( float r, float g, float b ) : this( r, g, b, 1 ) { }

		public static Color white { get { return new Color( 1, 1, 1, 1 ); } }
		public static Color gray { get { return new Color( 0.5f, 0.5f, 0.5f, 1 ); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }

		internal bool Contains( Vector3 p )
		{
			return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Abs( float f ) { return Math.Abs( f ); }
		public static float Min( float a, float b ) { return Math.Min( a, b ); }
		public static float Round( float f ) { return (float)Math.Round( f ); }
		public static float Clamp( float value, float min, float max ) { return value < min ? min : ( value > max ? max : value ); }
		public static int Clamp( int value, int min, int max ) { return value < min ? min : ( value > max ? max : value ); }
		public static float Clamp01( float value ) { return Clamp( value, 0, 1 ); }
	}

	public static class Random
	{
		internal static System.Random s_random = new System.Random();

		// The top is exclusive for ints and inclusive for floats.
		public static int Range( int min, int max )
		{
			return max <= min ? min : s_random.Next( min, max );
		}

		public static float Range( float min, float max )
		{
			return min + (float)s_random.NextDouble() * ( max - min );
		}
	}
}
