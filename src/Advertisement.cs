/*
 * Runs the game's ads through two services: Google Mobile Ads for a bottom banner and a
 * time-pausing interstitial, and AdColony for two rewarded video zones, one to unlock a character
 * and one to grant an extra life. Init runs once, wires every callback and starts the first loads,
 * and after that everything is driven by events. For AdColony, finished configuration requests
 * both zones, each returned ad is stored by zone, and showing plays the stored ad or else requests
 * one. Closing, expiry or a granted reward requests a fresh ad, and a granted reward also drives
 * the GameController and the game-over panel directly.
 */
using UnityEngine;
using SA.Common.Pattern;

public class Advertisement : Singleton<Advertisement>
{
    // Adcolony
    const string adColonyAppId = "YOUR_ADCOLONY_APP_ID";
    const string adColonyRewardedVideoUnlockZoneId = "YOUR_ADCOLONY_UNLOCK_ZONE_ID";
    const string adColonyRewardedVideoExtraLifeZoneId = "YOUR_ADCOLONY_EXTRA_LIFE_ZONE_ID";

    /// <summary>
    /// Set at the end of Init, so later calls return early and the event handlers stay subscribed
    /// only once.
    /// </summary>
    bool initialized;

    /// <summary>
    /// Holds the last banner created by ShowAdBanner; HideAdBanner acts on this banner only.
    /// </summary>
    GoogleMobileAdBanner banner;

    /// <summary>
    /// Holds the latest ad returned for the unlock zone. It stays null until the first request
    /// completes, and while it is null isAdColonyUnlock is false.
    /// </summary>
    AdColony.InterstitialAd adColonyInterstitialUnlock;
    public bool isAdColonyUnlock
    {
        get
        {
            return adColonyInterstitialUnlock != null;
        }
    }

    /// <summary>
    /// Same role as the unlock ad, for the extra-life zone.
    /// </summary>
    AdColony.InterstitialAd adColonyInterstitialExtraLife;
    public bool isAdColonyExtraLife
    {
        get
        {
            return adColonyInterstitialExtraLife != null;
        }
    }
    
    #region ChartBoost Variables
    bool isChartboostHasToBeShown;
    #endregion

    GameController controller;
    GameOverPanel gameOverPanel;

    /// <summary>
    /// Stored when the unlock video is shown, because the reward arrives later in a callback that
    /// carries only the zone id.
    /// </summary>
    Character charToUnlock;

    /// <summary>
    /// Looks up the scene objects by path first, because the reward callbacks use them; the "/Game"
    /// object and the GameOverUI_PVE child of "/Canvas" must exist when Init runs.
    /// </summary>
    public void Init()
    {
        if (initialized)
            return;

        controller = GameObject.Find("/Game").GetComponent<GameController>();
        gameOverPanel = GameObject.Find("/Canvas").transform.FindChild("GameOverUI_PVE").GetComponent<GameOverPanel>();

        //Init events
        GoogleMobileAd.OnInterstitialLoaded += OnInterstisialsLoaded;
        GoogleMobileAd.OnInterstitialOpened += OnAdInterstisialsOpen;
        GoogleMobileAd.OnInterstitialClosed += OnAdInterstisialsClosed;

        // The handlers are attached above, before init and the first load, so the events of that
        // first load reach them.
        GoogleMobileAd.Init();
        GoogleMobileAd.LoadInterstitialAd();

        //configure adcolonyservice
        AdColony.Ads.OnConfigurationCompleted += AdColonyOnConfigurationComplete;
        AdColony.Ads.OnRequestInterstitial += AdColonyOnRequestComplete;
        AdColony.Ads.OnExpiring += AdColonyExpired;
        AdColony.Ads.OnClosed += AdColonyClosed;
        AdColony.Ads.OnRewardGranted += AdColonyOnRewardGranted;
        // Configuration finishes asynchronously in AdColonyOnConfigurationComplete, which makes
        // the first requests for both zones.
        AdColonyConfigure();

        initialized = true;
    }

    #region ad_interstisial
    public void ShowAdBanner()
    {
        // Each call creates a new banner, and the banner is shown only after its load callback
        // fires.
        banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
        banner.OnLoadedAction += OnAdBannerLoaded; 
    }

    public void HideAdBanner()
    {
        if(banner != null)
        {
            banner.OnLoadedAction -= OnAdBannerLoaded;
            // Unsubscribing first keeps a late load callback from showing the banner again after
            // it has been hidden.
            banner.Hide();
        }
    }

    public void ShowAdInterstitial()
    {
        // When no interstitial is loaded, the call does nothing and nothing is queued.
        if (GoogleMobileAd.IsInterstitialReady)
        {
            // Setting Time.timeScale to 0 pauses time-based gameplay while the ad covers the
            // screen; OnAdInterstisialsClosed sets it back to 1.
            Time.timeScale = 0f;
            GoogleMobileAd.ShowInterstitialAd();
        }
    }

    void OnInterstisialsLoaded()
    {
    }

    void OnAdInterstisialsOpen()
    {
        Time.timeScale = 0f;
    }

    void OnAdInterstisialsClosed()
    {
        Time.timeScale = 1f;
        // Preloads the next interstitial so that a later ShowAdInterstitial finds one ready.
        GoogleMobileAd.LoadInterstitialAd();
    }

    void OnAdBannerLoaded(GoogleMobileAdBanner banner)
    {
        banner.Show();  
    }
    #endregion

    #region AdColony
    /// <summary>
    /// Shows the rewarded video from AdColony. Plays an ad in AdColony if the video is ready to be shown.
    /// </summary>
    public void AdColonyShowRewardedUnlockVideo(Character character)
    {
        charToUnlock = character;

        // If no ad is stored yet, this call only starts a request. The video plays on a later
        // call, once AdColonyOnRequestComplete has stored the ad.
        if (isAdColonyUnlock)
        {
            AdColony.Ads.ShowAd(adColonyInterstitialUnlock);
        }
        else
        {
            AdColonyRequestRewardedUnlock();
        }
    }

    /// <summary>
    /// Uses the same play-if-ready, otherwise-request logic as the unlock video, with no character
    /// to remember.
    /// </summary>
    public void AdColonyShowRewardedExtraLifeVideo()
    {
        if (isAdColonyExtraLife)
        {
            AdColony.Ads.ShowAd(adColonyInterstitialExtraLife);
        }
        else
        {
            AdColonyRequestRewardedExtraLife();
        }
    }

    void AdColonyConfigure()
    {
        AdColony.AppOptions options = new AdColony.AppOptions();
        // Both zone ids are passed at configuration, and the request methods below use the same
        // constants.
        string[] zoneIDs = { adColonyRewardedVideoUnlockZoneId, adColonyRewardedVideoExtraLifeZoneId};

        AdColony.Ads.Configure(adColonyAppId, options, zoneIDs);
    }

    void AdColonyRequestRewardedUnlock()
    {
        AdColony.AdOptions options = new AdColony.AdOptions();
        // The pre and post popups are turned off, so the video plays without extra dialogs before
        // or after it.
        options.ShowPrePopup = false;
        options.ShowPostPopup = false;

        AdColony.Ads.RequestInterstitialAd(adColonyRewardedVideoUnlockZoneId, options);
    }

    void AdColonyRequestRewardedExtraLife()
    {
        AdColony.AdOptions options = new AdColony.AdOptions();
        options.ShowPrePopup = false;
        options.ShowPostPopup = false;

        AdColony.Ads.RequestInterstitialAd(adColonyRewardedVideoExtraLifeZoneId, options);
    }

    void AdColonyOnConfigurationComplete(System.Collections.Generic.List<AdColony.Zone> zones)
    {
        Debug.Log("configuration complete");

        string zoneList = "zones: ";
        for (int i = 0; i < zones.Count; i++)
            zoneList += " " + zones[i];

        Debug.Log(zoneList + ".");

        // Ask for an ad now that we're configured.
        AdColonyRequestRewardedExtraLife();
        AdColonyRequestRewardedUnlock();
    }

    /// <summary>
    /// Sends a finished request to the field for its zone by comparing zone ids; an ad from any
    /// other zone is dropped.
    /// </summary>
    void AdColonyOnRequestComplete(AdColony.InterstitialAd ad)
    {
        if (ad.ZoneId == adColonyRewardedVideoExtraLifeZoneId)
        {
            adColonyInterstitialExtraLife = ad;
        }
        else if (ad.ZoneId == adColonyRewardedVideoUnlockZoneId)
        {
            adColonyInterstitialUnlock = ad;
        }
    }

    /// <summary>
    /// Replaces an expired ad by requesting its zone again. The stored field keeps the old ad until
    /// the new request completes.
    /// </summary>
    void AdColonyExpired(AdColony.InterstitialAd ad)
    {
        if (ad.ZoneId == adColonyRewardedVideoUnlockZoneId)
        {
            AdColonyRequestRewardedUnlock();
        }
        else if (ad.ZoneId == adColonyRewardedVideoExtraLifeZoneId)
        {
            AdColonyRequestRewardedExtraLife();
        }
    }

    /// <summary>
    /// Closing an ad requests a fresh one for the same zone, so the next show has an ad to play.
    /// </summary>
    void AdColonyClosed(AdColony.InterstitialAd ad)
    {
        if (ad.ZoneId == adColonyRewardedVideoUnlockZoneId)
        {
            AdColonyRequestRewardedUnlock();
        }
        else if (ad.ZoneId == adColonyRewardedVideoExtraLifeZoneId)
        {
            AdColonyRequestRewardedExtraLife();
        }
    }

    /// <summary>
    /// Only a successful reward does anything. A failed reward changes nothing and requests no new
    /// ad here, leaving that to the close handler.
    /// </summary>
    void AdColonyOnRewardGranted(string zoneId, bool rewSuccess, string rewName, int rewAmount)
    {
        if (rewSuccess)
        {
            if (zoneId == adColonyRewardedVideoUnlockZoneId)
            {
                controller.charSelectionController.ClickEnded();
                // Unlocks, by name, the character stored by AdColonyShowRewardedUnlockVideo.
                controller.charManager.SetUnlocked(charToUnlock.name, true);
                controller.charManager.ShowUnlockButtons();

                AdColonyRequestRewardedUnlock();
            }
            else if (zoneId == adColonyRewardedVideoExtraLifeZoneId)
            {
                // Clears isExtraLife and hides the extra-life button before closing the game-over
                // panel.
                controller.isExtraLife = false;

                // Resumes from the round before the cached one: a cached value of 7 sets
                // roundCount to 6 before PlayAgain runs.
                controller.roundCount = controller.cachedRoundCount - 1;

                gameOverPanel.ShowExtraLifeButton(false);
                gameOverPanel.Show(false);

                controller.charSelectionController.ClickEnded();
                controller.PlayAgain();

                AdColonyRequestRewardedExtraLife();
            }
        }
    }
    #endregion
}
