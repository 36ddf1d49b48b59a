/*
 * Resolves a magic-plus-bomb combo by turning every normal gem of the bomb's colour into a bomb.
 * The magic tile is executed at once, and the bomb and its targets are highlighted over a black
 * screen. After 0.15 s a bullet flies from the magic tile's position to each target, which shows a
 * vanish effect and then becomes a BOMB_GEM. At 2 s the screen fades back, the interceptor count
 * raised at the start is lowered, and the bomb plus the converted tiles are queued in
 * tileManager.cascadingTiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombineMagicXBomb {

    public CombineMagicXBomb() {}

    public static void Active(MapController mapController, Tile MagicTile, Tile BombTile) 
    {
        List<Tile> coloredTiles = GetElegibleTileList(mapController, BombTile.tileData.tileColor);
        // The position is stored now so the delayed bullets start from where the magic tile stood
        // when the combo began.
        Vector3 rootPosition = MagicTile.transform.position;
        Grid originGrid = BombTile.grid;
        MagicTile.SetValue(5);
        mapController.ExecuteTile(MagicTile, MagicTile.grid, MagicTile.tileData.tileType == TileData.TileType.MAGIC_GEM, true);
       
        GameplayController.instance.gameScreenController.HighlightObject(BombTile.gameObject);
        for (int i = 0; i < coloredTiles.Count; i++)
        {
            Tile t = coloredTiles[i];
            GameplayController.instance.gameScreenController.HighlightObject(t.gameObject);
        }
        GameplayController.instance.gameScreenController.SetBlackScreenVisible(true, true);
        LeanTween.delayedCall(0.15f, delegate() {
            for (int i = 0; i < coloredTiles.Count; i++)
            {
                // targetTile and miniMagic are declared inside the loop, so each nested delegate
                // acts on its own target and bullet rather than on the last ones.
                Tile targetTile = coloredTiles[i];
                GameObject miniMagic = ObjectManager.Instance.GetBundleEffect("magicBulletMini", false);
                miniMagic.transform.position = rootPosition;
                miniMagic.SetActive(true);
                // Per target, counted from the combo start: the bullet lands at 0.45 s and is
                // pooled at 0.75 s, the vanish effect appears at 0.55 s and is pooled at 5.55 s,
                // and the tile becomes a bomb at 0.65 s.
                LeanTween.move(miniMagic, targetTile.transform.position, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate() {
                    LeanTween.delayedCall(0.3f, delegate() {
                        ObjectManager.Instance.ReturnBundleEffect(miniMagic);
                    });
                });
                LeanTween.delayedCall(0.4f, delegate() {
                    GameObject disappear = ObjectManager.Instance.GetBundleEffect("magic_disappear", true);
                    disappear.transform.position = targetTile.transform.position;
                    LeanTween.delayedCall(5f, delegate() {
                        ObjectManager.Instance.ReturnBundleEffect(disappear);
                    });
                    LeanTween.delayedCall(0.1f, delegate() {
                        // Only the type changes; the tile keeps its colour and health.
                        targetTile.SetTileProperties(TileData.TileType.BOMB_GEM, targetTile.tileData.tileColor, targetTile.tileData.tileHealth);
                    });
                });
            }            
        });
        LeanTween.delayedCall(2f, delegate() {
            // Dehighlighting runs in the fade-out callback, so the tiles stay lit until the black
            // screen has gone.
            GameplayController.instance.gameScreenController.SetBlackScreenVisible(false, true, delegate() {
                GameplayController.instance.gameScreenController.DeHighlightObject(BombTile.gameObject);
                for (int i = 0; i < coloredTiles.Count; i++)
                {
                    GameplayController.instance.gameScreenController.DeHighlightObject(coloredTiles[i].gameObject);
                }
            });
        });
        // Raised here and lowered in the 2 s callback below, so this increment has exactly one
        // matching decrement.
        GameplayController.instance.gameInterceptorCount++;
        LeanTween.delayedCall(2f, delegate() {
            GameplayController.instance.SetExecutionDelay(0.03f);
            GameplayController.instance.gameInterceptorCount--;
            mapController.tileManager.cascadingTiles.Add(BombTile);
            mapController.tileManager.cascadingTiles.AddRange(coloredTiles);
        });

    }

    /// <summary>
    /// Walks GridList in order and skips gem-protected grids, keeping only coloured NORMAL_GEM
    /// tiles of the given colour. If none match, it returns an empty list.
    /// </summary>
    public static List<Tile> GetElegibleTileList(MapController mapController, TileData.TileColor gemColor)
    {
        List<Tile> elegibleTileList = new List<Tile>();
        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            Grid grid = mapController.GridList[i];
            if (grid.isGemProtect)
            {
                continue;
            }
            Tile tile = grid.GetTile();
            if (tile != null && tile.isColored && tile.tileData.tileColor == gemColor && tile.tileData.tileType == TileData.TileType.NORMAL_GEM)
            {
                elegibleTileList.Add(tile);
            }
        }
        return elegibleTileList;
    }
}
