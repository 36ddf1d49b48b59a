/*
 * Continue prompt that offers to keep playing by paying coins or by watching a video.
 * SetContinueInfo fills the texts, shows the buttons and reports whether either route can work
 * right now. Accept, Deny and the video callback each pass the choice to the game mode
 * controller's OnAcceptContinue.
 */
using UnityEngine;

public class PopupControllerContinue : MonoBehaviour, IPopupController
{
    public UnityEngine.GameObject coinButton;
    public UnityEngine.GameObject videoButton;
    public TMPro.TextMeshPro priceText;
    public TMPro.TextMeshPro messageText;

    /// <summary>
    /// Stored by SetContinueInfo and charged by Accept.
    /// </summary>
    public int continueCost;
    
    public bool NeedBlackScreen()
    {
        return true;
    }

    /// <summary>
    /// return wether continuing is possible, with coins or by video
    /// </summary>
    /// <param name="cost"></param>
    /// <returns></returns>
    public bool SetContinueInfo(int cost, int limitType, int limitCount, bool enableCoin = true, string mess = "Do you want to continue?")
    {
        priceText.SetText("Use {0} coins", cost);
        messageText.SetText(mess);
        continueCost = cost;

        bool enableVideo = AdsManager.Instance.videoAdsManager.IsVideoAvailable();

        // The coin button follows enableCoin alone, so it shows even when the balance is short;
        // affordability only affects the return value.
        coinButton.SetActive(enableCoin);
        videoButton.SetActive(enableVideo);

        enableCoin = (enableCoin && Game.currencyManager.IsSufficient(CurrencyManager.Currency.COIN, continueCost));

        // Example: cost 100, a balance of 50 and a ready video give true; with no video they give
        // false.
        return enableCoin || enableVideo;
    }

    public void Accept()
    {
        // The balance is checked again when the button is pressed; with too few coins nothing is
        // charged or called.
        bool haveEnoughCurrency = Game.currencyManager.IsSufficient(CurrencyManager.Currency.COIN, continueCost);
        if (haveEnoughCurrency)
        {
            Game.currencyManager.Debit(CurrencyManager.Currency.COIN, continueCost);

            GameplayController.instance.gameModeController.OnAcceptContinue(true);
        }
    }

    public void Deny()
    {
        // Declining still goes through OnAcceptContinue, with false.
        GameplayController.instance.gameModeController.OnAcceptContinue(false);

    }

    public void WatchVideo()
    {
        bool isAvailable = AdsManager.Instance.videoAdsManager.IsVideoAvailable();

        if (isAvailable)
        {
            // Continuing is left to the WatchVideoSuccess callback handed to the ads manager.
            AdsManager.Instance.videoAdsManager.ShowVideoAd(WatchVideoSuccess);
        }
    }

    void WatchVideoSuccess()
    {
        GameplayController.instance.gameModeController.OnAcceptContinue(true);
    }

    public float OnShow()
    {
        gameObject.SetActive(true);
        return 0.1f;
    }

    public float OnHide()
    {
        gameObject.SetActive(false);
        return 0.1f;
    }

    public bool OnBack()
    {
        GamePopupManager.Instance.HideTopPopup();
        return true;
    }

    public void OnMessage(string message, string data)
    {
    }
}
