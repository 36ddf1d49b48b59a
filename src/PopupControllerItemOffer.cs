/*
 * Item offer popup holding an item sprite and three text fields. It shows and hides instantly and
 * closes by hiding the top popup.
 */
using UnityEngine;

public class PopupControllerItemOffer : MonoBehaviour, IPopupController
{
    public tk2dSprite itemSprite;
    public tk2dTextMesh buyOneText;
    public tk2dTextMesh buyPackText;
    public tk2dTextMesh packAmountText;

    public bool NeedBlackScreen()
    {
        // No black screen behind this popup, unlike most others here.
        return false;
    }

    public void SetItemInfo()
    {
    }

    public void Close()
    {
        GamePopupManager.Instance.HideTopPopup();
    }

    public float OnShow()
    {
        gameObject.SetActive(true);

        return 0f;
    }

    public float OnHide()
    {
        gameObject.SetActive(false);
        return 0f;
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
