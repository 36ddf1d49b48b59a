/*
 * Keeps a stack of popup controllers in which only the last entry is live, and makes this the
 * single manager that persists across scene loads. Showing a popup hides the current top first;
 * hiding the top shows the entry below it once the hide time has passed. Each controller's OnShow
 * and OnHide return an animation length, and LeanTween.delayedCall uses these lengths to chain the
 * steps. isAnimating counts transitions that are still running, so the back key is ignored while
 * any are in progress. A dimming black screen follows the top popup's NeedBlackScreen and pauses
 * gameplay while it is shown, and the button handlers hide popups, wait, then call the game,
 * social, store and audio managers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePopupManager : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; any later copy destroys itself, so this reference survives scene
	/// loads.
	/// </summary>
	public static GamePopupManager Instance;

	public GameObject blackScreen;
	public float blackScreenFadeTime = 0.5f;

	public GameObject propertyWindow;
	public GameObject nameWindow;
	public SpriteRenderer background;

	//ref
	private int propertyWindowCount;
	private int nameWindowCount;

	//properties
	public bool isShowingBlackScreen;
	/// <summary>
	/// This is a count, not a flag. Each transition adds 1 when it starts and subtracts 1 when its
	/// final show delay ends.
	/// </summary>
	public int isAnimating;

	/// <summary>
	/// The last element is the visible popup. Entries below it wait to be shown again by
	/// HideTopPopup.
	/// </summary>
	public List<IPopupController> popupStack = new List<IPopupController>();
	public List<IPopupController> popupList = new List<IPopupController>();

	// Popup Controller
	public PopupControllerComplete popupComplete;
	public PopupControllerFinishRush popupFinishRush;
	public PopupControllerFailedArcade popupFailedArcade;
	public PopupControllerFailedChallenge popupFailedChallenge;
	public PopupControllerGoals popupGoals;
	public PopupControllerInvite popupInvite;
	public PopupControllerPause popupPause;
	public PopupControllerRate popupRate;
	public PopupControllerContinue popupControllerContinue;

	public PopupTutorial popupTutorial;
	public PopupControllerGetCoin popupGetCoin;
	public PopupControllerShop popupShop;

	public PopupControllerMainMenu popupControllerMainMenu;
	public PopupControllerLevelSelect popupControllerLevelSelect;
	public PopupControllerModeSelect popupControllerModeSelect;
	public PopupControllerMoreapp popupControllerMoreapp;
	public PopupControllerFullscreen popupControllerFullscreen;
	/// <summary>
	/// Copy of popupStack.Count, refreshed every frame by Update.
	/// </summary>
	public int stackCount =0;

	void Update () {
		stackCount = popupStack.Count;
	}

	void Awake () {
		// A second manager, such as one placed in a later scene, is destroyed at once, so Instance
		// keeps pointing at the first one.
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
			propertyWindowCount = 0;
			nameWindowCount = 0;
		} else {
			DestroyImmediate (gameObject);
		}
	}

	/// <summary>
	/// The top popup hides first, and the new one shows only after that hide time. With replacing,
	/// the top slot is overwritten; otherwise the new popup is pushed. Returns the time after which
	/// the new popup shows: that hide time, or 0 on an empty stack.
	/// </summary>
	public float ShowPopup(IPopupController popup, bool replacing=true) {
		float delay = 0;
		// Dimming follows the incoming popup and changes as soon as the transition starts, not
		// after the outgoing popup's hide.
		SetBlackScreenVisible(popup.NeedBlackScreen());
		if (popupStack.Count > 0) {
			float time = popupStack[popupStack.Count-1].OnHide();
			delay = time;
			isAnimating+=1;
			// The counter stays raised for hide time plus show time. For example, a 0.3 s hide and
			// a 0.4 s show keep isAnimating up for 0.7 s.
			LeanTween.delayedCall(time, ()=>{
				LeanTween.delayedCall(popup.OnShow(),()=>{
					isAnimating-=1;
				});
			});
			// The stack changes immediately rather than after the delay, so any call made during
			// the animation already sees the new top.
			if (replacing) {
				popupStack[popupStack.Count-1] = popup;
			} else {
				popupStack.Add(popup);
			}
		} else {
			isAnimating+=1;
			LeanTween.delayedCall(popup.OnShow(),()=>{
				isAnimating-=1;
			});
			popupStack.Add(popup);
		}
		return delay;
	}

	public float HideTopPopup() {
		if (popupStack.Count > 0) {
			isAnimating+=1;
			float time = popupStack[popupStack.Count-1].OnHide();
			// The top is popped at once. Its hide time is returned so callers can wait on it.
			popupStack.RemoveAt(popupStack.Count-1);
			if (popupStack.Count > 0) {
				LeanTween.delayedCall(time,()=>{
					// Reads the top when the delay fires, not when it was queued, so a push or pop
					// in between decides which popup is shown; a stack emptied in between shows none.
					if (popupStack.Count == 0) {
						isAnimating-=1;
						return;
					}
					LeanTween.delayedCall(popupStack[popupStack.Count-1].OnShow(),()=>{
						isAnimating-=1;
					});
					// Dimming follows the popup that is being revealed.
					SetBlackScreenVisible(popupStack[popupStack.Count-1].NeedBlackScreen());
				});
			} else {
				// With nothing left to reveal, dimming turns off and gameplay unpauses right away,
				// without waiting for the hide to finish.
				SetBlackScreenVisible(false);
				isAnimating-=1;
			}
			return time;
		}
		return 0;
	}

	public float HideAllPopup() {
		if (popupStack.Count > 0) {
			isAnimating+=1;
			// Only the top popup plays OnHide; the entries below it are dropped without being
			// called.
			float time = popupStack[popupStack.Count-1].OnHide();
			popupStack.Clear();
			LeanTween.delayedCall(time,()=>{
				SetBlackScreenVisible(false);
				// Sets the counter to 0 instead of subtracting 1, which also clears any
				// transitions still counted.
				isAnimating = 0;
			});
			return time;
		}
		return 0;
	}
	public void SetBlackScreenVisible(bool show) {
		if (show) {
			// The flag stops repeats: a second show neither restarts the fade nor calls Pause
			// again. Cancelling first stops a running fade-out, whose completion would otherwise
			// deactivate the screen.
			if (!isShowingBlackScreen) {
				blackScreen.SetActive(true);
				LeanTween.cancel(blackScreen);
				LeanTween.alpha(blackScreen, 0.65f, blackScreenFadeTime).setSprite().setOnComplete(()=>{

				});
				GameplayController.instance.Pause(true);
			}
		} else {
			if (isShowingBlackScreen) {
				LeanTween.cancel(blackScreen);
				LeanTween.alpha(blackScreen, 0f, blackScreenFadeTime).setSprite().setOnComplete(()=>{
					// The object is only deactivated after the fade to transparent ends.
					blackScreen.SetActive(false);
				});
				GameplayController.instance.Pause(false);
			}
		}
		isShowingBlackScreen = show;
	}

	public bool BackKeyHandler() {
		// Returns true (handled) while any transition runs. Otherwise it returns the top popup's
		// OnBack result, or false on an empty stack so the scene can act.
		if (isAnimating > 0) {
			return true;
		} else {
			if (popupStack.Count > 0) {
				if (popupStack[popupStack.Count-1].OnBack()) {
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}
	}

	public void SendMessageToPopup(string message, string data="") {
		// Only the top popup receives messages; with an empty stack the message is dropped.
		if (popupStack.Count > 0) {
			popupStack[popupStack.Count-1].OnMessage(message,data);
		}
	}

	public bool IsShowingPopup() {
		return popupStack.Count>0;
	}

	public void ShowPropertyWindow() {
		// Acts as a reference count. Only the first Show slides the window in from y 3.5, and only
		// the Hide that brings the count to 0 slides it out. For example, Show, Show, Hide leaves
		// the count at 1 and the window visible.
		if (propertyWindowCount == 0) {
			propertyWindow.transform.localPosition = new Vector3(0,3.5f,-3);
			propertyWindow.SetActive(true);
			LeanTween.moveLocal(propertyWindow,new Vector3(0,0,-3), 0.3f).setEase(LeanTweenType.easeOutBack);
		}
		propertyWindowCount++;
	}

	public void HidePropertyWindow() {
		propertyWindowCount--;
		// Extra hides clamp the count at 0 instead of letting it go negative.
		if (propertyWindowCount <= 0) {
			propertyWindowCount = 0;
			LeanTween.moveLocal(propertyWindow,new Vector3(0,3.5f,-0.1f), 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(()=>{
				propertyWindow.SetActive(false);
			});
		}
	}

	public float ShowNameWindow(int posY =0) {
		float time = 0.3f;
		float localY = 0;

		// posY 0 places the window at y -1.1 and posY 1 at y -5; any other value leaves y at 0.
		// The method returns the 0.3 s tween time so callers can wait.
		switch (posY) {
		case 0:
			localY = -1.1f;
			break;
		case 1:
			localY = -5;
			break;
		}

		nameWindow.SetActive(true);
		LeanTween.moveLocal(nameWindow,new Vector3(0,localY,0), time).setEase(LeanTweenType.easeOutBack);
		nameWindowCount++;

		return time;
	}

	public void ShowBackground() {
		// Cancelling first stops an unfinished HideBackground tint from overwriting this fade to
		// opaque white.
		LeanTween.cancel(background.gameObject);
		LeanTween.value(background.gameObject,background.color,new Color(1,1,1,1),0.3f).setOnUpdateColor((Color c)=>{
			background.color = c;
		});
	}

	public void HideBackground() {
		LeanTween.cancel(background.gameObject);
		LeanTween.value(background.gameObject,background.color,new Color(1,1,1,0.5f),0.3f).setOnUpdateColor((Color c)=>{
			background.color = c;
		});
	}

	public float HideNameWindow() {
		float time = 0.3f;
		nameWindowCount--;
		// The count ends at 0 however many shows came before.
		nameWindowCount = 0;
		LeanTween.moveLocal(nameWindow,new Vector3(0,5f,0), time).setEase(LeanTweenType.easeInBack).setOnComplete(()=>{
			nameWindow.SetActive(false);
		});
		return time;
	}

	public	void OnSFXToggle (tk2dUIToggleButton toggle) {
		// Toggle on means sound on, so the mute argument is the inverse of IsOn.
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

	public void Replay() {
		// The reload waits for the popup hide plus the time MoveToMenuArea returns. A 0.3 s hide
		// and a 0.5 s move run CollectEverything and ReplayLevel after 0.8 s.
		float time = Instance.HideAllPopup();
		time += GameManager.Instance.MoveToMenuArea(0.5f);
		LeanTween.delayedCall(time, ()=>{
			ObjectManager.CollectEverything();
			GameManager.Instance.ReplayLevel();
		});
	}

	public void NextLevel() {
		float time = Instance.HideAllPopup();
		time += GameManager.Instance.MoveToMenuArea(0.5f);
		LeanTween.delayedCall(time, ()=>{
			ObjectManager.CollectEverything();
			GameManager.Instance.NextLevel();
		});
	}

	public void Home() {
		float time = Instance.HideAllPopup();
		time += GameManager.Instance.MoveToMenuArea(0.5f);
		LeanTween.delayedCall(time, ()=>{
			ObjectManager.CollectEverything();
			GameManager.Instance.ShowLevelSelect();
		});
	}

	public void Resume() {
		float time = Instance.HideTopPopup();
		// Gameplay unpauses after the hide time whatever remains on the stack.
		LeanTween.delayedCall(time,()=>{
			GameplayController.instance.Pause(false);
		});
	}

	public void ShareFB() {
		SocialManager.instance.PostFacebook();
		AnalyticsManager.SendEvent("facebook-share","Social");
	}

	public void ShareTwitter() {
		SocialManager.instance.PostTwitter();
		AnalyticsManager.SendEvent("twiter-share","Social");
	}

	public void ShareScreenshot() {
		SocialManager.ShareScreenshot();
	}


	/// <summary>
	/// The invite popup is pushed rather than replacing the top, so the popup below it comes back
	/// when the invite is hidden.
	/// </summary>
	public void InviteFriend() {
		AnalyticsManager.SendEvent("invite-facebook-friends","Social");
		// The invite process starts once the popup has shown.
		float time = Instance.ShowPopup(Instance.popupInvite,false);
		LeanTween.delayedCall(time,()=>{
			Instance.popupInvite.StartInviteProcess();
		});
	}

	public void SendFeedback() {
		PromotionManager.Instance.SendFeedback();
	}

	public void RateHome() {
		PromotionManager.Instance.Rate();
	}

	public void RatePopup() {
		PromotionManager.Instance.Rate();
	}

	public void LikePage() {
		SocialManager.LikeFBPage();
	}

	public void MoreApp() {
		ShowPopup(popupControllerMoreapp,false);
	}

	public void RestoreTransaction() {
		StoreManager.instance.RestoreTransactions ();
	}

	public void RemoveAds() {
		IAPStoreAssets.NoAds.Buy ("");
	}

	public void OpenItemShop() {
		// The shop is refreshed before it is shown, so it opens with current contents.
		popupShop.Refresh(false);
		// Pushed, so closing the shop returns to the popup that opened it.
		ShowPopup(popupShop,false);
	}

	public void OpenCoinShop() {
		ShowPopup(popupGetCoin,false);
	}

	public void OpenAchievement() {
		Game.gameServicesManager.ShowAchievementWindow();
		Debug.Log("Show Achievement");
	}

	public void OpenLeaderBoard() {
		Game.gameServicesManager.ShowLeaderboardsWindow();
		Debug.Log("Show LeaderBoard");
	}
}
