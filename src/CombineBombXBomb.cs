/*
 * Resolves a two-bomb combo. Both bombs get value 5 and are executed on their own grids, and 0.2 s
 * later BombGem.Activate runs on the grid the second bomb held when the combo began.
 */
using UnityEngine;

public class CombineBombXBomb {

    public CombineBombXBomb() {}

    public static void Active(MapController mapController, Tile BombTile1, Tile BombTile2) {
        Grid targetGrid = BombTile2.grid;
        LeanTween.delayedCall(0.2f, delegate() {
            BombGem.Activate(targetGrid, 2, true);
        });
        BombTile1.SetValue(5);
        BombTile2.SetValue(5);
        mapController.ExecuteTile(BombTile1, BombTile1.grid, true, true);
        mapController.ExecuteTile(BombTile2, BombTile2.grid, true, true);
    }
}
