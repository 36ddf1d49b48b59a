/*
 * Main-menu popup whose play button opens mode select. Pressing back hides the top popup, fades to
 * black and quits the application after the hide time plus 0.2 seconds.
 */
using UnityEngine;

public class PopupControllerMainMenu : MonoBehaviour, IPopupController
{
	public bool NeedBlackScreen() {
		return false;
	}

	public void PlayButton() {
		GameManager.Instance.ShowModeSelect();
	}

	public void OptionButton(){
	}

	public float OnShow() {
		gameObject.SetActive(true);
		return 0;
	}

	public float OnHide() {
		gameObject.SetActive(false);
		return 0;
	}

	public bool OnBack() {
		float moveTime = GamePopupManager.Instance.HideTopPopup();
		GameplayController.instance.gameScreenController.SetBlackScreenVisible(true, true, null, 1f);
		moveTime += 0.2f;
		LeanTween.delayedCall(moveTime, () => {
			Application.Quit();
		});
		return false;
	}

	public void OnMessage(string message, string data) {
	}
}
