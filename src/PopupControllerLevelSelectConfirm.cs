/*
 * Confirmation popup for a chosen level. RefreshInfo remembers the id and fills in the level
 * number, high score and up to three lit stars. Play hides every popup, waits for their hide time,
 * then loads that level and starts the game scene.
 */
using UnityEngine;

using TMPro;
using Facebook.MiniJSON;

public class PopupControllerLevelSelectConfirm : MonoBehaviour, IPopupController
{
	public int selectedLevelID;

	public TextMesh textLevel;
	public TextMesh textHiScore;
	public tk2dSprite[] stars;
	public ParticleSystem effect;

	bool isMoving = false;

	int levelID;

	public bool NeedBlackScreen() {
		return false;
	}

	public void RefreshInfo(int id, SavedData data)
	{
		levelID = id;

		// Ids are zero-based, so id 0 is shown as Level 1.
		textLevel.text = "Level " + (id + 1);
		textHiScore.text = data.highscore.ToString();

		int starCount = data.star;

		// Stars past the saved count are switched off, so stars needs at least three entries.
		for (int i = 0; i < 3; i++)
		{
			if (i < starCount)
			{
				stars[i].SetSprite("level_button_star_on");
			}
			else
			{
				stars[i].SetSprite("level_button_star_off");
			}
		}
	}

	public float OnShow() {
		float moveTime = 0;

		gameObject.SetActive(true);

		effect.Stop();
		effect.Play();

		return moveTime;
	}

	public float OnHide() {
		float moveTime = 0;

		gameObject.SetActive(false);

		return moveTime;
	}

	public bool OnBack() {
		return true;
	}

	public void OnMessage(string message, string data) {
	}

	public void Play()
	{
		if (isMoving)
			return;

		float moveTime = GamePopupManager.Instance.HideAllPopup();

		LeanTween.delayedCall(moveTime, () => {
			Game.levelManager.LoadLevel(levelID);
			GameManager.Instance.InitializeGameScene();
		});

	}
}
