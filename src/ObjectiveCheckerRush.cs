/*
 * Rush checker that never completes by itself: ProcessChecker always returns false and isCompleted
 * stays false after construction.
 */
using UnityEngine;

public class ObjectiveCheckerRush : IObjectiveChecker {
  //
  // Member
  //

  public MapController mapController;

  public Objective objective;

  bool isCompleted;

  public ObjectiveCheckerRush(MapController mc, Objective obj) {
    mapController = mc;
    objective = obj;
    isCompleted = false;
  }

  public bool IsCompleted() {
    return isCompleted;
  }

  public bool ProcessChecker(bool fakeSwap=false) {
    return false;
  }
}
