/*
 * Loads maps 0–189 of level pack 0, one every 0.1 seconds; treasure-collect maps get their first
 * three objective arguments summed into the first and their treasure gems made red, and every map
 * is saved back to its file.
 */
using UnityEngine;
using System.Collections.Generic;

public class RepairMaps : MonoBehaviour
{
	MapData mapData;

	// Use this for initialization
	void Start ()
	{
		for(int i = 0; i < 190; i++)
		{
			// Copies the loop index so each delayed lambda keeps its own id.
			int id = i;
			LeanTween.delayedCall (id*0.1f, () => {
				FixMap(id);
			});
		}
	}

	void FixMap(int id)
	{
		string mapName = Game.levelManager.GetLevelData(Game.levelManager.GetLevelPackByID(0), id).customData;
		mapName = MapSerializer.GetMapDir(mapName);
		mapData = MapSerializer.DeSerializeObject(mapName);
		if(mapData.GetSubObjectiveType() == Objective.ObjectiveType.TreasureCollect)
		{
			Debug.Log("Found " + id);

			List<int> args= mapData.GetSubObjectiveArguments();
			// For example, arguments 3, 2, 1 become 6, 0, 0.
			args[0] += args[1] + args[2];
			args[1] = 0;
			args[2] = 0;
			foreach(TileData tile in mapData.PredefinedGems)
			{
				if(tile.tileType == TileData.TileType.TREASURE)
				{
					tile.tileColor = TileData.TileColor.RED;
				}
			}
		}
		MapSerializer.SerializeMapData(mapName,mapData);
	}
}
