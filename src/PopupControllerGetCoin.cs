/*
 * Coin popup that slides the whole object from y -9 up to 0 over 0.3 seconds while showing the
 * property window. On hide it slides back down, disables itself and hides that window. It can
 * close itself or open the shop.
 */
using UnityEngine;

public class PopupControllerGetCoin : MonoBehaviour, IPopupController
{
    public GetCoinController getCoinController;

    public bool NeedBlackScreen()
    {
        return true;
    }

    public void Close()
    {
        GamePopupManager.Instance.HideTopPopup();
    }

    public void OpenShop()
    {
        // Refresh runs before ShowPopup so that the shop is current when it appears.
        GamePopupManager.Instance.popupShop.Refresh(false);
        GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupShop, true);
    }

    public float OnShow()
    {
        float animationDuration = 0.3f;

        // Moves the whole popup rather than a child panel, with z held at -0.1 throughout.
        transform.localPosition = new Vector3(0f, -9f, -0.1f);
        gameObject.SetActive(true);
        LeanTween.moveLocal(gameObject, new Vector3(0f, 0f, -0.1f), animationDuration).setEase(LeanTweenType.easeOutBack);

        GamePopupManager.Instance.ShowPropertyWindow();

        return animationDuration;
    }

    public float OnHide()
    {
        float animationDuration = 0.3f;

        // Disabling is chained to the tween's completion rather than to a separate delayed call.
        LeanTween.moveLocal(gameObject, new Vector3(0f, -9f, -0.1f), animationDuration).setEase(LeanTweenType.easeInBack).setOnComplete(() => gameObject.SetActive(false));

        GamePopupManager.Instance.HidePropertyWindow();

        return animationDuration;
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
