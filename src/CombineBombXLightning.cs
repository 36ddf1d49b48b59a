/*
 * Resolves a bomb-plus-lightning combo by widening the lightning into three parallel beams around
 * LaterTile's grid. For each strike direction of the lightning tile, the two grids that flank
 * LaterGrid across the strike line each fire a beam in that same direction. The tiles sitting on
 * those flank grids are gathered once each, leaving out the two combo tiles, and are executed
 * first. Then the centre beam fires from LaterGrid in every strike direction, and both combo tiles
 * are executed there.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombineBombXLightning {

    public CombineBombXLightning() {}

    public static void Active(MapController mapController, Tile BombTile, Tile LightningTile, Tile LaterTile) {
        Grid LaterGrid = LaterTile.grid;
        List<Tile> tilesExcludeBeams = new List<Tile>();
        List<Grid.Direction> lightningDir = LightningGem.GetStrikeDirection(LightningTile);
        foreach (Grid.Direction dir in lightningDir)
        {
            Grid junctionGridL = null;
            Grid junctionGridR = null;
            // Example: a TOP or BOTTOM strike takes the LEFT and RIGHT neighbours, so the side
            // beams run in the columns beside the centre; a LEFT or RIGHT strike takes the
            // neighbours above and below.
            switch (dir)
            {
                case Grid.Direction.BOTTOM:
                case Grid.Direction.TOP:
                    junctionGridL = LaterGrid.GetGridInDir(Grid.Direction.LEFT);
                    junctionGridR = LaterGrid.GetGridInDir(Grid.Direction.RIGHT);
                    break;
                case Grid.Direction.LEFT:
                case Grid.Direction.RIGHT:
                    junctionGridL = LaterGrid.GetGridInDir(Grid.Direction.TOP);
                    junctionGridR = LaterGrid.GetGridInDir(Grid.Direction.BOTTOM);
                    break;
                // Diagonal strikes prefer the side neighbour and fall back to the other axis when
                // it is missing; for TOP_LEFT with no left neighbour, the bottom one is used. At a
                // corner either grid can still be null.
                case Grid.Direction.BOTTOM_RIGHT:
                case Grid.Direction.TOP_LEFT:
                    junctionGridL = LaterGrid.GetGridInDir(Grid.Direction.LEFT) != null ? LaterGrid.GetGridInDir(Grid.Direction.LEFT) : LaterGrid.GetGridInDir(Grid.Direction.BOTTOM);
                    junctionGridR = LaterGrid.GetGridInDir(Grid.Direction.TOP) != null ? LaterGrid.GetGridInDir(Grid.Direction.TOP) : LaterGrid.GetGridInDir(Grid.Direction.RIGHT);
                    break;
                case Grid.Direction.BOTTOM_LEFT:
                case Grid.Direction.TOP_RIGHT:
                    junctionGridL = LaterGrid.GetGridInDir(Grid.Direction.LEFT) != null ? LaterGrid.GetGridInDir(Grid.Direction.LEFT) : LaterGrid.GetGridInDir(Grid.Direction.TOP);
                    junctionGridR = LaterGrid.GetGridInDir(Grid.Direction.BOTTOM) != null ? LaterGrid.GetGridInDir(Grid.Direction.BOTTOM) : LaterGrid.GetGridInDir(Grid.Direction.RIGHT);
                    break;
            }
            if (junctionGridL != null)
            {
                LightningGem.Activate(junctionGridL, dir);
                Tile tileActivated = junctionGridL.GetTile();
                // Each flank tile is kept once even when several directions reach the same grid,
                // and the combo tiles are left out because they are executed separately at the
                // end.
                if (tileActivated != null && !tilesExcludeBeams.Contains(tileActivated) && tileActivated != BombTile && tileActivated != LightningTile)
                {
                    tilesExcludeBeams.Add(tileActivated);
                }
            }
            if (junctionGridR != null)
            {
                LightningGem.Activate(junctionGridR, dir);
                Tile tileActivated = junctionGridR.GetTile();
                if (tileActivated != null && !tilesExcludeBeams.Contains(tileActivated) && tileActivated != BombTile && tileActivated != LightningTile)
                {
                    tilesExcludeBeams.Add(tileActivated);
                }
            }
        }
        foreach (Tile tile in tilesExcludeBeams)
        {
            tile.SetValue(5);
            mapController.ExecuteTile(tile, tile.grid, false, true);
        }
        LightningGem.Activate(LaterGrid, lightningDir);
        BombTile.SetValue(5);
        LightningTile.SetValue(5);
        // Both combo tiles are executed on LaterGrid, not on their own grids.
        mapController.ExecuteTile(BombTile, LaterGrid, true, true);
        mapController.ExecuteTile(LightningTile, LaterGrid, true, true);
    }
}
