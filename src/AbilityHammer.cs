using UnityEngine;

public class AbilityHammer
{
	/// <summary>
	/// Clears the single tile on a gem grid; the sprite and time arguments are not used.
	/// </summary>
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
		if (tile == null)
		{
			return false;
		}
		float delay = 0f;
		LeanTween.delayedCall(delay, () =>
		{
			tile.SetValue(5);
			root.mapController.ExecuteTile(tile, root, false, true);
		});
		delay += 0.3f;

		GameplayController.instance.gameInterceptorCount++;
		// Releases the interceptor 0.3 seconds after the clear is scheduled, after the tile has left
		// its grid (0.2 s after the clear), so the board is still processing when it does.
		LeanTween.delayedCall(delay, ()=>{GameplayController.instance.gameInterceptorCount--;});
		return true;
	}
}
