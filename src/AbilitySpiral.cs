/*
 * Runs CombineMagicXNormal from a gem-container grid holding a colored tile, passing that tile's
 * color; otherwise it returns false with no effect.
 */
using UnityEngine;

public class AbilitySpiral
{
	public static bool Activate(Grid root)
	{
		if (root == null)
		{
			return false;
		}
		if (!root.isGemContainer)
		{
			return false;
		}
		if (root.GetTile() == null)
		{
			return false;
		}
		if (!root.GetTile().isColored)
		{
			return false;
		}
		
		CombineMagicXNormal.Active(root.mapController, 
		                           root, 
		                           root.GetTile().tileData.tileColor);
		return true;
	}
}
