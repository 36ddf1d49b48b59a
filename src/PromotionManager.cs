/*
 * Controls the rate-the-game prompt. ShowAskForRate opens the rate popup only when the player has
 * not rated and the prompt has not yet appeared this session. Rate opens this bundle's store page,
 * adds to the rate achievement and saves the rated flag, which keeps the prompt from opening
 * again. SendFeedback opens a mail draft whose subject uses the product name.
 */
using UnityEngine;
using Utilities;

public class PromotionManager : MonoBehaviour
{
    public static PromotionManager Instance;
    public const string RATE_STATUS_STRING = "rated";

    /// <summary>
    /// Static and never saved, so the prompt can open again on each app launch until the player
    /// rates.
    /// </summary>
    public static bool IsAskedThisSession = false;

    void Awake()
    {
        Instance = this;
    }

    public void ShowAskForRate()
    {
        if (!isRated() && isRateURLReady() && isReadyToAskForRate())
        {
            GamePopupManager.Instance.popupRate.gameObject.SetActive(true);
            IsAskedThisSession = true;
        }
    }

    public void HideAskForRate()
    {
        GamePopupManager.Instance.popupRate.gameObject.SetActive(false);
    }

    public string GetRateLink()
    {
        return "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier;
    }

    public void Rate()
    {
        Application.OpenURL(GetRateLink());
        Game.achievementManager.addValue("property_rate", 1);
        Game.achievementManager.checkAchievements(null);
        Utilities.PlayerPrefs.SetBool(RATE_STATUS_STRING, true);
    }
    
    public bool isReadyToAskForRate()
    {
        return !IsAskedThisSession;
    }

    public bool isRated()
    {
        // Reads the same key that Rate writes through RATE_STATUS_STRING.
        return Utilities.PlayerPrefs.GetBool("rated", false);
    }

    public bool isRateURLReady()
    {
        return true;
    }

    public void SendFeedback()
    {
        Application.OpenURL("mailto:feedback@puzzlestudio.example?subject=" + Application.productName + " Feedback&body=");     
    }
}
