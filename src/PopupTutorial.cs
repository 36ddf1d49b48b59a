/*
 * Runs in-game tutorial steps described by TutorialData records held in a TutorialDatabase.
 * ShowTutorial sets up the image and text, dims the screen, lifts the listed grids above the
 * dimmer, plays a swap hint for swap steps and spawns an optional prefab. A touchbegin or swap
 * message that matches the step's trigger calls FinishTutorial. FinishTutorial undoes those
 * changes, then shows the chained step or closes the popup and starts the game.
 */
using System.Collections.Generic;

using UnityEngine;
using TMPro;

[System.Serializable]
public class TutorialGridSetup
{
	public Vector2 position;
	public bool tile_only;
	public bool interactable;
}

[System.Serializable]
public class TutorialData
{
	public enum FinishTriggerType
	{
		TAP,
		SWAP
	}

	public string tutorialName;
	public FinishTriggerType finishTriggerType;
	public string imageName;
	public Vector3 imagePosition;

	public GameObject objectsPrefab;
	[TextArea]
	public string tutorialText;

	public List<TutorialGridSetup> gridSettings;

	/// <summary>
	/// Zero-based index of the step to show next, or -1 for none; FinishTutorial looks it up as id
	/// value + 1.
	/// </summary>
	public int nextTutorialData;

	public bool enabled = true;
}

public class TutorialDatabase : MonoBehaviour
{
	public List<TutorialData> tutorialDatabase;

	public TutorialData GetTutorialData(int id)
	{
		// Ids are one-based: id 1 returns the first entry, and 0 or anything past the list returns
		// null.
		int index = id - 1;
		if (index >= 0 && index < tutorialDatabase.Count)
			return tutorialDatabase[index];

		return null;
	}
}

public class PopupTutorial : MonoBehaviour, IPopupController
{
	// some setting stuffs
	TutorialData.FinishTriggerType finishTrigger;
	// other getters
	MapController mapController;
	public TutorialDatabase tutorialDatabase;
	public int nextTutorial = -1;

	// other stuffs here
	public tk2dSprite tutorialImage;
	public GameObject otherObjects;
	public GameObject tutorialTextBox;
	public TextMeshPro tutorialText;

	public List<Grid> modifiedGrids;

	public bool NeedBlackScreen() {
		return false;
	}

	public void ShowTutorial(TutorialData tutorialData)
	{
		finishTrigger = tutorialData.finishTriggerType;

		if (!string.IsNullOrEmpty(tutorialData.imageName))
		{
			tutorialImage.SetSprite(tutorialData.imageName);

			// Only x and y come from the data; the image keeps its own z.
			tutorialImage.transform.localPosition = new Vector3(tutorialData.imagePosition.x, tutorialData.imagePosition.y, tutorialImage.transform.localPosition.z);
			tutorialImage.gameObject.SetActive(true);
		}
		else
		{
			tutorialImage.gameObject.SetActive(false);
		}

		if (!string.IsNullOrEmpty(tutorialData.tutorialText))
		{
			tutorialTextBox.SetActive(true);
			tutorialText.SetText(tutorialData.tutorialText);
		}
		else
		{
			tutorialTextBox.SetActive(false);
		}

		GameplayController.instance.gameScreenController.SetBlackScreenVisible(true, true, null, -1f);

		mapController = GameplayController.instance.mapController;

		// clear the modified grids
		modifiedGrids.Clear();

		// modify the grid position
		for (int i = 0; i < tutorialData.gridSettings.Count; i++)
		{
			// Positions are cast to int to pick the grid, and each lifted grid is recorded so
			// HideTutorial can undo it.
			Vector2 pos = tutorialData.gridSettings[i].position;
			Grid grid = mapController.GetGridAtXY((int)pos.x, (int)pos.y);
			SetGridVisible(grid, tutorialData.gridSettings[i].tile_only, tutorialData.gridSettings[i].interactable);

			modifiedGrids.Add(grid);
		}

		// call the help animation
		if (tutorialData.finishTriggerType == TutorialData.FinishTriggerType.SWAP && tutorialData.gridSettings.Count >= 2)
		{
			// For a swap trigger the first two grid settings are the pair the hint animates
			// between; with fewer than two the hint is skipped.
			Vector2 pos = tutorialData.gridSettings[0].position;
			Grid grid0 = mapController.GetGridAtXY((int)pos.x, (int)pos.y);
			pos = tutorialData.gridSettings[1].position;
			Grid grid1 = mapController.GetGridAtXY((int)pos.x, (int)pos.y);

			mapController.SetHelpGrid(grid0, grid1);

			mapController.ShowHelp();
		}

		// customized tutorial object?
		if (tutorialData.objectsPrefab != null)
		{
			// The spawned object is kept in otherObjects so HideTutorial can notify and destroy
			// it; receivers of the begin and finish messages are optional.
			otherObjects = GameObject.Instantiate(tutorialData.objectsPrefab);
			otherObjects.transform.localPosition = Vector3.zero;
			otherObjects.SendMessage("OnBeginTutorial", null, SendMessageOptions.DontRequireReceiver);
		}

		// get the next tutorial
		nextTutorial = tutorialData.nextTutorialData;
	}

	public void HideTutorial()
	{
		// clear any getter cached variables
		mapController = null;

		// reset the modified setting
		for (int i = 0; i < modifiedGrids.Count; i++)
		{
			Grid grid = modifiedGrids[i];
			ResetGrid(grid);
		}

		modifiedGrids.Clear();

		GameplayController.instance.gameScreenController.SetBlackScreenVisible(false, true, null, -1f);

		if (otherObjects != null)
		{
			otherObjects.SendMessage("OnFinishTutorial", null, SendMessageOptions.DontRequireReceiver);
			GameObject.Destroy(otherObjects);
		}
	}

	public void FinishTutorial()
	{
		HideTutorial();

		if (nextTutorial > -1)
		{
			TutorialData nextData = GamePopupManager.Instance.popupTutorial.tutorialDatabase.GetTutorialData(nextTutorial + 1);

			if (nextData != null)
			{
				nextTutorial = -1;
				ShowTutorial(nextData);
			}
			else
			{
				// A chained index past the end of the database ends the tutorial as if nothing
				// followed.
				GamePopupManager.Instance.HideTopPopup();
				GameplayController.instance.isGameStarted = true;
			}
		}
		else
		{
			GamePopupManager.Instance.HideTopPopup();
			GameplayController.instance.isGameStarted = true;
		}
	}

	private void SetGridVisible(Grid grid, bool tile_only = false, bool interactable = false)
	{
		// Adds TUTORIAL_LOCAL_Z to z and ResetGrid subtracts the same amount, so a grid lifted
		// twice without a reset stays offset.
		grid.transform.localPosition = new Vector3(grid.transform.localPosition.x, grid.transform.localPosition.y, grid.transform.localPosition.z + GameConsts.TUTORIAL_LOCAL_Z);
		// Grid dimmed fix
		grid.GetComponent<Collider2D>().enabled = interactable;

		// With tile_only, only the grid's tile moves to the tutorial layer, and only when one
		// exists; otherwise the whole grid moves.
		if (tile_only)
		{
			if (grid.GetTile() != null)
			{
				GameObjectUtilities.SetSortingLayer(grid.GetTile().gameObject, (int)OrderSortingInScene.TUTORIAL, true, false);
			}
		}
		else
		{
			GameObjectUtilities.SetSortingLayer(grid.gameObject, (int)OrderSortingInScene.TUTORIAL, true, true);
		}
	}

	private void ResetGrid(Grid grid)
	{
		grid.transform.localPosition = new Vector3(grid.transform.localPosition.x, grid.transform.localPosition.y, grid.transform.localPosition.z - GameConsts.TUTORIAL_LOCAL_Z);
		// Grid dimmed fix
		grid.GetComponent<Collider2D>().enabled = true;
		// Restores the map layer and re-enables the collider whatever the grid's earlier state
		// was.
		GameObjectUtilities.SetSortingLayer(grid.gameObject, (int)OrderSortingInScene.MAP, true, true);
	}

	public float OnShow() {
		gameObject.SetActive(true);
		// ShowTutorial dims the screen through the game screen controller instead of this black
		// screen.
		GamePopupManager.Instance.blackScreen.SetActive(false);
		return 0.1f;
	}

	public float OnHide() {
		gameObject.SetActive(false);
		return 0.1f;
	}

	public bool OnBack() {
		return true;
	}

	public void OnMessage(string message, string data) {
		if (string.IsNullOrEmpty(message))
			return;

		// Other messages, and ones that do not match the current trigger, are ignored.
		switch (message)
		{
		case "touchbegin":
			if (finishTrigger == TutorialData.FinishTriggerType.TAP)
			{
				FinishTutorial();
			}
			break;
		case "swap":
			if (finishTrigger == TutorialData.FinishTriggerType.SWAP)
			{
				FinishTutorial();
			}
			break;
		}
	}
}
