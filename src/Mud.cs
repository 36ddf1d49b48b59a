/*
 * Behaviour hooks for mud, an overlay tile with value 10 that spreads. At turn end each mud tile
 * tries to turn one coloured neighbour on an unmodified normal grid into mud. The shared static
 * ConvertedThisTurn flag stops further spreading once any mud has converted a tile or been
 * cleared. The transform and clear animations grow or shrink a pooled clipped copy of the mud
 * sprite about its centre.
 */
using UnityEngine;

public class Mud
{
    /// <summary>
    /// Shared by every mud tile; while it is true, Activate returns without doing anything.
    /// </summary>
    public static bool ConvertedThisTurn = false;

    public Mud()
    {
    }

    public static void OnCreated(Tile tile)
    {
        tile.SetValue(10);
    }

    public static float TransformProcess(Tile tile)
    {
        float duration = 0.2f;
        if (tile.tileEffect != null)
        {
            ObjectManager.Instance.ReturnUnknownThings(tile.tileEffect.gameObject);
        }   
        tk2dClippedSprite sprite = ObjectManager.Instance.GetSpriteDummy().GetComponent<tk2dClippedSprite>();
        tile.enhancementRender.CopySprite(sprite);
        sprite.SetSprite("Mud");
        // Starts as an empty rect at the centre. At f = 0.5 the rect is (0.25, 0.25, 0.5, 0.5),
        // and at f = 1 it covers the whole sprite.
        sprite.ClipRect = new Rect(0.5f, 0.5f, 0, 0);
        LeanTween.value(tile.gameObject, 0, 1, duration).setOnUpdate(
            delegate(float f) {
                sprite.ClipRect = new Rect((1-f)/2f, (1-f)/2, f, f);
            }).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate(){
                ObjectManager.Instance.ReturnSpriteDummyToPool(sprite);
            });
        return duration;
    }

    public static void OnUpgrade(Tile tile)
    {
    }

    public static float OnTurnEnded(Tile tile)
    {
        if(tile.grid != null)
        {
            Activate(tile.grid);
            // Reports 0.3 s whether or not a neighbour was converted.
            return 0.3f;
        }
        else
        {
            return 0;
        }
    }

    public static float OnClear(Tile tile)
    {
        // Clearing a mud also sets the flag, so no mud spreads while it stays set.
        ConvertedThisTurn = true;
        float duration = 0.3f;
        tk2dClippedSprite sprite = ObjectManager.Instance.GetSpriteDummy().GetComponent<tk2dClippedSprite>();
        tile.enhancementRender.CopySprite(sprite);
        sprite.SetSprite("Mud");
        sprite.ClipRect = new Rect(0, 0, 1, 1);
        // Runs the same centred clip in reverse, from full size down to an empty point; the dummy
        // returns to the pool when it ends.
        LeanTween.value(tile.gameObject, 1, 0, duration).setOnUpdate(
            delegate(float f) {
                sprite.ClipRect = new Rect((1-f)/2f, (1-f)/2, f, f);
            }).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate(){
                ObjectManager.Instance.ReturnSpriteDummyToPool(sprite);
            });
        tile.SetTileEnhanceActive(false);
        return duration;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        tile.SetTileActive(false);
        tile.SetTileEnhancerSprite("Mud");
        tile.SetTileEnhanceActive(true);
        tile.SetTileBundleEffect(string.Empty);
    }

    public static void Activate(Grid grid)
    {
        if (ConvertedThisTurn)
        {
            return;
        }
        for (int i = 0; i < GameConsts.DIRECTIONS_TILE_CLEAR_AFFECTING.Count; i++)
        {
            Grid neighbourGrid = grid.GetGridInDir(GameConsts.DIRECTIONS_TILE_CLEAR_AFFECTING[i]);
            if (neighbourGrid != null)
            {
                if (neighbourGrid.gridData.gridType == GridData.GridType.NORMAL_GRID && neighbourGrid.gridData.gridModType == GridData.GridModType.NO_GRIDMOD)
                {
                    Tile neighbourTile = neighbourGrid.GetTile();
                    if (neighbourTile != null)
                    {
                        if (neighbourTile.isColored)
                        {               
                            neighbourTile.TransformInto(new TileData(TileData.TileType.MUD, TileData.TileColor.NONE, 1, 0f));
                            ConvertedThisTurn = true;
                            AudioController.PlaySFX("sfx_mud");
                            // Stops at the first conversion, so a mud converts at most one
                            // neighbour. It takes the first qualifying direction in
                            // DIRECTIONS_TILE_CLEAR_AFFECTING order.
                            break;
                        }
                    }
                }
            }
        }
    }
}
