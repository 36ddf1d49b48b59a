/*
 * Manages banner and interstitial ads through one instance that survives scene loads, plus static
 * state that the rest of the game reads. StartAdsLoad reads the no-ads purchase balance. Only
 * while ads are still enabled does it initialise the ad plugin, subscribe to interstitial events
 * and request a banner and an interstitial. ShowInterstitial enforces a minimum gap between
 * interstitials. Opening an interstitial mutes global audio, and closing it restores the audio and
 * requests the next one. Once AdsDisabled is set, the banner is hidden and the show methods
 * display nothing.
 */
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Minimum gap between interstitials in minutes, compared against TotalMinutes in
    /// ShowInterstitial.
    /// </summary>
    private const float INTERSTITIAL_DELAY = 2;

    /// <summary>
    /// Read by every show method; while true, neither the banner nor an interstitial is displayed.
    /// </summary>
    public static bool AdsDisabled;
    public AdsVideoManager videoAdsManager;
    private string appId;
    /// <summary>
    /// Static so the static show and hide methods can reach it; it stays null until a RequestBanner
    /// call succeeds.
    /// </summary>
    public static GoogleMobileAdBanner banner = null;
    public TextAnchor textAnchor = TextAnchor.LowerCenter;
    public GADBannerSize bannerSize = GADBannerSize.BANNER;
    public bool _isInterstitialshow = false;

    public static AdsManager Instance = null;

    void Awake()
    {
        // The first instance is kept across scene loads and any later copy destroys its own
        // GameObject, so Instance always points at the survivor.
        if (Instance == null)
        {            
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {            
            Destroy(gameObject);
        }
    }

    public void StartAdsLoad()
    {
        AdsDisabled = Soomla.Store.StoreInventory.GetItemBalance(IAPStoreAssets.NoAds.ID) > 0;
        // Debug builds force ads on even when the no-ads item was bought.
        if (GameConsts.DEBUG_MODE)
        {
            AdsDisabled = false;
        }
        if (!AdsDisabled)
        {
            InitAdmob();
            RequestBanner();
            RequestInterstitial();
        }
        // This runs even when ads are disabled; ShowBanner then shows nothing.
        ShowBanner();
    }

    public void RefreshAdsStatus()
    {
        // Debug builds keep ads on here as well, matching StartAdsLoad.
        if (GameConsts.DEBUG_MODE)
        {
            return;
        }
        AdsDisabled = Soomla.Store.StoreInventory.GetItemBalance(IAPStoreAssets.NoAds.ID) > 0;
        // Only the disabled case acts; a zero balance sets the flag false but does not show a
        // hidden banner again.
        if (AdsDisabled)
        {
            DisableAds();
        }
    }

    public static void DisableAds()
    {
        AdsDisabled = true;
        if (banner != null)
        {
            banner.Hide();
        }
    }

    void InitAdmob()
    {        
        Debug.Log("InitAdmob");
        if (!GoogleMobileAd.IsInited)
        {
            GoogleMobileAd.Init();
        }
        GoogleMobileAd.SetGender(GoogleGender.Unknown);
        GoogleMobileAd.AddKeyword("game");
        GoogleMobileAd.TagForChildDirectedTreatment(false);

        // The handlers are instance methods, so interstitial events reach the AdsManager that ran
        // InitAdmob.
        GoogleMobileAd.OnInterstitialClosed += OnInterstitialClosed;
        GoogleMobileAd.OnInterstitialOpened += OnInterstitialOpened;
        GoogleMobileAd.OnInterstitialLeftApplication += OnInterstitialClicked;

        RequestBanner();
        RequestInterstitial();
    }

    public void RequestBanner()
    {
        try
        {
            banner = GoogleMobileAd.CreateAdBanner(textAnchor, bannerSize);
            // The banner is created hidden; ShowBanner later sets ShowOnLoad and shows it.
            banner.ShowOnLoad = false;
        }
        catch
        {
            // On failure it schedules itself by name after 5 seconds, repeating until creation
            // succeeds.
            Invoke("RequestBanner", 5);
        }
    }

    public void RequestInterstitial()
    {
        try
        {
            if (_isInterstitialshow == false)
            {
                GoogleMobileAd.LoadInterstitialAd();
            }  
        }
        catch { }
        
    }

    private static DateTime lastShowTime;

    public static void ShowInterstitial()
    {        
        // Example: a show at 10:00 blocks further shows until 10:02; lastShowTime starts at
        // DateTime.MinValue, so the first call always passes the time check.
        if (!AdsDisabled && (DateTime.Now - lastShowTime).TotalMinutes >= INTERSTITIAL_DELAY)
        {            
            try
            {
                GoogleMobileAd.ShowInterstitialAd();  
                Instance._isInterstitialshow = false;
            }
            catch { }
            // Set even when the show threw, so a failed attempt also starts the two-minute wait.
            lastShowTime = DateTime.Now;
        }
    }

    public static void ShowBanner()
    {
        try
        {
            if (!AdsDisabled && banner.IsLoaded)
            {                
                banner.ShowOnLoad = true;
                banner.Show();                
            }
        }
        catch
        {
            
        }
    }

    public static void HideBanner()
    {
        try
        {
            // Hides if the banner is either loaded or on screen; clearing ShowOnLoad keeps it from
            // appearing when a later load completes.
            if (banner.IsLoaded || banner.IsOnScreen)
            {
                banner.ShowOnLoad = false;
                banner.Hide();
            }
        }
        catch
        {
        }
    }

    // Handle the interstitial closed event
    public void OnInterstitialClosed()
    {
        AudioController.SetGlobalVolume(1);
        RequestInterstitial();
    }

    public void OnInterstitialOpened()
    {
        // Audio stays muted while the interstitial covers the game and returns to full volume in
        // OnInterstitialClosed.
        AudioController.SetGlobalVolume(0);
    }

    public void OnInterstitialClicked()
    {
        // Following an interstitial out of the app turns ads off until StartAdsLoad or
        // RefreshAdsStatus recomputes the flag from the purchase balance.
        DisableAds();
    }
}
