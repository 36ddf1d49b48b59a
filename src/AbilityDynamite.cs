/*
 * Clears a gem-container grid's tile by setting value 5 and executing it, then fires BombGem at
 * the grid, keeping gameInterceptorCount raised for one second.
 */
using UnityEngine;

public class AbilityDynamite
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
		GameplayController.instance.gameInterceptorCount++;
		float time = 1f;

            // With no tile, the bomb still fires.
            if (root.GetTile() != null)
            {
                root.GetTile().SetValue(5);
                root.mapController.ExecuteTile(root.GetTile(), root, false, true);
            }
            BombGem.Activate(root, 1, true);
        
        
        LeanTween.delayedCall(time, ()=> {GameplayController.instance.gameInterceptorCount--;});

		return true;
	}
}
