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
		float time2 = 0f;
		LeanTween.delayedCall(time2, () =>
		{
			tile.SetValue(5);
			root.mapController.ExecuteTile(tile, root, false, true);
		});
		time2 += 0.2f;

		GameplayController.instance.gameInterceptorCount++;
		// Releases the interceptor 0.2 seconds after the clear is scheduled.
		LeanTween.delayedCall(time2, ()=>{GameplayController.instance.gameInterceptorCount--;});
		return true;
	}
}
