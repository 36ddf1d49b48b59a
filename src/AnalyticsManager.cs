/*
 * Static front end for the analytics tracker: Awake stores the newest instance and Start opens a
 * session. SendLogScreen and SendEvent do nothing when no instance exists or when the tracker call
 * throws. Each event is logged with action "Click" and value 1, and its category defaults to the
 * social category.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {
    public const string GA_CATEGORY_GETFREECOIN = "Get Free Coins";
    public const string GA_CATEGORY_SHOP = "Shop";
    public const string GA_CATEGORY_FULLSCREEN = "Fullscreen click";
    public const string GA_CATEGORY_SOCIAL = "Social";

    public static AnalyticsManager Instance;

    public GoogleAnalyticsV4 googleAnalytics;

    void Awake()
    {
        // Each new instance overwrites Instance; there is no duplicate check as in AdsManager.
        Instance = this;
    }

    void Start()
    {     
        googleAnalytics.StartSession();
    }

    public static void SendLogScreen(string name)
    {
        if (Instance == null)
        {
            return;
        }
        try
        {
            Instance.googleAnalytics.LogScreen(name);
        }
        catch { }
    }

    public static void SendEvent(string label, string category = GA_CATEGORY_SOCIAL)
    {        
        if (Instance == null)
        {
            return;
        }
        try
        {
            Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventAction("Click").SetEventCategory(category).SetEventLabel(label).SetEventValue(1).Validate());
        }
        catch { }
    }
}
