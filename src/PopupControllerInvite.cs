/*
 * Invite popup that toggles its object instantly on show and hide; back and Close both hide the
 * top popup.
 */
using UnityEngine;

/// <summary>
/// Invite popup; starting the invite hands on to ObraNor.InviteHandler.
/// </summary>
public class PopupControllerInvite : MonoBehaviour, IPopupController
{
    public bool NeedBlackScreen()
    {
        return true;
    }

    public void StartInviteProcess()
    {
        ObraNor.InviteHandler.instance.StartInviting();
    }

    public float OnShow()
    {
        gameObject.SetActive(true);
        // Zero duration, so any caller waiting on it continues at once.
        return 0f;
    }

    public float OnHide()
    {
        gameObject.SetActive(false);
        return 0f;
    }

    public bool OnBack()
    {
        Close();
        return true;
    }

    public void OnMessage(string message, string data)
    {

    }

    public void Close()
    {
        GamePopupManager.Instance.HideTopPopup();
    }
}
