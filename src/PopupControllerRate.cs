/*
 * Rating prompt. Rate opens rating through the promotion manager, sends an analytics event and
 * sets the rated flag. NeverAsk sets the same flag without rating, and NotNow only closes. OnBack
 * does nothing beyond returning false.
 */
using TMPro;
using UnityEngine;

public class PopupControllerRate : MonoBehaviour, IPopupController
{
	public TextMeshPro textTitle;
	public TextMeshPro textMessage;

	public bool NeedBlackScreen() {
		return true;
	}

	private void OnEnable()
	{
	}

	public void Rate() {
		PromotionManager.Instance.Rate();
		Utilities.PlayerPrefs.SetBool("rated", true);
		AnalyticsManager.SendEvent("popup-rating", "Social");
		PromotionManager.Instance.HideAskForRate();
	}

	public void NotNow() {
		PromotionManager.Instance.HideAskForRate();
	}

	public void NeverAsk() {
		Utilities.PlayerPrefs.SetBool("rated", true);
		PromotionManager.Instance.HideAskForRate();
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
		return false;
	}

	public void OnMessage(string message, string data) {
	}
}
