/*
 * Failure popup for challenge levels. RefreshInfo writes the one-based level number and refreshes
 * the embedded objective summary. OnShow and OnHide slide the summary panel between y -18 and 0
 * over 0.5 seconds. RefreshInfo is separate from OnShow, so the caller must run it first for
 * current data.
 */
using UnityEngine;

public class PopupControllerFailedChallenge : MonoBehaviour, IPopupController
{
    public TMPro.TextMeshPro textLevel;

    public ObjectiveSummary objectiveSummary;
    public Transform summaryPanel;

    public bool NeedBlackScreen()
    {
        return true;
    }

    public void RefreshInfo()
    {
        // Shows the bare number with no Level prefix; ID 4 displays 5.
        textLevel.SetText("{0}", Game.levelManager.currentLevelID + 1);
        // Rebuilds the summary's objective counter and marks from the current gameplay state.
        objectiveSummary.RefreshObjectiveSummary();
        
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

        LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(summaryPanel.localPosition.x, -18f, summaryPanel.localPosition.z), animationDuration).setEase(LeanTweenType.easeInBack);
        LeanTween.delayedCall(animationDuration, () => gameObject.SetActive(false));

        return animationDuration;
    }

    public bool OnBack()
    {
        // Back sends the game home and reports the press as handled.
        GamePopupManager.Instance.Home();

        return true;
    }

    public void OnMessage(string message, string data)
    {
    }
}
