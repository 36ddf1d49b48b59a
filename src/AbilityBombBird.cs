using UnityEngine;

public class AbilityBombBird
{
    /// <summary>
    /// Strikes a gem grid with lightning, then clears its tile and detonates a bomb there after 0.4
    /// seconds; false if there is no gem grid or tile.
    /// </summary>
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
		Tile tile = root.GetTile();
		if (tile != null)
        {
			float delay = 0f;

            // lay 1 effect tu object bundle ra
            GameObject eff = ObjectManager.Instance.GetBundleEffect("light_strike");
            eff.transform.position = tile.transform.position + new Vector3(0f, 0f, 0.1f);
            eff.SetActive(true);
            delay += 0.4f;

            // den time change sprite thi ch oi het cac effects
            LeanTween.delayedCall(delay, () =>
            {
                // tra ve object bundle khi dung xong
                ObjectManager.Instance.ReturnBundleEffect(eff);
			// thay tile
			tile.SetValue(5);
			root.mapController.ExecuteTile(tile, root, false, true);

			// no nhu gem
			BombGem.Activate(root, 1);
			});
			GameplayController.instance.gameInterceptorCount++;
			// Holds the interceptor until 0.3 seconds after the delayed explosion fires, so input
			// stays blocked through it.
			LeanTween.delayedCall(delay+0.3f, ()=>{GameplayController.instance.gameInterceptorCount--;});
		}
		else
		{
			return false;
		}
		return true;
	}
}
