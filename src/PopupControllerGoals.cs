/*
 * Goal popup shown before play. RefreshInfo fills the objective summary. OnBack and OnClick both
 * hide every popup, wait for the returned hide time and then call StartGame, but only if a
 * GameplayController instance still exists.
 */
using UnityEngine;

public class PopupControllerGoals : MonoBehaviour, IPopupController
{
    public TMPro.TextMeshPro textStart;

    public ObjectiveSummary objectiveSummary;

    bool isMoving;

    public bool NeedBlackScreen()
    {
        return true;
    }

    public void RefreshInfo()
    {
        objectiveSummary.RefreshObjectiveSummary();
    }

    public float OnShow()
    {
        float animationDuration = 0.0f;

        gameObject.SetActive(true);

        return animationDuration;
    }

    public float OnHide()
    {
        float animationDuration = 0.0f;
        gameObject.SetActive(false);

        return animationDuration;
    }

    public bool OnBack()
    {
        // While isMoving is true, back is swallowed without starting the game again.
        if (isMoving)
        {
            return true;
        }
        
        // HideAllPopup returns how long hiding takes, so StartGame waits until the popups are
        // gone.
        float preHideTime = GamePopupManager.Instance.HideAllPopup();

        LeanTween.delayedCall(preHideTime, () =>
        {
            // Skips StartGame if the gameplay controller was destroyed during the delay.
            if (GameplayController.instance)
            {
                GameplayController.instance.StartGame();
                isMoving = false;
            }
        });

        return true;
    }

    public void OnMessage(string message, string data)
    {

    }

    /// <summary>
    /// Same flow as OnBack, except that isMoving is not reset.
    /// </summary>
    public void OnClick()
    {
        if (isMoving)
        {
            return;
        }

        float preHideTime = GamePopupManager.Instance.HideAllPopup();

        LeanTween.delayedCall(preHideTime, () =>
        {

            if (GameplayController.instance)
            {
                GameplayController.instance.StartGame();
            }

        });
    }
}
