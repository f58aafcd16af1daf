// Stand-in for the AdColony rewarded-video SDK. The rewarded videos unlock fighters and buy an
// extra life, which is a purchase: this stand-in answers every request with no ad, so no reward
// is ever granted, unless a test's own call has set FillRequestsForTests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public class AppOptions
    {
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class Zone
    {
        public string Identifier;

        public override string ToString()
        {
            return Identifier;
        }
    }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        /// <summary>
        /// Only a test sets this; then each request is filled with an ad for its zone.
        /// </summary>
        public static bool FillRequestsForTests;

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<string, bool, string, int> OnRewardGranted;

        static Ads()
        {
            Engine.Resetting += () =>
            {
                FillRequestsForTests = false;
                OnConfigurationCompleted = null;
                OnRequestInterstitial = null;
                OnExpiring = null;
                OnClosed = null;
                OnRewardGranted = null;
            };
        }

        public static void Configure(string appId, AppOptions options, params string[] zoneIds)
        {
            List<Zone> zones = new List<Zone>();
            foreach (string id in zoneIds)
                zones.Add(new Zone { Identifier = id });
            if (OnConfigurationCompleted != null)
                OnConfigurationCompleted(zones);
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (!FillRequestsForTests)
            {
                Debug.Log("AdColony: no ad for zone " + zoneId);
                return;
            }
            if (OnRequestInterstitial != null)
                OnRequestInterstitial(new InterstitialAd { ZoneId = zoneId });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (OnRewardGranted != null)
                OnRewardGranted(ad.ZoneId, true, "reward", 1);
            if (OnClosed != null)
                OnClosed(ad);
        }
    }
}
