/*
 * Mode-select menu with challenge and rush entries, an option panel with audio toggles, and a
 * remove-ads button. OnShow starts menu music, slides the menu up from y -18 and shows the shared
 * name window and background. OnHide reverses this and deactivates after 0.5 seconds. Back closes
 * the option panel first if it is open, otherwise fades to black and quits.
 */
using UnityEngine;

public class PopupControllerModeSelect : MonoBehaviour, IPopupController
{
	public GameObject mainMenu;
	public GameObject optionMenu;

	public tk2dUIToggleButton audioSFXToggle;
	public tk2dUIToggleButton audioBGMToggle;

	public GameObject removeAdsButton;

	public bool NeedBlackScreen() {
		return false;
	}

	public void RefreshButtons() {
		audioBGMToggle.IsOn = !AudioController.IsBGMMuted();
		audioSFXToggle.IsOn = !AudioController.IsSFXMuted();
		// The remove-ads button is visible only while the store balance of the NoAds item is zero.
		removeAdsButton.SetActive(Soomla.Store.StoreInventory.GetItemBalance(IAPStoreAssets.NoAds.ID) == 0);
	}

	public void ChallengeButton() {
		bool firstPlay = Utilities.PlayerPrefs.GetBool("FirstPlay", true);

		// On the first play, the challenge button calls LoadLevel(0, 0) directly and clears the
		// flag only if that load succeeds, so a failed load keeps this path for the next press.
		// Later presses select the Challenge pack and open level select instead.
		if (firstPlay)
		{
			if (Game.levelManager.LoadLevel(0, 0))
			{
				Utilities.PlayerPrefs.SetBool("FirstPlay", false);
				Utilities.PlayerPrefs.Flush();
				GameManager.Instance.InitializeGameScene();
			}
		}
		else
		{
			LevelPackData packData = Game.levelManager.GetLevelPackByName("Challenge");

			if (packData != null)
			{
				Game.levelManager.SetLevelPack(packData);

				GameManager.Instance.ShowLevelSelect();
			}
			else
			{
				Debug.LogError("Wrong name or no pack found!");
			}
		}
	}

	public void RushButton() {
		if (Game.levelManager.LoadLevel(1, 0))
		{
			GameManager.Instance.InitializeGameScene();
		}
	}

	public void BackButton() {
	}

	public void ShowOption() {
		float moveTime = 0.3f;

		// The panel starts 9 units below and slides up with an overshoot; HideOption cancels any
		// running tween first so a half-finished show does not fight the hide.
		optionMenu.transform.localPosition = new Vector3(0, -9, -3);
		optionMenu.SetActive(true);
		LeanTween.moveLocal(optionMenu, new Vector3(0, 0, -3), moveTime).setEase(LeanTweenType.easeOutBack);
	}

	public void HideOption() {
		float moveTime = 0.3f;

		LeanTween.cancel(optionMenu);
		LeanTween.moveLocal(optionMenu, new Vector3(0, -9, -0.1f), moveTime).setEase(LeanTweenType.easeInBack).setOnComplete(() => {
			optionMenu.SetActive(false);
		});
	}

	public float OnShow() {
		AdsManager.HideBanner();

		float moveTime = 0.3f;

		AudioController.PlayBGM("bgm_menu", false);

		mainMenu.transform.localPosition = new Vector3(mainMenu.transform.localPosition.x, -18, mainMenu.transform.localPosition.z);
		gameObject.SetActive(true);
		LeanTween.moveLocal(mainMenu, new Vector3(mainMenu.transform.localPosition.x, 0, mainMenu.transform.localPosition.z), moveTime).setEase(LeanTweenType.easeOutSine);

		RefreshButtons();

		GamePopupManager.Instance.ShowNameWindow(0);
		GamePopupManager.Instance.ShowBackground();

		return 0;
	}

	public float OnHide() {
		GamePopupManager.Instance.HideNameWindow();

		float moveTime = 0.5f;

		LeanTween.moveLocal(mainMenu, new Vector3(mainMenu.transform.localPosition.x, -18, mainMenu.transform.localPosition.z), moveTime).setEase(LeanTweenType.easeInSine);
		LeanTween.delayedCall(moveTime, () => {
			gameObject.SetActive(false);
		});

		GamePopupManager.Instance.HideBackground();


		return moveTime;
	}

	public bool OnBack() {
		if (optionMenu.activeSelf) {
			HideOption();
			return false;
		}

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
