/*
 * Board-clearing visuals shared by gems. Two lightning sweeps clear tiles along a direction from a
 * root grid while an effect object travels, a helper turns a distance into a delay, and DropClone
 * throws a temporary copy along a spline. Both sweeps schedule per-tile clears through LeanTween
 * and check isMoving and isOnClearingProcess again when each call fires, because the tile may have
 * changed in the meantime. Both raise GameplayController's interceptor count until 0.3 s after
 * their last clear. ActiveLightningEffect covers every grid to the board edge;
 * ActiveLightningEffectSmooth stops at a shielded tile and sizes its bullet to the cleared length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonEffects
{
	public static void ActiveLightningEffect(MapController mapController, Grid root, Grid.Direction direction, GameObject effectBearer = null)
	{
		if (root == null)
		{
			return;
		}
		List<Grid> gridsInLine = new List<Grid>();
		for (Grid gridInDir = root.GetGridInDir(direction); gridInDir != null; gridInDir = gridInDir.GetGridInDir(direction))
		{
			gridsInLine.Add(gridInDir);
		}
		float lastClearTime = 0f;
		// The first grid fires after 1.5 steps (a half-step start plus one step), and each later
		// grid one step after that. At modifier 1 this gives 0.06, 0.10, 0.14 s.
		float stepTime = 0.040000003f;
		float clearTime = stepTime / 2f * Grid.GetDropTimeModifierWithDirection(direction);
		for (int i = 0; i < gridsInLine.Count; i++)
		{
			Grid targetGrid = gridsInLine[i];
			Tile targetTile = targetGrid.GetTile();
			clearTime += stepTime * Grid.GetDropTimeModifierWithDirection(direction);
			// A skipped grid still advances clearTime, so each clear's timing stays tied to its
			// distance from the root.
			if (targetTile == null || targetTile.isMoving || targetTile.isOnClearingProcess)
			{
				continue;
			}
			LeanTween.delayedCall(targetTile.gameObject, clearTime, delegate
			{
				if (!targetTile.isOnClearingProcess && !targetTile.isMoving)
				{
					targetTile.SetValue(5);
					mapController.ExecuteTile(targetTile, targetGrid);
				}
			});
			// clearTime only grows, so this keeps the latest scheduled time. It stays 0 when no
			// tile is scheduled, which leaves just the 0.3 s hold.
			if (clearTime > lastClearTime)
			{
				lastClearTime = clearTime;
			}
		}
		GameplayController.instance.gameInterceptorCount++;
		LeanTween.delayedCall(lastClearTime + 0.3f, delegate
		{
			GameplayController.instance.SetExecutionDelay(0.03f);
			GameplayController.instance.gameInterceptorCount--;
		});
		// When the caller passes no bearer, a pooled sprite effect playing the lightning_shoot
		// animation is used.
		if (effectBearer == null)
		{
			SpriteEffectController spriteEffect = ObjectManager.Instance.GetSpriteEffect();
			spriteEffect.ActiveEffect("lightning_shoot");
			effectBearer = spriteEffect.gameObject;
		}
		// The bolt always travels 15.5 direction steps from the root, whatever the board size; at
		// modifier 1 this takes 15.5 * 0.04 = 0.62 s.
		float travelSteps = 15.5f;
		Vector2 mapStepWithDirection = Grid.GetMapStepWithDirection(direction);
		Vector3 startPos = root.transform.position + new Vector3(0f, 0f, -1f);
		Vector3 endPos = new Vector3(root.transform.position.x + mapStepWithDirection.x * travelSteps, root.transform.position.y + mapStepWithDirection.y * travelSteps, -10f);
		float travelTime = travelSteps * stepTime * Grid.GetDropTimeModifierWithDirection(direction);
		effectBearer.transform.position = startPos;
		effectBearer.SetActive(true);
		// Rotates the bearer so its local +x axis points back toward the start position.
		Vector3 backDirection = startPos - endPos;
		float angle = Mathf.Atan2(backDirection.y, backDirection.x) * Mathf.Rad2Deg;
		effectBearer.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		// The pooled object is returned 2 s after the move completes.
		LeanTween.move(effectBearer.gameObject, endPos, travelTime).setOnComplete((Action)delegate
		{
			LeanTween.delayedCall(2f, delegate
			{
				ObjectManager.Instance.ReturnUnknownThings(effectBearer);
			});
		});
	}

	public static void ActiveLightningEffectSmooth(MapController mapController, Grid root, Grid.Direction direction, GameObject effectBearer = null)
	{
		if (root == null)
		{
			return;
		}
		// Collects grids out to the first shielded tile (inclusive) or the board edge. endGrid
		// becomes the shielded grid or the last non-NULL_GRID seen, and the trim below drops
		// trailing grids past it. For example, normal, NULL, normal, NULL becomes the first three.
		List<Grid> selectedGrids = new List<Grid>();
		Grid endGrid = root;
		for (Grid grid = root.GetGridInDir(direction); grid != null; grid = grid.GetGridInDir(direction))
		{
			selectedGrids.Add(grid);
			Tile tile = grid.GetTile();
			if (tile != null && tile.isShielded)
			{
				endGrid = grid;
				break;
			}
			if (grid.gridData.gridType != GridData.GridType.NULL_GRID)
			{
				endGrid = grid;
			}
		}
		if (endGrid == null)
		{
			endGrid = root;
		}
		// Removes entries from the end until endGrid is reached. Index 0 is never removed.
		for (int i = selectedGrids.Count - 1; i > 0; i--)
		{
			if (selectedGrids[i] != endGrid)
			{
				selectedGrids.Remove(selectedGrids[i]);
				continue;
			}
			break;
		}
		float dropTimeModifierWithDirection = Grid.GetDropTimeModifierWithDirection(direction);
		Vector3 startPos = new Vector3(root.transform.position.x, root.transform.position.y, -10f);
		Vector3 endPos = new Vector3(endGrid.transform.position.x, endGrid.transform.position.y, -10f);
		// Pushes the end point past endGrid by 1.28/2*0.8 = 0.512 of the direction step.
		endPos += (Vector3)(Grid.GetMapStepWithDirection(direction) * GameConsts.GRID_SIZE / 2f * 0.8f);
		GameObject bundleEffect = ObjectManager.Instance.GetBundleEffect("enchanted-Bullet", false);
		// Travel time is the world distance times stepTime, while tile i clears at i * stepTime,
		// so both scale with the direction's drop-time modifier.
		float stepTime = 0.07f * dropTimeModifierWithDirection;
		float travelTime = Vector3.Distance(startPos, endPos) * stepTime;
		bundleEffect.transform.position = startPos;
		Vector3 backDirection = startPos - endPos;
		float angle = Mathf.Atan2(backDirection.y, backDirection.x) * Mathf.Rad2Deg;
		bundleEffect.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		// The bullet starts with zero width and grows to 0.8 per selected grid over 85% of the
		// travel. It then shrinks over 0.05 s per grid plus 0.1 s, so 5 grids give width 4 and a
		// 0.35 s shrink, before the 2 s return delay.
		bundleEffect.transform.localScale = new Vector3(0f, 1f, 1f);
		bundleEffect.SetActive(true);
		LeanTween.move(bundleEffect, endPos, travelTime);
		LeanTween.scaleX(bundleEffect, selectedGrids.Count * 0.8f, travelTime * 0.85f).setOnComplete((Action)delegate
		{
			LeanTween.scaleX(bundleEffect, 0f, selectedGrids.Count * 0.05f + 0.1f).setOnComplete((Action)delegate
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
			if (targetTile == null || targetTile.isMoving || targetTile.isOnClearingProcess)
			{
				continue;
			}
			// The first selected grid is scheduled with zero delay.
			LeanTween.delayedCall(targetTile.gameObject, i * stepTime, delegate
			{
				if (!targetTile.isOnClearingProcess && !targetTile.isMoving)
				{
					targetTile.SetValue(5);
					mapController.ExecuteTile(targetTile, targetGrid);
				}
			});
		}
		// The hold ends 0.3 s after Count steps, which is one step past the last scheduled clear.
		float delayTime = selectedGrids.Count * stepTime;
		GameplayController.instance.gameInterceptorCount++;
		LeanTween.delayedCall(delayTime + 0.3f, delegate
		{
			GameplayController.instance.SetExecutionDelay(0.03f);
			GameplayController.instance.gameInterceptorCount--;
		});
	}

	/// <summary>
	/// Returns 0.2 s per grid of distance between the two transforms, scaled by the map's x scale.
	/// For example, 2.56 units at scale 1 with GRID_SIZE 1.28 gives 0.4 s.
	/// </summary>
	public static float PreConvertingEffect(MapController mapController, Transform rootTile, Transform targetTile)
	{
		float distance = Vector2.Distance(new Vector2(rootTile.position.x, rootTile.position.y), new Vector2(targetTile.position.x, targetTile.position.y));
		distance *= mapController.transform.localScale.x;
		return distance / GameConsts.GRID_SIZE * 0.2f;
	}

	/// <summary>
	/// Instantiates a copy of obj that first curves back by 'back' against dir. It then swings to a
	/// random side by minRange to minRange + delta and ends at coordinate step * 10 on the
	/// direction's axis, spinning 360° and destroying itself after 1 s.
	/// </summary>
	public static GameObject DropClone(GameObject obj, Grid.Direction dir, float minRange, float delta, float back = 1f)
	{
		GameObject clone = UnityEngine.Object.Instantiate(obj);
		clone.transform.position = obj.transform.position;
		Vector2 mapStepWithDirection = Grid.GetMapStepWithDirection(dir);
		bool toNegativeSide = UnityEngine.Random.Range(0, 2) == 0;
		float sideOffset = toNegativeSide ? (-minRange - UnityEngine.Random.Range(0f, delta)) : (minRange + UnityEngine.Random.Range(0f, delta));
		Vector3 secondPoints = new Vector3(Mathf.Abs(mapStepWithDirection.y) * clone.transform.position.x + mapStepWithDirection.x * 10f + Mathf.Abs(mapStepWithDirection.y) * sideOffset, Mathf.Abs(mapStepWithDirection.x) * clone.transform.position.y + mapStepWithDirection.y * 10f + Mathf.Abs(mapStepWithDirection.x) * sideOffset, clone.transform.position.z);
		Vector3 thirdPoints = new Vector3((clone.transform.position.x + secondPoints.x) / 2f * Mathf.Abs(mapStepWithDirection.y) + (clone.transform.position.x - back * mapStepWithDirection.x) * Mathf.Abs(mapStepWithDirection.x), (clone.transform.position.y + secondPoints.y) / 2f * Mathf.Abs(mapStepWithDirection.x) + (clone.transform.position.y - back * mapStepWithDirection.y) * Mathf.Abs(mapStepWithDirection.y), clone.transform.position.z);
		// The first and last points are doubled to serve as the spline's end control points.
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
