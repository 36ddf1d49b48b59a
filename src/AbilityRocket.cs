/*
 * On a gem-container grid with a tile, a zero-delay tween sets the tile to value 5, executes it
 * and fires LightningGem in adjacent directions; gameInterceptorCount stays raised for 0.3 s.
 */
using UnityEngine;

public class AbilityRocket {
	public static bool Activate(Grid root, GameObject sprite, ref float time)
	{
		if (root == null)
		{
			return false;
		}
		if (!root.isGemContainer)
		{
			return false;
		}
		Tile tile = root.GetTile();
		// Returns false before raising the interceptor count.
		if (tile == null)
		{
			return false;
		}
        float delay = 0f;

        // thay tile voi lua
        LeanTween.delayedCall(delay, delegate ()
        {
            tile.SetValue(5);
            root.mapController.ExecuteTile(tile, root, false, true);
            LightningGem.Activate(root, GameConsts.DIRECTIONS_ADJACENT);
        });
        delay += 0.3f;

        GameplayController.instance.gameInterceptorCount++;
		LeanTween.delayedCall(delay, ()=>{GameplayController.instance.gameInterceptorCount--;});
		return true;
	}
}
