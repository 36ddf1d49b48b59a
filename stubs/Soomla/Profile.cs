// Stands in for the Soomla Profile plugin (social sign-in and actions). A plain stand-in with no
// network: each call logs one line; Facebook login and logout hand on to the FB stand-in (which logs
// in a fixed user); other providers are never logged in; social actions fail when not logged in.
using System;

namespace Soomla.Profile
{
    public enum Provider { FACEBOOK, TWITTER }

    public enum SocialActionType { UPDATE_STATUS }

    public class UserProfile
    {
    }

    public class SocialPageData<T>
    {
    }

    public static class ProfileEvents
    {
        public static Action OnSoomlaProfileInitialized;
        public static Action<Provider, bool, string> OnLoginStarted;
        public static Action<Provider, bool, string> OnLoginCancelled;
        public static Action<Provider, string, bool, string> OnLoginFailed;
        public static Action<UserProfile, bool, string> OnLoginFinished;
        public static Action<Provider> OnLogoutStarted;
        public static Action<Provider, string> OnLogoutFailed;
        public static Action<Provider> OnLogoutFinished;
        public static Action<Provider, string, bool, string> OnGetContactsFailed;
        public static Action<Provider, bool, string> OnGetContactsStarted;
        public static Action<Provider, SocialPageData<UserProfile>, string> OnGetContactsFinished;
        public static Action<Provider, SocialActionType, string, string> OnSocialActionFailed;
        public static Action<Provider, SocialActionType, string> OnSocialActionStarted;
        public static Action<Provider, SocialActionType, string> OnSocialActionFinished;
        public static Action<Provider, SocialActionType, string> OnSocialActionCancelled;
    }

    public static class SoomlaProfile
    {
        static void Log(string text)
        {
            UnityEngine.Debug.Log("SoomlaProfile." + text);
        }

        public static void Initialize()
        {
            Log("Initialize");
            ProfileEvents.OnSoomlaProfileInitialized?.Invoke();
        }

        public static void Login(Provider provider)
        {
            Log("Login " + provider);
            ProfileEvents.OnLoginStarted?.Invoke(provider, false, "");
            if (provider == Provider.FACEBOOK)
                FB.Login("public_profile");
            if (LoggedIn(provider))
                ProfileEvents.OnLoginFinished?.Invoke(new UserProfile(), false, "");
            else
                ProfileEvents.OnLoginFailed?.Invoke(provider, "no sign-in for " + provider, false, "");
        }

        public static void Logout(Provider provider)
        {
            Log("Logout " + provider);
            ProfileEvents.OnLogoutStarted?.Invoke(provider);
            if (provider == Provider.FACEBOOK)
                FB.Logout();
            ProfileEvents.OnLogoutFinished?.Invoke(provider);
        }

        static bool LoggedIn(Provider provider)
        {
            return provider == Provider.FACEBOOK && FB.IsLoggedIn;
        }

        public static bool IsLoggedIn(Provider provider)
        {
            Log("IsLoggedIn " + provider + ": " + LoggedIn(provider));
            return LoggedIn(provider);
        }

        public static void UpdateStatus(Provider provider, string status, string payload)
        {
            bool done = LoggedIn(provider);
            Log("UpdateStatus " + provider + " \"" + status + "\"" + (done ? "" : ": failed, not logged in"));
            ProfileEvents.OnSocialActionStarted?.Invoke(provider, SocialActionType.UPDATE_STATUS, payload);
            if (done)
                ProfileEvents.OnSocialActionFinished?.Invoke(provider, SocialActionType.UPDATE_STATUS, payload);
            else
                ProfileEvents.OnSocialActionFailed?.Invoke(provider, SocialActionType.UPDATE_STATUS, "not logged in", payload);
        }

        public static void Like(Provider provider, string pageId)
        {
            // Like only logs here, while Soomla's Like opens the provider's page for the user.
            Log("Like " + provider + " " + pageId);
        }
    }
}
