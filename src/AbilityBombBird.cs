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
		Tile tg = root.GetTile();
		if (tg != null)
        {
			float time2 = 0f;

            // lay 1 effect tu object bundle ra
            GameObject eff = ObjectManager.Instance.GetBundleEffect("light_strike");
            eff.transform.position = tg.transform.position + new Vector3(0f, 0f, 0.1f);
            eff.SetActive(true);
            time2 += 0.4f;

            // den time change sprite thi ch oi het cac effects
            LeanTween.delayedCall(time2, () =>
            {
                // tra ve object bundle khi dung xong
                ObjectManager.Instance.ReturnBundleEffect(eff);
			// thay tile
			tg.SetValue(5);
			root.mapController.ExecuteTile(tg, root, false, true);

			// no nhu gem
			BombGem.Activate(root, 1);
			});
			GameplayController.instance.gameInterceptorCount++;
			// Holds the interceptor until 0.3 seconds after the delayed explosion fires, so input
			// stays blocked through it.
			LeanTween.delayedCall(time2+0.3f, ()=>{GameplayController.instance.gameInterceptorCount--;});
		}
		else
		{
			return false;
		}
		return true;
	}
}
