// Stand-in for the Android Native plug-in's Google Mobile Ads part (banner and interstitial ads):
// an interstitial is ready once loaded and closes as soon as it opens; a banner loads on a later
// frame, and its Show and Hide print a line.
using System;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner
{
    public Action<GoogleMobileAdBanner> OnLoadedAction = delegate { };

    public void Show()
    {
        Debug.Log("Ad banner shown");
    }

    public void Hide()
    {
        Debug.Log("Ad banner hidden");
    }
}

public static class GoogleMobileAd
{
    public static event Action OnInterstitialLoaded = delegate { };
    public static event Action OnInterstitialOpened = delegate { };
    public static event Action OnInterstitialClosed = delegate { };

    public static bool IsInterstitialReady { get; private set; }

    static GoogleMobileAd()
    {
        Engine.Resetting += () =>
        {
            IsInterstitialReady = false;
            OnInterstitialLoaded = delegate { };
            OnInterstitialOpened = delegate { };
            OnInterstitialClosed = delegate { };
        };
    }

    public static void Init()
    {
    }

    public static void LoadInterstitialAd()
    {
        IsInterstitialReady = true;
        OnInterstitialLoaded();
    }

    public static void ShowInterstitialAd()
    {
        IsInterstitialReady = false;
        Debug.Log("Interstitial ad shown");
        OnInterstitialOpened();
        OnInterstitialClosed();
    }

    /// <summary>
    /// The banner's load completes on a later frame, after the caller has subscribed.
    /// </summary>
    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner();
        int frame = Time.frameCount;
        Action loaded = null;
        loaded = () =>
        {
            if (Time.frameCount == frame)
                return;
            Engine.FrameEnded -= loaded;
            banner.OnLoadedAction(banner);
        };
        Engine.FrameEnded += loaded;
        return banner;
    }
}
