/*
 * Behaviour hooks for a lightning gem that strikes along a vertical line. Upgrading or activating
 * fires lightning up and down from its grid and plays the electric sound, while clearing reuses
 * the normal gem's animation.
 */
using UnityEngine;

public class StraightLinghtningGem
{

	public StraightLinghtningGem()
	{
	}

    public static void OnCreated(Tile tile){}

    public static float TransformProcess(Tile tile)
    {
        return 0.1f;
    }

    public static void OnUpgrade(Tile tile)
    {
        Activate(tile.grid);
    }

    public static void OnTurnEnded(Tile tile)
    {
    }

    public static float OnClear(Tile tile)
    {
        float duration = 0.3f;
        // The 0.3 s default is replaced by whatever NormalGem.OnClear returns.
        duration = NormalGem.OnClear(tile);
        return duration;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        tile.SetTileSprite("Orb" + (int)tile.tileData.tileColor + "-ON");
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect("enchantedRotate");
    }

    public static void Activate(Grid grid)
    {
        MapController mapController = grid.mapController;
        if (mapController != null)
        {
            CommonEffects.ActiveLightningEffect(mapController, grid, Grid.Direction.TOP, null);
            CommonEffects.ActiveLightningEffect(mapController, grid, Grid.Direction.BOTTOM, null);
        }
        // The sound plays even when the grid has no map controller and no lightning fires.
        AudioController.PlaySFX("sfx_elec");
    }
}
