/*
 * Drives the in-game heads-up display. InitHUD reads the loaded map data, sets up stars, the
 * progress bar and limit labels according to game mode, builds the counter for the first objective
 * and hands its IObjectiveHUD to the map controller. UpdateHUD then refreshes the limit text, the
 * easing score and the progress bar. In Challenge mode the bar shows the fraction of moves or time
 * left, and each star hides once that fraction drops below its threshold; Rush shows only the time
 * fraction. InitHUD must run first, because UpdateHUD reads mapData and starPercents.
 */
using TMPro;
using UnityEngine;

public class HUDController : MonoBehaviour
{
	public GameplayController gameplayController;

	public TextMeshPro textLevel;

	public TextMeshPro textLimit;

	public TextMeshPro textPoint;

	public TextMeshPro textLimitType;

	public tk2dSprite[] imageStars;

	public tk2dClippedSprite progressBar;

	public tk2dSprite progressBarBorder;

	public Transform objectiveCounterMountPosition;

	public GameObject objectiveCounter;

	public GameObject[] objectiveCounterPrefabs;

	public GameObject boosterAttacher;

	private MapData mapData;

	/// <summary>
	/// Fill thresholds for the three stars, set only in Challenge mode.
	/// </summary>
	private float[] starPercents;

	private IObjectiveHUD objectiveHUD;

	private int realAmount;

	/// <summary>
	/// Score currently shown; it starts at -1 so the first refresh always writes the text, even for
	/// a score of 0.
	/// </summary>
	private int displayAmount = -1;

	public void InitHUD()
	{
		mapData = GameManager.Instance.loadedMapData;
		if (mapData.GetGameMode() == MapData.GameMode.Challenge)
		{
			SetProgressBarFill(0f);
			starPercents = new float[3];
			for (int i = 0; i < 3; i++)
			{
				// Star i sits at i * RATE_STAR_REQUIRE along the bar, so the first star's
				// threshold is 0.
				float starPercent = i * GameConsts.RATE_STAR_REQUIRE;
				starPercents[i] = starPercent;
				imageStars[i].gameObject.SetActive(true);
				imageStars[i].transform.eulerAngles = Vector3.zero;
				imageStars[i].transform.localPosition = new Vector3(starPercent * progressBar.GetBounds().size.x, 0f, 0f);
			}
			textLimitType.text = GameManager.Instance.GetLimitType() == MapData.LimitMode.Move ? "Moves" : "Time";
			textLimit.gameObject.SetActive(true);
			textLimitType.gameObject.SetActive(true);
			boosterAttacher.SetActive(true);
		}
		else if (mapData.GetGameMode() == MapData.GameMode.Rush)
		{
			SetProgressBarFill(1f);
			for (int j = 0; j < 3; j++)
			{
				imageStars[j].gameObject.SetActive(false);
			}
			textLimitType.text = "Time";
			boosterAttacher.SetActive(false);
		}
		RefreshGameInfo(updateLevel: true, updateLimit: true, updatePoint: true);
		InitObjectiveCounter();
		objectiveHUD.UpdateDisplay();
		// From here on, the map controller reports objective progress through this HUD.
		gameplayController.mapController.objectiveHUDControl = objectiveHUD;
	}

	public void UpdateHUD()
	{
		RefreshGameInfo(updateLevel: false, updateLimit: true, updatePoint: true);
		RefreshProgressBar();
	}

	private void InitObjectiveCounter()
	{
		if (objectiveCounter != null)
		{
			// Destroys the counter from an earlier InitHUD call before building a new one.
			Object.DestroyImmediate(objectiveCounter);
		}
		// InitDisplay implementations such as ObjectiveHUDArcade add their collection target, so
		// the list is emptied first to drop stale transforms.
		gameplayController.mapController.collectionPositions.Clear();
		// Only the first objective chooses the counter. Prefabs 0 to 4 map to backplane, treasure,
		// gem ordering, arcade and rush, and any other type leaves objectiveHUD as it was.
		switch (mapData.ObjectiveList[0].objectiveType)
		{
		case Objective.ObjectiveType.BackplaneDestroy:
		{
			objectiveCounter = Object.Instantiate(objectiveCounterPrefabs[0]);
			objectiveCounter.transform.SetParent(objectiveCounterMountPosition, worldPositionStays: false);
			objectiveCounter.transform.localPosition = new Vector3(0f, 0f, -1f);
			ObjectiveHUDBackplane backplaneHUD = objectiveCounter.GetComponent<ObjectiveHUDBackplane>();
			backplaneHUD.InitDisplay(gameplayController.objectiveManager.objectiveList[0]);
			objectiveHUD = backplaneHUD;
			break;
		}
		case Objective.ObjectiveType.TreasureCollect:
		{
			objectiveCounter = Object.Instantiate(objectiveCounterPrefabs[1]);
			objectiveCounter.transform.SetParent(objectiveCounterMountPosition, worldPositionStays: false);
			objectiveCounter.transform.localPosition = new Vector3(0f, 0f, -1f);
			ObjectiveHUDTreasure treasureHUD = objectiveCounter.GetComponent<ObjectiveHUDTreasure>();
			treasureHUD.InitDisplay(gameplayController.objectiveManager.objectiveList[0]);
			objectiveHUD = treasureHUD;
			break;
		}
		case Objective.ObjectiveType.GemOrdering:
		{
			objectiveCounter = Object.Instantiate(objectiveCounterPrefabs[2]);
			objectiveCounter.transform.SetParent(objectiveCounterMountPosition, worldPositionStays: false);
			objectiveCounter.transform.localPosition = new Vector3(0f, 0f, -1f);
			ObjectiveHUDGemFormation formationHUD = objectiveCounter.GetComponent<ObjectiveHUDGemFormation>();
			formationHUD.InitDisplay(gameplayController.objectiveManager.objectiveList[0]);
			objectiveHUD = formationHUD;
			break;
		}
		case Objective.ObjectiveType.Arcade:
		{
			objectiveCounter = Object.Instantiate(objectiveCounterPrefabs[3]);
			objectiveCounter.transform.SetParent(objectiveCounterMountPosition, worldPositionStays: false);
			objectiveCounter.transform.localPosition = new Vector3(0f, 0f, -1f);
			ObjectiveHUDArcade arcadeHUD = objectiveCounter.GetComponent<ObjectiveHUDArcade>();
			arcadeHUD.InitDisplay(gameplayController.objectiveManager.objectiveList[0]);
			objectiveHUD = arcadeHUD;
			break;
		}
		case Objective.ObjectiveType.Rush:
		{
			objectiveCounter = Object.Instantiate(objectiveCounterPrefabs[4]);
			objectiveCounter.transform.SetParent(objectiveCounterMountPosition, worldPositionStays: false);
			objectiveCounter.transform.localPosition = new Vector3(0f, 0f, -1f);
			ObjectiveHUDRush rushHUD = objectiveCounter.GetComponent<ObjectiveHUDRush>();
			rushHUD.InitDisplay(gameplayController.objectiveManager.objectiveList[0]);
			objectiveHUD = rushHUD;
			break;
		}
		}
	}

	private void RefreshGameInfo(bool updateLevel = false, bool updateLimit = false, bool updatePoint = false)
	{
		if (updateLevel)
		{
			// Level IDs start at zero, so the label shows ID + 1.
			textLevel.SetText("{0}", Game.levelManager.currentLevelID + 1);
		}
		if (updateLimit)
		{
			// Remaining time is truncated to whole seconds for display.
			textLimit.text = GameManager.Instance.GetLimitType() == MapData.LimitMode.Move ? GameManager.Instance.MoveRemain.ToString() : ((int)GameManager.Instance.TimeRemain).ToString();
		}
		if (updatePoint)
		{
			realAmount = GameManager.Instance.Point;
			if (displayAmount != realAmount)
			{
				// The score eases toward the real value: gaps over 10 close by a fifth per
				// refresh, and smaller gaps snap. For example, going from 0 to 100 shows 20, 36,
				// 48, 58, 66 and so on.
				int gap = realAmount - displayAmount;
				if (Mathf.Abs(gap) > 10)
				{
					displayAmount += gap / 5;
					if (displayAmount > realAmount)
					{
						displayAmount = realAmount;
					}
				}
				else
				{
					displayAmount = realAmount;
				}
				textPoint.SetText("{0}", displayAmount);
			}
		}
	}

	private void RefreshProgressBar()
	{
		if (mapData.GetGameMode() == MapData.GameMode.Challenge)
		{
			float limitRemain = GameManager.Instance.GetLimitType() == MapData.LimitMode.Move ? GameManager.Instance.MoveRemain : GameManager.Instance.TimeRemain;
			// Fraction of the limit left; for example, 15 of 30 moves gives 0.5.
			float remainFraction = limitRemain / GameManager.Instance.GetLimitCount();
			SetProgressBarFill(remainFraction);
			for (int i = 0; i < 3; i++)
			{
				// Stars are only hidden here; only InitHUD shows them again.
				if (remainFraction < starPercents[i])
				{
					imageStars[i].gameObject.SetActive(false);
				}
			}
		}
		else if (mapData.GetGameMode() == MapData.GameMode.Rush)
		{
			SetProgressBarFill(GameManager.Instance.TimeRemain / GameManager.Instance.GetLimitCount());
		}
	}

	public void SetProgressBarFill(float progress)
	{
		// Values above 1 are capped; values below 0 pass through unchanged.
		if (progress > 1f)
		{
			progress = 1f;
		}
		// The fill clips the sprite's right edge at the given fraction of its width.
		progressBar.clipTopRight = new Vector2(progress, 1f);
	}

	/// <summary>
	/// Both methods return a fixed 0.75 s for callers to wait on and animate nothing themselves.
	/// </summary>
	public float HideHUD()
	{
		return 0.75f;
	}

	public float ShowHUD()
	{
		return 0.75f;
	}
}
