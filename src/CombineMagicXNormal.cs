/*
 * Clears every eligible tile of one color in a timed chain. Active settles the color first: for
 * RANDOM it takes the color of the first colored, idle, unprotected tile. It then gathers matching
 * tiles through GetElegibleTileList, shuffles them, clears the start tile at once and schedules
 * one clear every 0.15 s while a pooled bullet flies from tile to tile. GetElegibleTileList sets
 * isOnClearingProcess on each tile it returns, and the lightning effects check that flag before
 * claiming a tile; Active resets it just before each scheduled clear. The game interceptor count
 * is raised for the whole chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombineMagicXNormal
{
	public static void Active(MapController mapController, Grid startGrid, TileData.TileColor color)
	{
		if (color == TileData.TileColor.RANDOM)
		{
			for (int i = 0; i < mapController.GridList.Count; i++)
			{
				Grid grid = mapController.GridList[i];
				if (!grid.isGemProtect)
				{
					Tile tile = grid.GetTile();
					if (tile == null)
					{
						continue;
					}
					if (tile.isColored && !tile.isOnClearingProcess)
					{
						color = tile.tileData.tileColor;
						break;
					}
				}
			}
		}
		// Still RANDOM here means no colored, idle, unprotected tile exists, so nothing is
		// cleared.
		if (color == TileData.TileColor.RANDOM)
		{
			return;
		}
		List<Tile> elegibleTileList = GetElegibleTileList(mapController, color);
		DataUtility.RandomlySwapElementInList(elegibleTileList);
		Vector3 position = startGrid.transform.position;
		Tile startTile = startGrid.GetTile();
		if (startTile != null)
		{
			// The start tile is cleared right away below, so it is dropped from the chain and not
			// cleared twice.
			if (elegibleTileList.Contains(startTile))
			{
				elegibleTileList.Remove(startTile);
			}
			startTile.SetValue(5);
			startTile.isOnClearingProcess = false;
			mapController.ExecuteTile(startTile, startTile.grid, startTile.tileData.tileType == TileData.TileType.MAGIC_GEM, true);
		}
		// Each bullet move starts one step plus 0.05 s before its clear and lasts 0.1 s. For
		// example, with delayTime 0.30 the move runs from 0.10 to 0.20, which is 0.10 s before the
		// tile clears.
		float timeEachStep = 0.15f;
		float delayTime = 0f;
		Transform flyThroughObject = ObjectManager.Instance.GetBundleEffect("magicBullet", false).transform;
		flyThroughObject.position = position;
		delayTime += timeEachStep;
		flyThroughObject.gameObject.SetActive(true);
		for (int i = 0; i < elegibleTileList.Count; i++)
		{
			// A for-loop variable is shared by its closures, so i is copied to give each delayed
			// call its own index for the pitch.
			int id = i;
			Tile t = elegibleTileList[i];
			LeanTween.delayedCall(delayTime - timeEachStep - 0.05f, delegate
			{
				LeanTween.move(flyThroughObject.gameObject, t.transform.position, timeEachStep - 0.05f);
			});
			LeanTween.delayedCall(delayTime, delegate
			{
				t.isOnClearingProcess = false;
				t.SetValue(5);
				GameplayController.instance.mapController.ExecuteTile(t, t.grid, false, true);
				// Pitch rises 0.3 per tile and is capped from the eighth tile on (1 + 7 * 0.3 =
				// 3.1, capped to 3).
				float pitch = 1f + id * 0.3f;
				if (pitch > 3f)
				{
					pitch = 3f;
				}
				AudioController.PlaySFX("sfx_magic", pitch);
			});
			delayTime += timeEachStep;
		}
		LeanTween.delayedCall(delayTime + 0.3f, delegate
		{
			ObjectManager.Instance.ReturnBundleEffect(flyThroughObject.gameObject);
		});
		// Holds the interceptor count until 0.1 s after the last clear; the matching decrement is
		// in the delayed call.
		GameplayController.instance.gameInterceptorCount++;
		LeanTween.delayedCall(delayTime + 0.1f, delegate
		{
			GameplayController.instance.SetExecutionDelay(0.03f);
			GameplayController.instance.gameInterceptorCount--;
		});
	}

	public static List<Tile> GetElegibleTileList(MapController mapController, TileData.TileColor color)
	{
		List<Tile> elegibleTileList = new List<Tile>();
		// Grids are walked in the order MapUtilities gives for the current gravity, and Active
		// shuffles the result afterwards.
		List<int> idList = MapUtilities.GetIDList(mapController.gravity);
		for (int i = 0; i < idList.Count; i++)
		{
			Grid grid = mapController.GridList[idList[i]];
			if (grid.isGemProtect)
			{
				continue;
			}
			Tile tile = grid.GetTile();
			if (tile != null && tile.isColored && tile.tileData.tileColor == color && !tile.isOnClearingProcess)
			{
				elegibleTileList.Add(tile);
				tile.isOnClearingProcess = true;
			}
		}
		return elegibleTileList;
	}
}
