/*
 * Static hooks for one tile kind: most do nothing, clearing shrinks the tile away and reports how
 * long that takes, and redrawing shows a fixed sprite.
 */
using UnityEngine;
using MiniJSON;

public class ArcadeStar {
    
    public static void OnCreated(Tile tile)
    {
    }

    public static float TransformProcess(Tile tile)
    {
        return 0.1f;
    }

    public static void OnUpgrade(Tile tile)
    {
    }
    
    public static void OnTurnEnded(Tile tile)
    {
    }

    public static float OnClear(Tile tile)
    {
        float dur = 0.3f;

        // Z stays 1 so only width and height collapse, and the returned 0.3 matches the tween
        // length.
        LeanTween.scale(tile.gameObject, new Vector3(0,0,1), dur);
        return dur;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        tile.SetTileSprite("Treasure 1");
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);

        // Any leftover effect object goes back to the pool and the reference is dropped.
        if(tile.tileEffect != null)
        {
            ObjectManager.Instance.ReturnUnknownThings(tile.tileEffect.gameObject);
            tile.tileEffect = null;
        }
    }

	public static void Activate(Grid grid, Tile tile)
	{

	}
}
