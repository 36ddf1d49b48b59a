/*
 * Static hooks for an ice bomb that counts down: each ended turn lowers its health, and when it
 * reaches zero the tile is damaged and its grid executes and frosts its neighbours. Redrawing
 * shows the remaining count in the effect's text.
 */
using UnityEngine;
using TMPro;

public class IceBombGem {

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
    
    public static float OnTurnEnded(Tile tile)
    {
        // Health never goes below zero here, e.g. a health of 1 becomes 0 and the bomb goes off on
        // that same turn.
        if (tile.tileData.tileHealth > 0)
        {
            tile.tileData.tileHealth--;
        }

        if (tile.tileData.tileHealth <= 0 && !tile.isOnClearingProcess)
        {
            	// The grid is read first and passed on, so Activate works on the cell the tile
            	// stood on.
            	Grid targetGrid = tile.grid;
				tile.Damage();
				IceBombGem.Activate(targetGrid);
        }

        IceBombGem.UpdateGraphic(tile);

		return 0.3f;
    }

    public static float OnClear(Tile tile)
    {
        float dur = 0.3f;
        dur = NormalGem.OnClear(tile);
        return dur;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        // A RANDOM colour uses a fixed sprite instead of one numbered by colour.
        if(tile.tileData.tileColor != TileData.TileColor.RANDOM)
			tile.SetTileSprite("IceBombGem" + (int)tile.tileData.tileColor);
		else
			tile.SetTileSprite("Orb8");

        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect("ice_bomb_text");

        if(tile.tileEffect != null)
        {
			TextMeshPro tmText = tile.tileEffect.GetComponentInChildren<TextMeshPro>();
			if(tmText != null)
				tmText.SetText("{0}", tile.tileData.tileHealth);
        }
    }

    public static void Activate(Grid grid)
    {
        
        if(grid == null)
            return;

        grid.mapController.ExecuteTile(grid.GetTile(), grid, false, true);
		// Directions 1 to 9 are cast from Grid.Direction. Each neighbour that exists, is not a
		// null grid and has no mod is frosted with value 1, unless it holds a stone tile.
		for(int i = 1; i < 10; i++)
        {
			Grid tGrid = grid.GetGridInDir((Grid.Direction) i);
			if(tGrid != null && tGrid.gridData.gridType != GridData.GridType.NULL_GRID && tGrid.gridData.gridModType == GridData.GridModType.NO_GRIDMOD)
			{
				if(tGrid.GetTile() != null && tGrid.GetTile().tileData.tileType == TileData.TileType.STONE)
					continue;

				tGrid.SetGridMod(GridData.GridModType.FROSTED_GRID, 1);
			}
        }

        AudioController.PlaySFX("sfx_icebomb");
    }
}
