/*
 * Level-complete popup. RefreshInfo fills the level number and the best and current score, and
 * queues a paused grow-in tween for each earned star. OnShow slides the panel up from y -18 and
 * resumes those tweens once the slide ends, so RefreshInfo must run before OnShow. OnHide slides
 * the panel back down and disables it after the same 0.5 seconds.
 */
using UnityEngine;

public class PopupControllerComplete : MonoBehaviour, IPopupController
{
    public Transform summaryPanel;

    public TMPro.TextMeshPro textLevel;
    public TMPro.TextMeshPro textBestScore;
    public TMPro.TextMeshPro textScore;
    public Transform[] stars;

    public bool NeedBlackScreen()
    {
        return true;
    }

    public void RefreshInfo()
    {
        string currentLevelName = Game.levelManager.currentLevelData.levelName;

        // Level IDs are zero-based, so ID 0 shows as Level 1.
        textLevel.SetText("Level {0}", Game.levelManager.currentLevelID + 1);

        int bestScore = Game.savingManager.GetLevelScore(currentLevelName);
        textBestScore.SetText("{0}", bestScore);

        int score = GameManager.Instance.Point;
        textScore.SetText("{0}", score);

        int currentStar = GameManager.Instance.GetCurrentStar();
        // Stars are indexed 0 to 2 and lit while i <= currentStar, so a value of 1 lights stars 0
        // and 1, and -1 lights none.
        for (int i = 2; i >= 0; --i)
        {
            Transform aStar = stars[i];
            // Every star starts hidden; only the earned ones are enabled again below.
            aStar.gameObject.SetActive(false);

            if (i <= currentStar)
            {
                // Scaled to zero so that the queued tween grows it from nothing.
                aStar.localScale = new Vector3(0, 0, 1);
                aStar.gameObject.SetActive(true);

                string audioName = "resultscreen_star1";

                switch (i)
                {
                    case 0:
                        audioName = "resultscreen_star1";
                        break;
                    case 1:
                        audioName = "resultscreen_star2";
                        break;
                    case 2:
                        audioName = "resultscreen_star3";
                        break;
                }

                // Star i waits i*0.3 seconds, then grows over 0.3 seconds with its own sound, so
                // stars 0, 1 and 2 start at 0, 0.3 and 0.6 seconds.
                LeanTween.delayedCall(aStar.gameObject, i * 0.3f, () =>
                {
                    LeanTween.scale(aStar.gameObject, Vector3.one, 0.3f);
                    AudioController.PlaySFX(audioName);
                });

                // Pauses the tweens tied to this star so that the sequence waits for OnShow to
                // resume it.
                LeanTween.pause(aStar.gameObject);
            }
        }
    }

    public void ShowLeaderBoardUI()
    {
        Game.gameServicesManager.ShowLeaderboardWindow("challenge_level");
    }

    public float OnShow()
    {
        float animationDuration = 0.5f;

        // Reset to y -18 each time so that every show slides the same distance.
        summaryPanel.localPosition = new Vector3(summaryPanel.localPosition.x, -18f, summaryPanel.localPosition.z);

        gameObject.SetActive(true);
        LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(summaryPanel.localPosition.x, 0f, summaryPanel.localPosition.z), animationDuration).setEase(LeanTweenType.easeOutBack);

        // Runs after the slide finishes and resumes all three stars. Unearned stars have no queued
        // tween, so only earned ones animate.
        LeanTween.delayedCall(animationDuration, () => 
        {
            //[SPLASH]
            for (int i = 0; i < 3; i++)
                LeanTween.resume(stars[i].gameObject);

        });

        return animationDuration;
    }

    public float OnHide()
    {
        float animationDuration = 0.5f;
        
        GamePopupManager.Instance.HideNameWindow();
        
        LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(summaryPanel.localPosition.x, -18f, summaryPanel.localPosition.z), animationDuration).setEase(LeanTweenType.easeInBack);
        // Disabling waits until the slide-out ends; the returned duration lets the caller time
        // whatever follows.
        LeanTween.delayedCall(animationDuration, () => gameObject.SetActive(false));
        return animationDuration;
    }

    public bool OnBack()
    {
        GamePopupManager.Instance.Home();
        return true;
    }

    public void OnMessage(string message, string data)
    {
    }
}
