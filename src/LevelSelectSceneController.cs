/*
 * On the level-select screen, starts menu music and hides the banner. On Escape it lets the popup
 * stack handle back first, and calls ReturnHome only when no popup handled the key.
 */
using UnityEngine;

public class LevelSelectSceneController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AudioController.PlayBGM("bgm_menu",false);
		AdsManager.HideBanner();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (GamePopupManager.Instance.BackKeyHandler()){
				return;
			}
			else
			{
				ReturnHome();
			}
		}
	}

	public void ReturnHome() {
	}

	public void Shop() {
		GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupShop,false);
	}

	public void FreeCoin() {
	}
}
