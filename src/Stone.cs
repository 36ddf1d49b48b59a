/*
 * Behaviour hooks for stone, which starts with value 5 and picks its sprite by health, so health 2
 * gives Stone2.
 */
using UnityEngine;

public class Stone
{
    public Stone()
    {
    }

    public static void OnCreated(Tile tile)
    {
        tile.SetValue(5);
    }

    public static float TransformProcess(Tile tile)
    {
        return 0;
    }

    public static void OnUpgrade(Tile tile){}

    public static void OnTurnEnded(Tile tile){}

    /// <summary>
    /// Clearing only plays the stone sound and reports 0.3 s; no tween is started here.
    /// </summary>
    public static float OnClear(Tile tile)
    {
        float duration = 0.3f;
        AudioController.PlaySFX("sfx_stone");
        return duration;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        tile.SetTileSprite("Stone" + tile.tileData.tileHealth);
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect(string.Empty);
    }

    public static void Activate(Grid grid, Tile tile)
    {
    }
}
