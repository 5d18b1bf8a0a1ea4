// Stand-in for the ad SDKs (ChartboostSDK's Chartboost, CBLocation and CBImpressionError;
// SA_Singleton<T>; UM_AdManager). There is no ad network here: caching an interstitial reports a
// load failure and holds no ad, unless a test's own call gives one; showing and the fallback
// manager only log what they would do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() { return name; }
    }

    public enum CBImpressionError { Internal, InternetUnavailable, NoAdFound }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), moreApps = new HashSet<CBLocation>();

        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        /// <summary>For tests only: an interstitial or more-apps page as if the network had sent one.</summary>
        public static void GiveForTest(CBLocation location, bool interstitial)
        {
            (interstitial ? interstitials : moreApps).Add(location);
        }

        public static void setAutoCacheAds(bool autoCacheAds) { }

        /// <summary>With no network the load fails at once.</summary>
        public static void cacheInterstitial(CBLocation location)
        {
            if (!interstitials.Contains(location)) didFailToLoadInterstitial?.Invoke(location, CBImpressionError.InternetUnavailable);
        }

        public static void cacheMoreApps(CBLocation location) { }
        public static bool hasInterstitial(CBLocation location) { return interstitials.Contains(location); }
        public static bool hasMoreApps(CBLocation location) { return moreApps.Contains(location); }

        public static void showInterstitial(CBLocation location)
        {
            if (interstitials.Remove(location)) Debug.Log("Chartboost: interstitial shown at " + location);
        }

        public static void showMoreApps(CBLocation location)
        {
            if (moreApps.Remove(location)) Debug.Log("Chartboost: more apps shown at " + location);
        }
    }
}

/// <summary>The one instance of T, made on a new object the first time it is asked for.</summary>
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instanceOfT;

    public static T instance
    {
        get
        {
            if (instanceOfT == null) instanceOfT = new GameObject(typeof(T).Name).AddComponent<T>();
            return instanceOfT;
        }
    }
}

public class UM_AdManager : SA_Singleton<UM_AdManager>
{
    public void Init() { Debug.Log("UM_AdManager: Init"); }
    public void StartInterstitialAd() { Debug.Log("UM_AdManager: StartInterstitialAd"); }
}
