using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonEffects
{
	/// <summary>
	/// Clears every tile from the grid after root to the map edge in one direction. Tile clears are
	/// staggered by distance, and a lightning sprite travels along the same line.
	/// </summary>
	public static void ActiveLightningEffect(MapController mapController, Grid root, Grid.Direction direction, GameObject effectBearer = null)
	{
		if (!(root != null))
		{
			return;
		}
		List<Grid> list = new List<Grid>();
		for (Grid gridInDir = root.GetGridInDir(direction); gridInDir != null; gridInDir = gridInDir.GetGridInDir(direction))
		{
			list.Add(gridInDir);
		}
		float num = 0f;
		// Each grid adds one 0.04s step, scaled by the direction modifier. The start is half a
		// step, so tile i fires at (i+1.5) steps. At modifier 1 that gives 0.06s, 0.10s, 0.14s.
		float num2 = 0.040000003f;
		float num3 = num2 / 2f * Grid.GetDropTimeModifierWithDirection(direction);
		for (int i = 0; i < list.Count; i++)
		{
			Grid targetGrid = list[i];
			Tile targetTile = targetGrid.GetTile();
			num3 += num2 * Grid.GetDropTimeModifierWithDirection(direction);
			// The delay grows before this check, so skipped grids still push later tiles further
			// out.
			if (!(targetTile != null) || targetTile.isMoving || targetTile.isOnClearingProcess)
			{
				continue;
			}
			// The tween is tied to the tile's object. The flags are checked again at fire time
			// because another effect may have started moving or clearing the tile by then.
			LeanTween.delayedCall(targetTile.gameObject, num3, delegate
			{
				if (!targetTile.isOnClearingProcess && !targetTile.isMoving)
				{
					targetTile.SetValue(5);
					mapController.ExecuteTile(targetTile, targetGrid);
				}
			});
			if (num3 > num)
			{
				num = num3;
			}
		}
		// Holds the game until 0.3s after the latest scheduled clear. If no tile was scheduled, it
		// is held for 0.3s only.
		GameplayController.instance.gameInterceptorCount++;
		LeanTween.delayedCall(num + 0.3f, delegate
		{
			GameplayController.instance.SetExecutionDelay(0.03f);
			GameplayController.instance.gameInterceptorCount--;
		});
		if (effectBearer == null)
		{
			SpriteEffectController spriteEffect = ObjectManager.Instance.GetSpriteEffect();
			spriteEffect.ActiveEffect("lightning_shoot");
			effectBearer = spriteEffect.gameObject;
		}
		// The sprite always travels 15.5 map steps, whatever the line length, at the same per-step
		// rate as the clears. At modifier 1 that takes 15.5*0.04 = 0.62s.
		float num4 = 15.5f;
		Vector2 mapStepWithDirection = Grid.GetMapStepWithDirection(direction);
		Vector3 vector = root.transform.position + new Vector3(0f, 0f, -1f);
		Vector3 vector2 = new Vector3(root.transform.position.x + mapStepWithDirection.x * num4, root.transform.position.y + mapStepWithDirection.y * num4, -10f);
		float num5 = num4 * num2 * Grid.GetDropTimeModifierWithDirection(direction);
		effectBearer.transform.position = vector;
		effectBearer.SetActive(true);
		Vector3 vector3 = vector - vector2;
		// Converts radians to degrees. The angle is that of start minus end, so the sprite's x
		// axis points back toward root.
		float num6 = Mathf.Atan2(vector3.y, vector3.x) * 57.29578f;
		effectBearer.transform.rotation = Quaternion.AngleAxis(num6, Vector3.forward);
		LeanTween.move(effectBearer.gameObject, vector2, num5).setOnComplete((Action)delegate
		{
			LeanTween.delayedCall(2f, delegate
			{
				ObjectManager.Instance.ReturnUnknownThings(effectBearer);
			});
		});
	}

	/// <summary>
	/// Beam variant. It stops at the first shielded tile, which is included, then trims trailing
	/// NULL_GRID entries so the beam ends on the last real grid.
	/// </summary>
	public static void ActiveLightningEffectSmooth(MapController mapController, Grid root, Grid.Direction direction, GameObject effectBearer = null)
	{
		if (!(root != null))
		{
			return;
		}
		List<Grid> selectedGrids = new List<Grid>();
		Grid grid = root.GetGridInDir(direction);
		Grid grid2 = root;
		for (; grid != null; grid = grid.GetGridInDir(direction))
		{
			selectedGrids.Add(grid);
			Tile tile = grid.GetTile();
			if (tile != null && tile.isShielded)
			{
				grid2 = grid;
				break;
			}
			if (grid.gridData.gridType != GridData.GridType.NULL_GRID)
			{
				grid2 = grid;
			}
		}
		if (grid2 == null)
		{
			grid2 = root;
		}
		// Removes entries from the end until grid2 is reached. Index 0 is never removed.
		for (int num = selectedGrids.Count - 1; num > 0; num--)
		{
			if (selectedGrids[num] != grid2)
			{
				selectedGrids.Remove(selectedGrids[num]);
				continue;
			}
			break;
		}
		Vector3 position = root.transform.position;
		Vector3 position2 = root.transform.position;
		Vector3 position3 = grid2.transform.position;
		Vector3 position4 = grid2.transform.position;
		float dropTimeModifierWithDirection = Grid.GetDropTimeModifierWithDirection(direction);
		Vector3 position5 = new Vector3(position.x, position2.y, -10f);
		Vector3 vector = new Vector3(position3.x, position4.y, -10f);
		// Pushes the end point past grid2 by 1.28/2*0.8 = 0.512 of the direction step.
		vector += (Vector3)(Grid.GetMapStepWithDirection(direction) * 1.28f / 2f * 0.8f);
		GameObject bundleEffect = ObjectManager.Instance.GetBundleEffect("enchanted-Bullet", false);
		float num2 = 0.07f * dropTimeModifierWithDirection;
		float num3 = Vector3.Distance(position5, vector) * num2;
		bundleEffect.transform.position = position5;
		Vector3 vector2 = position5 - vector;
		float num4 = Mathf.Atan2(vector2.y, vector2.x) * 57.29578f;
		bundleEffect.transform.rotation = Quaternion.AngleAxis(num4, Vector3.forward);
		// The beam starts with zero width, stretches to 0.8 per selected grid over 85% of its
		// travel time, then shrinks back before it is returned.
		bundleEffect.transform.localScale = new Vector3(0f, 1f, 1f);
		bundleEffect.SetActive(true);
		LeanTween.move(bundleEffect, vector, num3);
		LeanTween.scaleX(bundleEffect, (float)selectedGrids.Count * 0.8f, num3 * 0.85f).setOnComplete((Action)delegate
		{
			LeanTween.scaleX(bundleEffect, 0f, (float)selectedGrids.Count * 0.05f + 0.1f).setOnComplete((Action)delegate
			{
				LeanTween.delayedCall(2f, delegate
				{
					ObjectManager.Instance.ReturnUnknownThings(bundleEffect);
				});
			});
		});
		for (int i = 0; i < selectedGrids.Count; i++)
		{
			Grid targetGrid = selectedGrids[i];
			Tile targetTile = targetGrid.GetTile();
			if (!(targetTile != null) || targetTile.isMoving || targetTile.isOnClearingProcess)
			{
				continue;
			}
			// Tile i clears at i*0.07*modifier, so the first tile clears at once.
			LeanTween.delayedCall(targetTile.gameObject, (float)i * num2, delegate
			{
				if (!targetTile.isOnClearingProcess && !targetTile.isMoving)
				{
					targetTile.SetValue(5);
					mapController.ExecuteTile(targetTile, targetGrid);
				}
			});
		}
		float delayTime = (float)selectedGrids.Count * num2;
		GameplayController.instance.gameInterceptorCount++;
		LeanTween.delayedCall(delayTime + 0.3f, delegate
		{
			GameplayController.instance.SetExecutionDelay(0.03f);
			GameplayController.instance.gameInterceptorCount--;
		});
	}

	/// <summary>
	/// Returns a delay of 0.2s per 1.28 units of distance after applying the map's x scale. For
	/// example, 2.56 units at scale 1 gives 0.4s.
	/// </summary>
	public static float PreConvertingEffect(MapController mapController, Transform rootTile, Transform targetTile)
	{
		float num = Vector2.Distance(new Vector2(rootTile.position.x, rootTile.position.y), new Vector2(targetTile.position.x, targetTile.position.y));
		num *= mapController.transform.localScale.x;
		return num / 1.28f * 0.2f;
	}

	/// <summary>
	/// Spawns a copy that flies away along dir on a spline, with a random sideways offset of
	/// ±(minRange..minRange+delta). It spins once and destroys itself after 1s.
	/// </summary>
	public static GameObject DropClone(GameObject obj, Grid.Direction dir, float minRange, float delta, float back = 1f)
	{
		GameObject clone = UnityEngine.Object.Instantiate(obj);
		clone.transform.position = obj.transform.position;
		Vector2 mapStepWithDirection = Grid.GetMapStepWithDirection(dir);
		bool flag = UnityEngine.Random.Range(0, 2) == 0;
		float num = ((!flag) ? (minRange + UnityEngine.Random.Range(0f, delta)) : (0f - minRange - UnityEngine.Random.Range(0f, delta)));
		// End point: along dir's axis it moves 10 units times the step; across it, it keeps the
		// position and adds the random offset.
		Vector3 secondPoints = new Vector3(Mathf.Abs(mapStepWithDirection.y) * clone.transform.position.x + mapStepWithDirection.x * 10f + Mathf.Abs(mapStepWithDirection.y) * num, Mathf.Abs(mapStepWithDirection.x) * clone.transform.position.y + mapStepWithDirection.y * 10f + Mathf.Abs(mapStepWithDirection.x) * num, clone.transform.position.z);
		// Middle point: halfway on the cross axis, and back units opposite to dir on the main
		// axis, which gives a short backswing.
		Vector3 thirdPoints = new Vector3((clone.transform.position.x + secondPoints.x) / 2f * Mathf.Abs(mapStepWithDirection.y) + (clone.transform.position.x - back * mapStepWithDirection.x) * Mathf.Abs(mapStepWithDirection.x), (clone.transform.position.y + secondPoints.y) / 2f * Mathf.Abs(mapStepWithDirection.x) + (clone.transform.position.y - back * mapStepWithDirection.y) * Mathf.Abs(mapStepWithDirection.y), clone.transform.position.z);
		// The first and last points are repeated because LeanTween splines use the outer points
		// only as control points.
		Vector3[] path = new Vector3[5]
		{
			clone.transform.position,
			clone.transform.position,
			thirdPoints,
			secondPoints,
			secondPoints
		};
		LeanTween.moveSpline(clone, path, 1f).setOnComplete((Action)delegate
		{
			UnityEngine.Object.Destroy(clone);
		});
		LeanTween.rotateAround(clone, Vector3.back, 360f, 1f);
		return clone;
	}
}
