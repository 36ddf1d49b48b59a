// Stands in for the AdMob plugin (GoogleMobileAd, GoogleMobileAdBanner). No ads: banners load at once
// and keep their shown/hidden state; a loaded interstitial, when shown, opens and closes at once.
// GADBannerSize is the game's own (src/GADEnums.cs). Each call is logged.
using System;
using UnityEngine;

public enum GoogleGender { Unknown, Male, Female }

public static class GoogleMobileAd
{
    public static event Action OnInterstitialOpened, OnInterstitialClosed, OnInterstitialLeftApplication;

    public static bool IsInited { get; private set; }
    public static bool IsInterstitialLoaded { get; private set; }
    public static int InterstitialsShown { get; private set; }

    public static void Init()
    {
        Debug.Log("[GoogleMobileAd] Init");
        IsInited = true;
    }

    public static void SetGender(GoogleGender gender) { Debug.Log("[GoogleMobileAd] SetGender " + gender); }
    public static void AddKeyword(string keyword) { Debug.Log("[GoogleMobileAd] AddKeyword " + keyword); }
    public static void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { Debug.Log("[GoogleMobileAd] TagForChildDirectedTreatment " + tagForChildDirectedTreatment); }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Debug.Log("[GoogleMobileAd] CreateAdBanner " + anchor + " " + size);
        return new GoogleMobileAdBanner();
    }

    public static void LoadInterstitialAd()
    {
        Debug.Log("[GoogleMobileAd] LoadInterstitialAd");
        IsInterstitialLoaded = true;
    }

    public static void ShowInterstitialAd()
    {
        Debug.Log("[GoogleMobileAd] ShowInterstitialAd" + (IsInterstitialLoaded ? "" : " (none loaded)"));
        if (!IsInterstitialLoaded) return;
        IsInterstitialLoaded = false;
        InterstitialsShown++;
        if (OnInterstitialOpened != null) OnInterstitialOpened();
        if (OnInterstitialClosed != null) OnInterstitialClosed();
    }
}

public class GoogleMobileAdBanner
{
    /// <summary>
    /// ShowOnLoad is never read here, so a new banner stays off screen until Show is called. The
    /// plugin instead shows a banner by itself once it loads while this is true.
    /// </summary>
    public bool ShowOnLoad = true;
    public bool IsLoaded { get { return true; } }
    public bool IsOnScreen { get; private set; }

    public void Show()
    {
        Debug.Log("[GoogleMobileAd] Banner Show");
        IsOnScreen = true;
    }

    public void Hide()
    {
        Debug.Log("[GoogleMobileAd] Banner Hide");
        IsOnScreen = false;
    }
}
