/*
 * Static hooks for a coin tile: clearing flies a sprite copy of the coin to the collect position,
 * hides the real tile and plays a sound. Redrawing shows the coin sprite with no effect.
 */
using UnityEngine;
using MiniJSON;

public class CoinGem {

    public static void OnCreated(Tile tile)
    {
    }

    public static float TransformProcess(Tile tile)
    {
        return 0;
    }

    public static void OnUpgrade(Tile tile)
    {
    }
    
    public static void OnTurnEnded(Tile tile)
    {
    }

    public static float OnClear(Tile tile)
    {
        float dur = 0.3f;
		// A pooled dummy takes a copy of the tile's sprite, so the tile itself can be hidden at
		// once while the copy moves.
		tk2dBaseSprite sprite = ObjectManager.Instance.GetSpriteDummy();
		tk2dExtension.CopySprite(tile.mainRender, sprite );

		tile.grid.mapController.MoveObjectToCollectPosition(sprite.gameObject, 0, 0.5f, true);

		tile.SetTileActive(false);
		tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect(string.Empty);
		AudioController.PlaySFX("sfx_coin");

        return dur;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        tile.SetTileSprite("Coin1");
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect(string.Empty);
    }

	public static void Activate(Grid grid, Tile tile)
	{

	}
}
