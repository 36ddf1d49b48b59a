/*
 * Runs the home screen. On start it matches the audio toggles and the Facebook login and logout
 * buttons to stored state, plays menu music and hides the banner. Each frame it passes Escape to
 * the popup manager. Its buttons open popups through GamePopupManager or call the social,
 * promotion and audio managers.
 */
using UnityEngine;

public class HomeSceneController : MonoBehaviour {
	public GameObject btnFacebookLogin;
	public GameObject btnFacebookLogout;
	public tk2dUIToggleButton audioSFXToggle;
	public tk2dUIToggleButton audioBGMToggle;

	// Use this for initialization
	void Start () {

		RefreshHomeButtons();

		AudioController.PlayBGM("bgm_menu",false);
		AdsManager.HideBanner ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// The result is ignored, so Escape with no popup open does nothing on this screen.
			GamePopupManager.Instance.BackKeyHandler();
		}
	}

	public void PlayChallenge() {
	}

	public void PlayArcade() {
	}

	public void ShowMoreApp() {
		GamePopupManager.Instance.MoreApp();
	}

	public void ShowRate() {
		PromotionManager.Instance.Rate ();
		AnalyticsManager.SendEvent("home-rating","Social");
	}

	public void ShowGetCoin() {
		GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupGetCoin,false);
	}

	public void LoginFacebook() {
		// The callback's three arguments are dropped. OnFBLoggedIn reads the login state from
		// SocialManager itself rather than from its argument.
		SocialManager.instance.Login((u, b, s) => OnFBLoggedIn(null));
	}

	public void LogoutFacebook() {
		SocialManager.instance.Logout();
		btnFacebookLogin.SetActive(true);
		btnFacebookLogout.SetActive(false);
	}

	private void OnFBLoggedIn (FBResult result) {
		if (SocialManager.instance.IsLoggedIn()) {
			btnFacebookLogin.SetActive(false);
			btnFacebookLogout.SetActive(true);
		} else {
			btnFacebookLogin.SetActive(true);
			btnFacebookLogout.SetActive(false);
		}
	}

	public void RefreshHomeButtons() {
		audioBGMToggle.IsOn = !AudioController.IsBGMMuted();
		audioSFXToggle.IsOn = !AudioController.IsSFXMuted();
		// Exactly one of the two buttons is active at any time.
		btnFacebookLogin.SetActive(!SocialManager.instance.IsLoggedIn());
		btnFacebookLogout.SetActive(SocialManager.instance.IsLoggedIn());
	}
		
	public	void OnSFXToggle (tk2dUIToggleButton toggle) {
		// Toggle on means sound playing, so mute is the inverse.
		if (toggle.IsOn) {
			AudioController.ToggleSFXMute(false);
		} else {
			AudioController.ToggleSFXMute(true);
		}
	}

	public void OnBGMToggle (tk2dUIToggleButton toggle) {
		if (toggle.IsOn) {
			AudioController.ToggleBGMMute(false);
		} else {
			AudioController.ToggleBGMMute(true);
		}
	}
}
