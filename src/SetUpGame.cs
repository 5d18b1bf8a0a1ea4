/*
 * Caches Chartboost ads at start, then polls every 31 frames for a ready interstitial and a ready
 * more-apps page. It shows the first ready interstitial once, and falls back once to the
 * UM_AdManager interstitial if a Chartboost interstitial fails to load.
 */
using UnityEngine;
using ChartboostSDK;

public class SetUpGame : MonoBehaviour {
	
	int frameCount;
	bool hasInterstitial, hasMoreApps;
	bool display_once = true;
	bool display_admob_once = true;
	
	// Use this for initialization
	void Start()
	{
		Chartboost.setAutoCacheAds (true);
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.cacheInterstitial (CBLocation.Default);
		Chartboost.cacheMoreApps (CBLocation.Default);
	}
	
	void OnDestroy()
	{
		// Unsubscribes so the static event no longer points at this destroyed component.
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
	}
	
	void Update()
	{
		frameCount++;
		// The count reaches 31 before a poll and then resets, so the readiness flags can lag by up
		// to 31 frames.
		if(frameCount > 30)
		{
			hasInterstitial = Chartboost.hasInterstitial(CBLocation.Default);
			hasMoreApps = Chartboost.hasMoreApps(CBLocation.Default);
			frameCount = 0;
		}
		
		if (hasInterstitial && display_once) {
			Debug.Log ("display ad");
			Chartboost.showInterstitial (CBLocation.Default);
			display_once = false;
		}
	}
	
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) 
	{
		Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));

			// The fallback ad is set up and started at most once per component, even if failures
			// repeat.
			if (display_admob_once) {
				SA_Singleton<UM_AdManager>.instance.Init();
				SA_Singleton<UM_AdManager>.instance.StartInterstitialAd();

				display_admob_once = false;
			}
	}
	
	public void more_games() {
		// Uses the last polled flag, so this does nothing until a poll has seen the more-apps page
		// ready.
		if (hasMoreApps)
		{
			Chartboost.showMoreApps(CBLocation.Default);
		}
	}
	
	
}
