/*
 * Counts launches in PlayerPrefs and, from the second launch on, initialises Chartboost once per
 * run and caches an interstitial. Update then checks the cache every frame and shows the ad as
 * soon as one is ready, at most once per component. All cache and show calls share one location
 * tag.
 */
using UnityEngine;

public class Ads : MonoBehaviour {
	private const string c_cbAppId = "YOUR_CHARTBOOST_APP_ID";
	private const string c_cbAppSig = "YOUR_CHARTBOOST_APP_SIGNATURE";
	
	// the location tag will show up in the Chartboost dashboard allowing you to test cache and impression rates across levels
	private const string c_location = "None";    
	private bool m_adShown = false;
	
	private void Start()
	{
		// GetInt returns 0 for a missing key, so the first launch stores 1 and skips ads, while
		// the second stores 2 and goes on.
		int counter = PlayerPrefs.GetInt("adcounter") + 1;
		PlayerPrefs.SetInt("adcounter", counter); 
		
		if(counter > 1)
		{
			if (!Global.isAdInited)
			{
				// The flag is static, so an Ads instance in a reloaded scene skips init but still
				// caches a new ad.
				Global.isAdInited = true;
				ChartboostAndroid.init(c_cbAppId, c_cbAppSig, true);
			}
			        
			// cache an interstitial
			CacheFullscreenAd();        
		}
	}
	
	private void Update()
	{
		// once we have an interstitial cached we can show it
		if(!m_adShown && HasCachedFullscreenAd())
		{
            ShowFullscreenAd();
			// Set after showing so this component never shows a second ad.
			m_adShown = true;
		}
	}
	
	/// <summary>
	/// Cache the more games 
	/// </summary>
	public void CacheMoreGames()
	{
		ChartboostAndroid.cacheMoreApps(c_location);
	}

    /// <summary>
    /// Cache the full screen ad
    /// </summary>
    public void CacheFullscreenAd()
    {
        ChartboostAndroid.cacheInterstitial(c_location);
    }

    /// <summary>
    /// Determines whether this instance has cached full screen ad.
    /// </summary>
    public bool HasCachedFullscreenAd()
    {
        return ChartboostAndroid.hasCachedInterstitial(c_location);
    }
	
	/// <summary>
	/// Shows the more games if in the cache
	/// </summary>
	public void ShowMoreGames()
	{
		ChartboostAndroid.showMoreApps(c_location);
	}

    /// <summary>
    /// Shows the interstitial if in the cache
    /// </summary>
    public bool ShowFullscreenAd()
    {
        // Checks the cache again, so the caller gets false instead of a show call when nothing is
        // ready.
        if (HasCachedFullscreenAd())
        {
            ChartboostAndroid.showInterstitial(c_location);
            return true;
        }

        return false;
    }
}
