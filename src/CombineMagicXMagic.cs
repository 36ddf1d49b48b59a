/*
 * Resolves a two-magic combo by executing every coloured tile on an unprotected grid. Both magic
 * tiles are executed immediately, the selector and help are hidden, the targets are highlighted
 * over a black screen, and the interceptor count is raised. After 0.3 s a full-screen effect
 * plays, and each target is executed after a delay that grows with its distance from the world
 * origin. At 1.9 s the count is lowered and the screen is restored.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombineMagicXMagic
{
    public CombineMagicXMagic()
    {
    }

    public static void Active(MapController mapController, Tile MagicTile1, Tile MagicTile2)
    {
        List<Tile> coloredTiles = GetElegibleTileList(mapController);
        mapController.ExecuteTile(MagicTile1, MagicTile1.grid, true, true);
        mapController.ExecuteTile(MagicTile2, MagicTile2.grid, true, true);
        GameplayController.instance.mapController.HideGridSelector();
        GameplayController.instance.mapController.HideHelp();
        for (int i = 0; i < coloredTiles.Count; i++)
        {
            Tile t = coloredTiles[i];
            GameplayController.instance.gameScreenController.HighlightObject(t.gameObject);
        }
        GameplayController.instance.gameScreenController.SetBlackScreenVisible(true, true);
        GameplayController.instance.gameInterceptorCount++;

        const float  delayBetween               = 0f;
        const float  delayBeforeStartBoom       = 0.3f;
        const float  delayAfterEffect           = 0.1f;
        LeanTween.delayedCall(delayBeforeStartBoom, delegate()
        {
            GameObject eff = ObjectManager.Instance.GetBundleEffect("explosion_screen_rainbow", true);
            eff.transform.position = new Vector3(0,0,-10);
            eff.SetActive(true);
            LeanTween.delayedCall(2f, delegate()
            {
                ObjectManager.Instance.ReturnBundleEffect(eff);
            });
            for (int i = 0; i < coloredTiles.Count; i++)
            {
                Tile t = coloredTiles[i];
                float distance = Vector2.Distance(new Vector2(t.transform.position.x, t.transform.position.y), Vector2.zero);
                // Example: a tile at (3, 4) is 5 units from the origin, so its delay is 0 + 0.1 +
                // 0.45 = 0.55 s after the effect, or 0.85 s after the combo. Because delayBetween
                // is 0, the list index adds nothing.
                float delay = i * delayBetween + delayAfterEffect + distance * 0.09f;
                LeanTween.delayedCall(delay, delegate()
                {
                    GameplayController.instance.mapController.ExecuteTile(t, t.grid, true, true);
                });
            }
        });
        // With delayBetween at 0, this fires at 0.3 + 1.5 + 0.1 = 1.9 s whatever the target count.
        // Only targets within about 16.7 units of the origin are executed before it.
        LeanTween.delayedCall(delayBeforeStartBoom + coloredTiles.Count * delayBetween + 1.5f + delayAfterEffect, delegate()
        {
            GameplayController.instance.SetExecutionDelay(0.03f);
            GameplayController.instance.gameInterceptorCount--;
            for (int i = 0; i < coloredTiles.Count; i++)
            {
                Tile t = coloredTiles[i];
                GameplayController.instance.gameScreenController.DeHighlightObject(t.gameObject);
            }
            GameplayController.instance.gameScreenController.SetBlackScreenVisible(false, true);
        });
    }

    /// <summary>
    /// Visits grids in the order MapUtilities.GetIDList gives for the current gravity and skips
    /// protected grids. It keeps every coloured tile, whatever its colour or type.
    /// </summary>
    public static List<Tile> GetElegibleTileList(MapController mapController)
    {
        List<Tile> elegibleTileList = new List<Tile>();
        List<int> IDList = MapUtilities.GetIDList(mapController.gravity);
        for (int i = 0; i < IDList.Count; i++)
        {
            Grid grid = mapController.GridList[IDList[i]];
            if (grid.isGemProtect)
            {
                continue;
            }
            Tile tile = grid.GetTile();
            if (tile != null && tile.isColored)
            {
                elegibleTileList.Add(tile);
            }
        }
        return elegibleTileList;
    }
}
