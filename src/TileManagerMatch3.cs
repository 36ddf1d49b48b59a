/*
 * Decides what each newly spawned tile becomes and tracks tiles waiting for later handling.
 * TileSpawn takes data from an explicit argument, else from a first-in, first-out queue filled by
 * AddQueuedTile, else from a random roll over templates registered with AddRandomTileType. It then
 * writes that data to the tile. The add methods keep the process and delayed-kill lists disjoint,
 * with the kill list taking precedence.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileManagerMatch3
{
    public int MaxGemColor;
    public List<TileData> queuedGemList;

    public List<Tile> waitingForProcessGems;
    public List<Tile> waitingForKillGems;

    public List<Tile> cascadingTiles;

    /// <summary>
    /// Maps a template to its chance, in percent, of replacing a normal gem on a random spawn.
    /// </summary>
    public Dictionary<TileData, float> randomTileType;

    public TileManagerMatch3()
    {
        MaxGemColor = 5;
        queuedGemList = new List<TileData>();
        waitingForProcessGems = new List<Tile>();
        waitingForKillGems = new List<Tile>();
        cascadingTiles = new List<Tile>();
        randomTileType = new Dictionary<TileData, float>();
    }

    public void AddRandomTileType(TileData type, float rate)
    {
        // A key already present is ignored, so the first registered rate stays.
        if (randomTileType.ContainsKey(type))
        {
            return;
        }

        randomTileType.Add(type, rate);
    }

    public void TileSpawn(Tile tile, TileData data = null, bool skipQueued = false)
    {
        TileData newData;
        // Only the random path below sets health, so explicit and queued data keep their own.
        if (data != null)
        {
            newData = data;
        }
        else if (queuedGemList.Count > 0 && !skipQueued)
        {
            // The queued object itself is used, so resolving a RANDOM color writes into that
            // object.
            newData = queuedGemList[0];
            if (newData.tileColor == TileData.TileColor.RANDOM)
            {
                newData.tileColor = GetRandomTileColor();
            }
            queuedGemList.RemoveAt(0);
        }
        else
        {
            newData = new TileData();
            newData.tileColor = GetRandomTileColor();
            newData.tileType = TileData.TileType.NORMAL_GEM;

            if (randomTileType.Count > 0 && !skipQueued)
            {
                // Each template rolls independently in dictionary enumeration order and the first
                // hit wins; two templates at 10 give about 10% and 9%.
                foreach (TileData type in randomTileType.Keys)
                {
                    float rate = randomTileType[type];
                    if ((Random.Range(0.0f, 100.0f) < rate))
                    {
                        // A copy is made so filling in a RANDOM color leaves the registered
                        // template unchanged.
                        newData = new TileData(type.tileType, type.tileColor, type.tileHealth, type.tileMiscData);
                        if (newData.tileColor == TileData.TileColor.RANDOM)
                        {
                            newData.tileColor = GetRandomTileColor();
                        }
                        break;
                    }
                }
            }

            // Any template health is overwritten: ICE_BOMB_GEM gets 6, everything else 1.
            if (newData.tileType != TileData.TileType.ICE_BOMB_GEM)
            {
                newData.tileHealth = 1;
            }
            else
            {
                newData.tileHealth = 6;
            }
        }

        tile.SetTileProperties(newData.tileType, newData.tileColor, newData.tileHealth);
        tile.OnCreated();
        OnTileSpawned(tile);
    }

    public TileData.TileColor GetRandomTileColor()
    {
        // The int overload of Random.Range excludes its max, so with MaxGemColor 5 this yields 1
        // to 5 and never enum value 0.
        return (TileData.TileColor)Random.Range(1, (MaxGemColor + 1));
    }

	public void OnTileSpawned(Tile tile)
	{

	}

	public void OnTileCleared(Tile tile)
	{
        if (cascadingTiles.Contains(tile))
        {
            cascadingTiles.Remove(tile);
        }
	}

    public void SetMaxGemColor(int maxColor)
    {
        MaxGemColor = maxColor;
    }

    public void AddQueuedTile(TileData data)
    {
        queuedGemList.Add(data);
    }

    public void AddProcessTile(Tile tile)
    {
        // A tile already scheduled for a delayed kill is not added for processing.
        if (!waitingForProcessGems.Contains(tile) && !waitingForKillGems.Contains(tile))
        {
            waitingForProcessGems.Add(tile);
        }
    }

    public void AddDelayedKillTile(Tile tile)
    {
        if (!waitingForKillGems.Contains(tile))
        {
            waitingForKillGems.Add(tile);
        }

        // Moving a tile to the kill list drops it from the process list.
        if (waitingForProcessGems.Contains(tile))
        {
            waitingForProcessGems.Remove(tile);
        }
    }

    public bool IsOnProcessTile(Tile tile)
    {
        return waitingForProcessGems.Contains(tile);
    }

    public bool IsOnDelayedKillTile(Tile tile)
    {
        return waitingForKillGems.Contains(tile);
    }
}
