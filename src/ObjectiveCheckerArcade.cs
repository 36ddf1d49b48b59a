/*
 * Tracks an arcade objective in two phases over successive ProcessChecker calls. First it waits
 * until no normal backplane grid still has a positive passive value. Then it turns one tile on the
 * side facing away from gravity into a red treasure star and waits for that star to reach a
 * collector grid at the gravity end of a column. There the star is executed like a matched tile
 * and the objective completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveCheckerArcade : IObjectiveChecker {

  //
  // Member
  //

  public MapController mapController;

  public Objective objective;

  bool isCompleted;

  /// <summary>
  /// Latched true once a recount finds no backplane left; from then on the backplane loop is
  /// skipped and the star phase runs.
  /// </summary>
  bool clearedAllBackPlane;

  public int totalPlaneCount;

  public int clearedPlaneCount;

  public int remainPlaneCount;

  /// <summary>
  /// The tile turned into the treasure star; null before it spawns and again after it is collected.
  /// </summary>
  public Tile starTile;
  List<Grid> CollectorGrids;

  public ObjectiveCheckerArcade(MapController mc, Objective obj) {
    mapController = mc;
    objective = obj;

    isCompleted = false;
    clearedAllBackPlane = false;
    totalPlaneCount = 0;
    clearedPlaneCount = 0;

    //count all planes
    for (int i = 0; i < mapController.GridList.Count; i++) {
      if (mapController.GridList[i].gridData.gridType == GridData.GridType.NORMAL_GRID &&
          mapController.GridList[i].gridData.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID) {
        totalPlaneCount++;
      }
    }
    SetCollectorGrids();
  }

  public bool IsCompleted() {
    return isCompleted;
  }

  /// <summary>
  /// Returns false on every path; progress is reported only through IsCompleted and the public
  /// counters.
  /// </summary>
  public bool ProcessChecker(bool fakeSwap=false) {
    // already completed
    if (isCompleted) {
      return false;
    }
    if (fakeSwap) {
      return false;
    }

    // check if all backplane cleared
    if (!clearedAllBackPlane) {
      int backPlaneCount = 0;
      for (int i = 0; i < mapController.GridList.Count; i++) {
        if (mapController.GridList[i].gridData.gridType == GridData.GridType.NORMAL_GRID &&
            mapController.GridList[i].gridData.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID &&
            mapController.GridList[i].gridData.gridPassiveModData > 0) {
          backPlaneCount++;
        }
      }
      clearedAllBackPlane = (backPlaneCount <= 0);
      remainPlaneCount = backPlaneCount;
      clearedPlaneCount = totalPlaneCount - backPlaneCount;
      // Returns even on the call that latches clearedAllBackPlane, so the star spawns on the next
      // call at the earliest and is tracked from the call after that.
      return false;
    }
    else {
      // if all backplane cleared but no treasure tile found,
      // spawn 1
      if (clearedAllBackPlane && starTile == null) {
        SpawnStarTile();
        return false;
      }
    }

    // track if star tile reach vacuum
    if (starTile != null) {

      // Only the collector grid of each column is checked, so the star counts only while it sits
      // on one.
      for (int i = 0; i < CollectorGrids.Count; i++) {
        Grid grid = CollectorGrids[i];
        Tile t = grid.GetTile();
        if (t == null) {
          continue;
        }

        if (t == starTile) {
          // Health is zeroed so ExecuteTile removes the star, as the treasure checker does.
          // Executed like a matched tile: its effect runs and its neighbours are affected.
          t.tileData.tileHealth = 0;
          mapController.ExecuteTile(t, grid, ignoreEffect: false, affectNearby: true);
          mapController.tileManager.OnTileCleared(t);
          GameplayController.instance.SetExecutionDelay(0.20f);
          GameplayController.instance.dropFlag = true;
          starTile = null;
          isCompleted = true;
        }
      }
    }
    return false;
  }

  void SpawnStarTile() {

    Grid.Direction gravityOpposedDir = Grid.GetOpposedDir(mapController.gravity);
    List<int> startIDList = MapUtilities.GetIDList(gravityOpposedDir);
    List<int> candidateGridIDs = new List<int>();
    for (int i = 0; i < startIDList.Count; i++) {
      Grid g = mapController.GridList[startIDList[i]];
      if (g.isGemContainer && g.isBlockGemMove == false) {
        candidateGridIDs.Add(startIDList[i]);

        // Stops once the list exceeds 8, so at most 9 candidates are kept, in GetIDList order.
        if (candidateGridIDs.Count > 8) {
          break;
        }
      }
    }
    // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can be
    // picked.
    Grid spawnGrid = mapController.GridList[candidateGridIDs[Random.Range(0, candidateGridIDs.Count)]];
    if (spawnGrid != null) {
      Tile t = spawnGrid.GetTile();
      t.SetTileProperties(TileData.TileType.TREASURE, TileData.TileColor.RED, 1);
      starTile = t;
    }
    else {
      Debug.LogError("wtf?");
    }
  }

  void SetCollectorGrids() {
    CollectorGrids = new List<Grid>();

    Grid.Direction gravityDir = mapController.gravity;
    Grid.Direction gravityOpposedDir = Grid.GetOpposedDir(gravityDir);
    List<int> startIDList = MapUtilities.GetGroupStartIDList(gravityDir);
    for (int i = 0; i < startIDList.Count; i++) {
      Grid g = mapController.GridList[startIDList[i]];
      // Walks from each column's gravity-side start grid against gravity past NULL_GRID cells; if
      // the first two are NULL_GRID the third becomes the collector, and a column whose walk runs
      // off the map gets none.
      while (g.gridData.gridType == GridData.GridType.NULL_GRID) {
        g = g.GetGridInDir(gravityOpposedDir);
        if (g == null) {
          break;
        }
      }
      if (g != null) {
        CollectorGrids.Add(g);
      }
    }
  }
}
