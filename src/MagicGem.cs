/*
 * Behaviour hooks for the magic gem tile. It draws the MagicGem sprite with the magicShine bundle
 * effect, plays a transform effect and reports 0.1 s for it, and on clear shrinks to zero scale,
 * returning the 0.3 s it takes. Upgrading calls Activate with a null tile.
 */
using UnityEngine;

public class MagicGem
{
    private const string MAGIC_EFFECT_NAME = "magicShine";

    public MagicGem()
    {
    }

    public static void OnCreated(Tile tile){}

    public static float TransformProcess(Tile tile)
    {
        EffectManager.Instance.PlayOneShotEffect("monster_transform", tile.transform.position, 1);
        return 0.1f;
    }

    public static void OnUpgrade(Tile tile)
    {
        Activate(tile.grid, null);
    }

    public static void OnTurnEnded(Tile tile){}

    public static float OnClear(Tile tile)
    {
        float duration = 0.3f;
        LeanTween.scale(tile.gameObject, new Vector3(0, 0, 1), duration);
        return duration;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        tile.SetTileSprite("MagicGem");
        tile.SetTileActive(false);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect(MAGIC_EFFECT_NAME);
    }

    public static void Activate(Grid grid, Tile tile){}
}
