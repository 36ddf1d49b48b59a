/*
 * Clears treasure tiles that reach a collector grid at the gravity end of a column, credits them
 * by color, and queues new treasures into the tile manager whenever none or one is in play.
 * Required, still-to-spawn and collected counts live in parallel arrays indexed by color value
 * minus one. The objective completes when every collected count reaches its requirement.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveCheckerTreasure : IObjectiveChecker {

  //
  // Member
  //

  public MapController mapController;

  public Objective objective;

  /// <summary>
  /// First non-null grid of each column on the gravity side; only treasures resting here are
  /// collected.
  /// </summary>
  List<Grid> CollectorGrids;

  public int[] TreasureRequired;

  /// <summary>
  /// Treasures still allowed to be queued: required count minus those predefined in the map,
  /// lowered on each queue.
  /// </summary>
  public int[] TreasureInventory;

  public int[] TreasureCollected;

  bool isCompleted;

  public ObjectiveCheckerTreasure(MapController mc, Objective obj) {
    mapController = mc;
    objective = obj;

    isCompleted = false;

    SetTreasureInventory();
    SetCollectorGrids();
  }

  public bool IsCompleted() {
    return isCompleted;
  }

  public bool ProcessChecker(bool fakeSwap=false) {
    // already completed
    if (isCompleted) {
      return false;
    }
    if (fakeSwap) {
      return false;
    }

    bool anyClearance = false;

    for (int i = 0; i < CollectorGrids.Count; i++) {
      Grid grid = CollectorGrids[i];
      Tile t = grid.GetTile();
      if (t == null) {
        continue;
      }

      if (t.tileData.tileType == TileData.TileType.TREASURE) {

        // A tile color with value 2 is credited to index 1, matching the i+1 mapping used when
        // queueing.
        int treasureColorID = (int) t.tileData.tileColor - 1;
        TreasureCollected[treasureColorID]++;
        // Zero health lets ExecuteTile remove the treasure as if matched; the gameplay controller
        // then gets an execution delay and dropFlag.
        t.tileData.tileHealth = 0;
        mapController.ExecuteTile(t, grid, ignoreEffect: false, affectNearby: true);
        mapController.tileManager.OnTileCleared(t);
        GameplayController.instance.SetExecutionDelay(0.20f);
        GameplayController.instance.dropFlag = true;
        anyClearance = true;
      }
    }

    int treasureOnBoardCount = 0;
    for (int i = 0; i < mapController.GridList.Count; i++) {
      Grid grid = mapController.GridList[i];
      Tile t = grid.GetTile();
      if (t == null) {
        continue;
      }
      if (t.tileData.tileType == TileData.TileType.TREASURE) {
        treasureOnBoardCount++;
      }
    }
    // Queued tiles not yet dropped count as in play, so a queued treasure stops the zero branch
    // from queueing another.
    for (int i = 0; i < mapController.tileManager.queuedGemList.Count; i++) {
      var currTile = mapController.tileManager.queuedGemList[i];
      if (currTile.tileType == TileData.TileType.TREASURE) {
        treasureOnBoardCount++;
      }
    }
    if (treasureOnBoardCount == 0) {
      QueueSpawnTreasure();
    }
    else if (treasureOnBoardCount == 1) {
      // random 5% chance
      if (Random.Range(0.0f, 100.0f) < GameConsts.RATE_FORCE_SPAWN_TREASURE) {
        QueueSpawnTreasure();
      }
    }

    isCompleted = IsFinishedCollecting();
    // True when at least one treasure was collected this call, even if the objective is not yet
    // complete.
    return anyClearance;
  }

  bool IsFinishedCollecting() {
    bool completed = true;
    for (int i = 0; i < GameConsts.TREASURE_TYPES; i++) {
      if (TreasureCollected[i] < TreasureRequired[i]) {
        completed = false;
        break;
      }
    }
    return completed;
  }

  /// <summary>
  /// Queues one treasure of the lowest-index type with inventory left, so types spawn in index
  /// order; returns false when every count is zero or below.
  /// </summary>
  bool QueueSpawnTreasure() {
    for (int i = 0; i < GameConsts.TREASURE_TYPES; i++) {
      if (TreasureInventory[i] > 0) {
        TileData newTile = new TileData();
        newTile.tileType = TileData.TileType.TREASURE;
        newTile.tileColor = (TileData.TileColor) (i+1);
        newTile.tileHealth = 1;
        mapController.tileManager.AddQueuedTile(newTile);
        TreasureInventory[i]--;
        return true;
      }
    }
    return false;
  }

  void SetTreasureInventory() {
    TreasureRequired = new int[GameConsts.TREASURE_TYPES];
    TreasureInventory = new int[GameConsts.TREASURE_TYPES];
    TreasureCollected = new int[GameConsts.TREASURE_TYPES];

    for (int i = 0; i < GameConsts.TREASURE_TYPES; i++) {
      TreasureRequired[i] = objective.objectiveArgs[i];

      // inventory equals to required amount by default
      TreasureInventory[i] = objective.objectiveArgs[i];

      TreasureCollected[i] = 0;
    }

    //check if default map tile data has treasure
    FindDefaultTreasure();
  }

  void FindDefaultTreasure() {
    MapData currMapData = GameManager.Instance.loadedMapData;
    for (int i = 0; i < currMapData.PredefinedGems.Count; i++) {
      TileData tData = currMapData.PredefinedGems[i];
      if (tData.tileType == TileData.TileType.TREASURE) {
        int treasureColorID = (int) tData.tileColor - 1;
        // A map with more predefined treasures of a color than required drives that count below
        // zero, which QueueSpawnTreasure treats like zero.
        TreasureInventory[treasureColorID]--;
      }
    }
  }

  void SetCollectorGrids() {
    CollectorGrids = new List<Grid>();

    Grid.Direction gravityOpposedDir = (Grid.Direction)(Grid.DIR_NUM - (int)(mapController.gravity));
    List<int> startIDList = MapUtilities.GetGroupStartIDList(mapController.gravity);
    for (int i = 0; i < startIDList.Count; i++) {
      Grid g = mapController.GridList[startIDList[i]];
      while (g.gridData.gridType == GridData.GridType.NULL_GRID) {
        g = g.GetGridInDir(gravityOpposedDir);
        if (g == null) {
          break;
        }
      }
      if (g != null) {
        CollectorGrids.Add(g);
        GameObject o = ObjectManager.Instance.GetBundleEffect("shiny_border", true);
        o.transform.SetParent(g.transform, false);
        o.transform.localPosition = Vector3.zero;
      }
    }
  }
}
