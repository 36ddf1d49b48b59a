/*
 * Generic full-screen popup. It just toggles its own object on show and hide, reports 0.1 seconds,
 * and on back hides whichever popup is on top.
 */
using UnityEngine;

public class PopupControllerFullscreen : MonoBehaviour, IPopupController
{
    public bool NeedBlackScreen()
    {
        return true;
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
