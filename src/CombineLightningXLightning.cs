/*
 * Resolves a two-lightning combo. Both tiles get value 5 and are executed in place, and 0.2 s
 * later lightning fires from the second tile's starting grid in every direction of
 * GameConsts.DIRECTIONS_SWAPPABLE.
 */
using UnityEngine;

public class CombineLightningXLightning {

    public CombineLightningXLightning() {}

    public static void Active(MapController mapController, Tile LightningTile1, Tile LightningTile2) {
        Grid targetGrid = LightningTile2.grid;
        LeanTween.delayedCall(0.2f, delegate() {
            LightningGem.Activate(targetGrid, GameConsts.DIRECTIONS_SWAPPABLE);
        });
        LightningTile1.SetValue(5);
        LightningTile2.SetValue(5);
        mapController.ExecuteTile(LightningTile1, LightningTile1.grid, true, true);
        mapController.ExecuteTile(LightningTile2, LightningTile2.grid, true, true);
    }
}
