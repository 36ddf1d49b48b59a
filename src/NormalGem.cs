/*
 * Behaviour hooks for a plain coloured gem. Its sprite name is Orb followed by the colour's
 * integer value, so colour 3 gives Orb3, and clearing fades it to white while it shrinks away.
 */
using UnityEngine;

public class NormalGem
{
    public NormalGem()
    {
    }

    public static void OnCreated(Tile tile){}

    public static float TransformProcess(Tile tile)
    {
        return 0;
    }

    public static void OnUpgrade(Tile tile){}

    public static void OnTurnEnded(Tile tile){}

    public static float OnClear(Tile tile)
    {
        // 0.3 s covers the longer of the two tweens: the 0.2 s colour fade and the 0.3 s
        // easeInBack shrink.
        const float duration = 0.3f;
        LeanTween.value(tile.gameObject, tile.mainRender.color, Color.white, 0.2f).setOnUpdateColor(delegate(Color c) {
            tile.mainRender.color = c;
        });
        LeanTween.scale(tile.gameObject, new Vector3(0, 0, 1), 0.3f).setEase(LeanTweenType.easeInBack);
       
        AudioController.PlaySFX("sfx_clr");
       
        return duration;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        tile.SetTileSprite("Orb" + (int)tile.tileData.tileColor);
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect(string.Empty);
    }

    public static void Activate(Grid grid, Tile tile)
    {
    }
}
