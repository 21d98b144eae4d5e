/*
 * Stand-in for the Chartboost ad service's Android plug-in (not the service): after init, caching
 * readies an ad for its location, and showing prints that the ad was shown and uses it up.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ChartboostAndroid
{
	private static bool m_inited = false;
	private static HashSet<string> m_interstitials = new HashSet<string>();
	private static HashSet<string> m_moreApps = new HashSet<string>();

	public static void init( string appId, string appSignature, bool testMode )
	{
		m_inited = true;
		Debug.Log( "Chartboost: init " + appId );
	}

	public static void cacheInterstitial( string location )
	{
		if( m_inited )
		{
			m_interstitials.Add( location );
		}
	}

	public static bool hasCachedInterstitial( string location )
	{
		return m_interstitials.Contains( location );
	}

	public static void showInterstitial( string location )
	{
		if( m_interstitials.Remove( location ) )
		{
			Debug.Log( "Chartboost: interstitial shown at " + location );
		}
	}

	public static void cacheMoreApps( string location )
	{
		if( m_inited )
		{
			m_moreApps.Add( location );
		}
	}

	public static void showMoreApps( string location )
	{
		if( m_moreApps.Remove( location ) )
		{
			Debug.Log( "Chartboost: more apps shown at " + location );
		}
	}
}
