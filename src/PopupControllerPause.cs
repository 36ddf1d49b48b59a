using UnityEngine;

using TMPro;

public class PopupControllerPause : MonoBehaviour, IPopupController
{
	public TextMeshPro textLevel;

	public tk2dUIToggleButton audioSFXToggle;
	public tk2dUIToggleButton audioBGMToggle;

	public bool NeedBlackScreen() {
		return true;
	}

	public void RefreshButtons() {
		// currentLevelID is zero-based, so one is added for display.
		textLevel.SetText("Level {0}", Game.levelManager.currentLevelID + 1);

		audioBGMToggle.IsOn = !AudioController.IsBGMMuted();
		audioSFXToggle.IsOn = !AudioController.IsSFXMuted();
	}

	public float OnShow() {
		gameObject.SetActive(true);
		// The banner is shown while paused and hidden again on leaving only in Challenge mode.
		AdsManager.ShowBanner();
		RefreshButtons();
		return 0.1f;
	}

	public float OnHide() {
		gameObject.SetActive(false);

		// jika di normal mode maka iklan dihilangkan
		if (GameManager.Instance.loadedMapData.GetGameMode() == MapData.GameMode.Challenge)
		{
			AdsManager.HideBanner();
		}

		return 0.1f;
	}

	public bool OnBack() {
		GamePopupManager.Instance.Resume();
		return true;
	}

	public void OnMessage(string message, string data) {
	}
}
