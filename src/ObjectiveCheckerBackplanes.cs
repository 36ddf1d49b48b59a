/*
 * Completes once no normal backplane grid still has a positive passive value, recounting the whole
 * grid list on each real ProcessChecker call and refreshing the remaining and cleared counters.
 */
using UnityEngine;

public class ObjectiveCheckerBackplanes : IObjectiveChecker {

  //
  // Member
  //

  public MapController mapController;

  public Objective objective;

  bool isCompleted;

  /// <summary>
  /// Set once in the constructor from all normal backplane grids, whatever their value.
  /// </summary>
  public int totalPlaneCount;

  public int clearedPlaneCount;

  public int remainPlaneCount;

  public ObjectiveCheckerBackplanes(MapController mc, Objective obj) {
    mapController = mc;
    objective = obj;

    isCompleted = false;
    totalPlaneCount = 0;
    clearedPlaneCount = 0;
    remainPlaneCount = 0;

    //count all planes
    for (int i = 0; i < mapController.GridList.Count; i++) {
      if (mapController.GridList[i].gridData.gridType == GridData.GridType.NORMAL_GRID &&
          mapController.GridList[i].gridData.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID) {
        totalPlaneCount++;
      }
    }
  }

  public bool IsCompleted() {
    return isCompleted;
  }

  public bool ProcessChecker(bool fakeSwap=false) {
    // already completed
    if (isCompleted) {
      return false;
    }
    // Calls flagged as fake swaps leave the counters unchanged.
    if (fakeSwap) {
      return false;
    }

    int backPlaneCount = 0;
    for (int i = 0; i < mapController.GridList.Count; i++) {
      if (mapController.GridList[i].gridData.gridType == GridData.GridType.NORMAL_GRID &&
          mapController.GridList[i].gridData.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID &&
          mapController.GridList[i].gridData.gridPassiveModData > 0) {
        backPlaneCount++;
      }
    }

    isCompleted = (backPlaneCount <= 0);
    remainPlaneCount = backPlaneCount;
    // Cleared is total minus remaining, e.g. 10 planes with 4 still above zero gives 6.
    clearedPlaneCount = totalPlaneCount - backPlaneCount;
    return false;
  }
}
