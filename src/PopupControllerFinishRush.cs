/*
 * End-of-rush popup showing the best score, this run's score and the coins collected, which the
 * caller passes in. RefreshInfo fills the texts and should run before OnShow, which slides the
 * panel up from y -18 over 0.5 seconds. OnHide hides the name window, slides the panel down and
 * disables the popup once the slide ends.
 */
using UnityEngine;

public class PopupControllerFinishRush : MonoBehaviour, IPopupController
{
    public Transform summaryPanel;

    public TMPro.TextMeshPro textBestScore;
    public TMPro.TextMeshPro textScore;
    public TMPro.TextMeshPro textCoinCollected;

    public bool NeedBlackScreen()
    {
        return true;
    }

    public void RefreshInfo(int coinCollected)
    {
        // The best score is looked up in saved data by the current level's name.
        int bestScore = Game.savingManager.GetLevelScore(Game.levelManager.currentLevelData.levelName);
        textBestScore.SetText("{0}", bestScore);

        int score = GameManager.Instance.Point;
        textScore.SetText("{0}", score);

        // Prefixed with a plus sign, so 25 shows as +25.
        textCoinCollected.SetText("+{0}", coinCollected);
    }

    public void ShowLeaderBoardUI()
    {
        // Opens the rush high score board, not the challenge board used by the complete popup.
        Game.gameServicesManager.ShowLeaderboardWindow("rush_high_score");
    }

    public float OnShow()
    {
        float animationDuration = 0.5f;

        summaryPanel.localPosition = new Vector3(summaryPanel.localPosition.x, -18f, summaryPanel.localPosition.z);

        gameObject.SetActive(true);
        LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(summaryPanel.localPosition.x, 0f, summaryPanel.localPosition.z), animationDuration).setEase(LeanTweenType.easeOutBack);

        return animationDuration;
    }

    public float OnHide()
    {
        float animationDuration = 0.5f;
        
        // The name window is hidden as the slide-out starts, not after it.
        GamePopupManager.Instance.HideNameWindow();
        
        LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(summaryPanel.localPosition.x, -18f, summaryPanel.localPosition.z), animationDuration).setEase(LeanTweenType.easeInBack);
        LeanTween.delayedCall(animationDuration, () => gameObject.SetActive(false));
        
        return animationDuration;
    }

    public bool OnBack()
    {
        //Home the game, Unload everything, Show Main Page
        GamePopupManager.Instance.Home();

        return true;
    }

    public void OnMessage(string message, string data)
    {
    }
}
