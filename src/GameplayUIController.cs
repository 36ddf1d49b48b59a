/*
 * Button handlers that forward UI clicks to the gameplay controller's map, tile spawner, input
 * processor, pause and popup systems; gameplayController must be assigned before any button fires.
 */
using UnityEngine;

public class GameplayUIController : MonoBehaviour
{
	public GameplayController gameplayController;

	/// <summary>
	/// Resets map state first, then refills the map with the initial tiles.
	/// </summary>
	public void Button_ResetMap()
	{
		gameplayController.mapController.ResetMapState();
		gameplayController.mapController.tileSpawner.SpawnInitialTiles();
	}

	/// <summary>
	/// dir is cast straight to Grid.Direction, so the button's integer must match that enum's
	/// values.
	/// </summary>
	public void Button_SpawnGem(int dir)
	{
		gameplayController.mapController.tileSpawner.SpawnTiles((Grid.Direction)dir);
	}

	public void Button_ShrinkGem(bool diagonal)
	{
		gameplayController.mapController.tileSpawner.ShrinkTiles(gameplayController.mapController.gravity, diagonal);
	}

	public void Button_LoadMap()
	{
	}

	public void Button_Cascade()
	{
		gameplayController.mapController.gameInputProcessor.ProcessInput(gameplayController.mapController.GridList, GameEnum.ProcessType.CASCADE);
	}

	public void Button_Pause()
	{
		gameplayController.Pause(true);
		GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupPause);
	}

	public void Button_NoMoreMove()
	{
		gameplayController.mapEventController.NoMoreMove(gameplayController.mapController);
	}
}
