/*
 * Shop popup that slides up from 9 units below with an overshoot and shows the property window,
 * then slides back down before deactivating on hide. Refresh only passes the close-after-buy
 * choice to the shop controller.
 */
using UnityEngine;

public class PopupControllerShop : MonoBehaviour, IPopupController
{
	public ShopController shopController;

	public bool NeedBlackScreen() {
		return true;
	}

	public void Refresh(bool closeAfterBuy = false)
	{
		shopController.closeAfterBuy = closeAfterBuy;
	}

	public void Close()
	{
		GamePopupManager.Instance.HideTopPopup();
	}

	public void GetFreeCoin()
	{
		GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupGetCoin, true);
	}

	public float OnShow() {
		float moveTime = 0.3f;

		transform.localPosition = new Vector3(0, -9, -0.1f);
		gameObject.SetActive(true);
		LeanTween.moveLocal(gameObject, new Vector3(0, 0, -0.1f), moveTime).setEase(LeanTweenType.easeOutBack);

		GamePopupManager.Instance.ShowPropertyWindow();

		return moveTime;
	}

	public float OnHide() {
		float moveTime = 0.3f;

		// Deactivation waits for the tween to complete, while the returned 0.3 seconds tells the
		// caller how long the hide takes.
		LeanTween.moveLocal(gameObject, new Vector3(0, -9, -0.1f), moveTime).setEase(LeanTweenType.easeInBack).setOnComplete(()=> {
			gameObject.SetActive(false);
		});

		GamePopupManager.Instance.HidePropertyWindow();

		return moveTime;
	}

	public bool OnBack() {
		GamePopupManager.Instance.HideTopPopup();
		return true;
	}

	public void OnMessage(string message, string data) {
	}
}
