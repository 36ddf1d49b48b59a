/*
 * Failure popup for arcade play. It slides its summary panel from y -18 up to 0 on show and back
 * down on hide, each over 0.5 seconds, and back sends the game home.
 */
using UnityEngine;

public class PopupControllerFailedArcade : MonoBehaviour, IPopupController
{
    public Transform summaryPanel;

    public bool NeedBlackScreen()
    {
        return true;
    }
    public void OnMessage(string message, string data)
    {

    }

    public float OnShow()
    {
        float animationDuration = 0.5f;

        // Placed at y -18 before activation so that each show slides the same distance.
        summaryPanel.localPosition = new Vector3(summaryPanel.localPosition.x, -18f, summaryPanel.localPosition.z);

        gameObject.SetActive(true);
        LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(summaryPanel.localPosition.x, 0f, summaryPanel.localPosition.z), animationDuration).setEase(LeanTweenType.easeOutBack);

        return animationDuration;
    }

    public float OnHide()
    {
        float animationDuration = 0.5f;

        LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(summaryPanel.localPosition.x, -18f, summaryPanel.localPosition.z), animationDuration).setEase(LeanTweenType.easeInBack);
        // The object stays active until the slide-out ends, then is disabled.
        LeanTween.delayedCall(animationDuration, () => gameObject.SetActive(false));

        return animationDuration;
    }

    public bool OnBack()
    {
        //Home the game, Unload everything, Show Main Page
        GamePopupManager.Instance.Home();

        // True marks the back press as handled.
        return true;
    }
}
