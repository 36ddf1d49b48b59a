/*
 * Static handlers for a treasure tile. Clearing copies its sprite onto a pooled dummy that flies
 * to the collection position for its color, then hides the tile, its enhancement and its bundle
 * effect. The graphic uses the sprite "Treasure N" for color value N.
 */
using UnityEngine;

public class Treasure
{
	private const string MAGIC_EFFECT_NAME = "magicShine";

	public static void OnCreated(Tile tile)
	{
	}

	public static float TransformProcess(Tile tile)
	{
		return 0f;
	}

	public static void OnUpgrade(Tile tile)
	{
	}

	public static void OnTurnEnded(Tile tile)
	{
	}

	public static float OnClear(Tile tile)
	{
		// A fixed 0.3 s is returned regardless of how long the flight takes.
		float duration = 0.3f;
		tk2dBaseSprite spriteDummy = ObjectManager.Instance.GetSpriteDummy();
		tile.mainRender.CopySprite(spriteDummy);
		// The collection index is the color value minus one, so color 1 goes to slot 0.
		tile.grid.mapController.MoveObjectToCollectPosition(spriteDummy.gameObject, (int)(tile.tileData.tileColor - 1));
		tile.SetTileActive(false);
		tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect(string.Empty);
		return duration;
	}

	public static void UpdateGraphic(Tile tile)
	{
		tile.ResetDisplay();
		tile.SetTileSprite("Treasure " + (int)tile.tileData.tileColor);
		tile.SetTileActive(true);
		tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect(string.Empty);
	}

	public static void Activate(Grid grid, Tile tile)
	{
	}
}
