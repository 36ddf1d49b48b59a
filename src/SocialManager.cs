/*
 * Routes the game's social features through the Soomla Profile plugin, using Facebook for login,
 * logout and the login check. Awake stores the component in a static instance, which the static
 * screenshot method relies on. Start subscribes a handler to each profile event and then
 * initializes the plugin, so each event updates an optional on-screen debug text. Button methods
 * post status updates, share a captured screenshot, start friend invites or open the rating page,
 * and most also send an analytics event. Posting to Facebook without a session first logs in and
 * then posts from a one-shot login callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class SocialManager : MonoBehaviour
{
    public const  string FACEBOOK_LOGIN_PERMISSON = "public_profile,user_friends,publish_actions";
    /// <summary>
    /// Page identifier passed to the Like call in LikeFBPage.
    /// </summary>
    public const string FACEBOOK_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";
    /// <summary>
    /// Set in Awake, and if several components exist, the last one to awake wins; ShareScreenshot
    /// dereferences it, so it must be called only after a SocialManager has awoken.
    /// </summary>
    public static SocialManager instance;
    /// <summary>
    /// Optional; when it is left unassigned, status messages are silently dropped.
    /// </summary>
    [SerializeField] private TextMesh SocialStatusDebug;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Start runs after every Awake in the scene, so instance is already set when
        // initialization begins.
        Initialize();
    }

    public void Initialize()
    {
        // Handlers are attached before the plugin initializes so that events raised during
        // initialization reach them; each further public call to Initialize adds the handlers and
        // the lambda again, so each event then updates the text more than once.
        RegisterEvents();
        Soomla.Profile.ProfileEvents.OnSoomlaProfileInitialized += () => { SetDebugText("Initialized"); };
        SetDebugText("Start Initialize");
        Soomla.Profile.SoomlaProfile.Initialize();
    }

    public void SetDebugText(string text)
    {
        if (SocialStatusDebug != null)
        {
            SocialStatusDebug.text = text;
        }
    }

    void RegisterEvents()
    {
        Soomla.Profile.ProfileEvents.OnLoginStarted += OnLoginStarted;
        Soomla.Profile.ProfileEvents.OnLoginCancelled += OnLoginCancelled;
        Soomla.Profile.ProfileEvents.OnLoginFailed += OnLoginFailed;
        Soomla.Profile.ProfileEvents.OnLoginFinished += OnLoginFinished;
        Soomla.Profile.ProfileEvents.OnLogoutStarted += OnLogoutStarted;
        Soomla.Profile.ProfileEvents.OnLogoutFailed += OnLogoutFailed;
        Soomla.Profile.ProfileEvents.OnLogoutFinished += OnLogoutFinished;
        Soomla.Profile.ProfileEvents.OnGetContactsFailed += OnGetContactsFailed;
        Soomla.Profile.ProfileEvents.OnGetContactsStarted += OnGetContactsStarted;
        Soomla.Profile.ProfileEvents.OnGetContactsFinished += OnGetContactsFinished;
        Soomla.Profile.ProfileEvents.OnSocialActionFailed += OnSocialActionFailed;
        Soomla.Profile.ProfileEvents.OnSocialActionStarted += OnSocialActionStarted;
        Soomla.Profile.ProfileEvents.OnSocialActionFinished += OnSocialActionFinished;
        Soomla.Profile.ProfileEvents.OnSocialActionCancelled += OnSocialActionCancelled;
    }

    /// <summary>
    /// A given callback fires only on the next successful login; on failure or cancellation it is
    /// not called and stays subscribed until a later login finishes.
    /// </summary>
    public void Login(Action<Soomla.Profile.UserProfile, bool, string> callback=null)
    {
        if (callback != null)
        {
            // Runs once: a callback left subscribed would run again at every later login.
            Action<Soomla.Profile.UserProfile, bool, string> once = null;
            // once is declared as null first so that the lambda can refer to itself when it
            // unsubscribes.
            once = (u, b, s) => { Soomla.Profile.ProfileEvents.OnLoginFinished -= once; callback(u, b, s); };
            Soomla.Profile.ProfileEvents.OnLoginFinished += once;
        }
        // The outcome arrives through the ProfileEvents handlers, not from this call.
        Soomla.Profile.SoomlaProfile.Login(Soomla.Profile.Provider.FACEBOOK);
    }

    public void Logout()
    {
        Soomla.Profile.SoomlaProfile.Logout(Soomla.Profile.Provider.FACEBOOK);
    }

    public bool IsLoggedIn()
    {
        return Soomla.Profile.SoomlaProfile.IsLoggedIn(Soomla.Profile.Provider.FACEBOOK);
    }

    public void PostFacebook()
    {
        // When no session exists, the post happens inside the login callback, so a failed or
        // cancelled login posts nothing.
        if (!IsLoggedIn())
        {
            Login((u,b,s)=>
                  {
                    Soomla.Profile.SoomlaProfile.UpdateStatus(
                Soomla.Profile.Provider.FACEBOOK, "Try out this fun game Dots Switch #dotsswitch #cuncudstudio " + PromotionManager.Instance.GetRateLink(), string.Empty);
                  });
        }
        else
        {
            Soomla.Profile.SoomlaProfile.UpdateStatus(
                Soomla.Profile.Provider.FACEBOOK, "Try out this fun game Dots Switch #dotsswitch #cuncudstudio " + PromotionManager.Instance.GetRateLink(), string.Empty);
        }
    }

    public void PostTwitter()
    {
        // Unlike PostFacebook, this call does no login check first.
        Soomla.Profile.SoomlaProfile.UpdateStatus(
            Soomla.Profile.Provider.TWITTER, "Enjoy this great game!", string.Empty);
    }



    public static void ShareScreenshot()
    {
        // The capture must wait for end of frame, which only a coroutine can do, so the static
        // method borrows the instance's StartCoroutine.
        instance.StartCoroutine(instance.shareScreenshot());


    }

    IEnumerator shareScreenshot()
    {
        // ReadPixels copies from the current render target, so waiting until the frame is fully
        // rendered makes the capture include everything drawn this frame.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;

        // RGB24 drops alpha; on a 1080x1920 screen the texture is 1080x1920, and ReadPixels copies
        // that whole rectangle from the origin.
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, true);
        texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
        // Apply uploads the read pixels to the GPU and, since a mip chain was requested, rebuilds
        // the mipmaps.
        texture.Apply();
        // The texture is passed to the share utility and is not destroyed here.
        UM_ShareUtility.ShareMedia("Dots Switch", "Check out this cool game: " + Application.productName + "\n #dotsswitch #cuncudstudio" + PromotionManager.Instance.GetRateLink(), texture);
    }

    public static void LikeFBPage()
    {
        // Achievement progress is credited as soon as the like is requested, whatever its outcome,
        // and each call adds 1 to property_like_page before achievements are checked.
        Soomla.Profile.SoomlaProfile.Like(Soomla.Profile.Provider.FACEBOOK, FACEBOOK_PAGE_ID);
        Game.achievementManager.addValue("property_like_page",1);
        Game.achievementManager.checkAchievements(null);
    }

    public void Button_Invite()
    {
        AnalyticsManager.SendEvent("invite-facebook-friends", "Social");
        // Requires an InviteHandler instance to exist already in the scene.
        ObraNor.InviteHandler.instance.StartInviting();
    }

    public void Button_ShareFB()
    {
        PostFacebook();
        // The event is sent right after the post request, even when PostFacebook is only waiting
        // for a login.
        AnalyticsManager.SendEvent("facebook-share", "Social");

    }

    public void Button_ShareTwitter()
    {
        PostTwitter();
        AnalyticsManager.SendEvent("twiter-share", "Social");
    }

    /// <summary>
    /// The "rated" preference is set as soon as the rating page is requested, whether or not the
    /// player leaves a rating.
    /// </summary>
    public void Button_Rate()
    {
        PromotionManager.Instance.Rate();
        Utilities.PlayerPrefs.SetBool("rated", true);
        AnalyticsManager.SendEvent("popup-rating", "Social");
    }

    public void Button_RateLater()
    {
    }

    #region Soomla Event Handler
    /// <summary>
    /// Every handler in this region only replaces the debug text with its event name, so the text
    /// shows the latest profile event.
    /// </summary>
    public void OnLoginStarted(Soomla.Profile.Provider p, bool b, string s)
    {
        SetDebugText("OnLoginStarted");
    }

    // Called when the login process is cancelled
    public void OnLoginCancelled(Soomla.Profile.Provider p, bool b, string s)
    {
        SetDebugText("OnLoginCancelled");
    }

    // Called when the login process failed
    public void OnLoginFailed(Soomla.Profile.Provider p, string s1, bool b, string s2)
    {
        SetDebugText("OnLoginFailed");
    }

    // Called when the login process successfully completes
    public void OnLoginFinished(Soomla.Profile.UserProfile u, bool b, string s)
    {
        // Runs on every successful login, in addition to any one-shot callback added by Login.
        SetDebugText("OnLoginFinished");
    }

    // Called when the logout process starts
    public void OnLogoutStarted(Soomla.Profile.Provider p)
    {
        SetDebugText("OnLogoutStarted");
    }

    // Called when the logout process fails
    public void OnLogoutFailed(Soomla.Profile.Provider p, string s)
    {
        SetDebugText("OnLogoutFailed");
    }

    // Called when the logout process successfully completes
    public void OnLogoutFinished(Soomla.Profile.Provider p)
    {
        SetDebugText("OnLogoutFinished");
    }

    public void OnGetContactsFailed(Soomla.Profile.Provider p, string s1, bool b, string s2)
    {
        SetDebugText("OnGetContactsFailed");
    }

    public void OnGetContactsStarted(Soomla.Profile.Provider p, bool b, string s)
    {
        SetDebugText("OnGetContactsStarted");
    }

    public void OnGetContactsFinished(Soomla.Profile.Provider p, Soomla.Profile.SocialPageData<Soomla.Profile.UserProfile> su, string s)
    {
        SetDebugText("OnGetContactsFinished");
    }

    public void OnSocialActionFailed(Soomla.Profile.Provider p, Soomla.Profile.SocialActionType sat, string s1, string s2)
    {
        SetDebugText("OnSocialActionFailed");
    }

    public void OnSocialActionStarted(Soomla.Profile.Provider p, Soomla.Profile.SocialActionType sat, string s)
    {
        SetDebugText("OnSocialActionStarted");
    }

    public void OnSocialActionFinished(Soomla.Profile.Provider p, Soomla.Profile.SocialActionType sat, string s)
    {
        SetDebugText("OnSocialActionFinished");
    }

    public void OnSocialActionCancelled(Soomla.Profile.Provider p, Soomla.Profile.SocialActionType sat, string s)
    {
        SetDebugText("OnSocialActionCancelled");
    }
    #endregion

}
