/*
 * Popup drawn over the black screen that appears and disappears at once while reporting 0.1
 * seconds, and closes itself on back.
 */
using UnityEngine;

public class PopupControllerMoreapp : MonoBehaviour, IPopupController
{
	public bool NeedBlackScreen() {
		return true;
	}

	public float OnShow() {
		gameObject.SetActive(true);
		return 0.1f;
	}

	public float OnHide() {
		gameObject.SetActive(false);
		return 0.1f;
	}

	public bool OnBack() {
		GamePopupManager.Instance.HideTopPopup();
		return true;
	}

	public void OnMessage(string message, string data) {
	}
}
