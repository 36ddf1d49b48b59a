using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts occurrences of a fixed shape of red or wildcard pieces anywhere on the board. The goal
/// completes after objectiveArgs[0] matches.
/// </summary>
public class ObjectiveCheckerGemFormation : IObjectiveChecker {

  //
  // Member
  //

  public MapController mapController;

  public Objective objective;

  // pattern list
  public List<int> CheckList;

  // counter
  public int formationMatchedCounter;

  // total formation needed to count completed
  public int totalMatchNeeded;

  // size
  public int formWidth;
  public int formHeight;

  // complete?
  bool isCompleted;

  //
  // Method
  //

  public ObjectiveCheckerGemFormation(MapController mc, Objective obj) {
    mapController = mc;
    objective = obj;
    isCompleted = false;

    formationMatchedCounter = 0;
    totalMatchNeeded = objective.objectiveArgs[0];
    formWidth = 0;
    formHeight = 0;

    //process check list
    InitCheckList();
  }

  public bool IsCompleted() {
    return isCompleted;
  }

  void InitCheckList() {
    //initialize
    CheckList = new List<int>();

    //because position data in objective assume first axis always starts from 0,
    // but grid coordinate not, these two variable are here to use as offset
    int xAxisMin = 5;//min value
    int yAxisMin = 5;//min value

    //translate position data in objective to relative ID data
    for (int i = 1; i < objective.objectiveArgs.Count; i++) {
      int data = objective.objectiveArgs[i];
      // Args after the first are x,y pairs. Odd arg indices are x, even are y, which become even
      // and odd indices in CheckList.
      if (i % 2 == 1) {
        //find minimum and maximum in x axis
        if (data < xAxisMin) {
          xAxisMin = data;
        }
        if (data > formWidth) {
          formWidth = data;
        }
      } else {
        //find minimum and maximum in y axis
        if (data < yAxisMin) {
          yAxisMin = data;
        }
        if (data > formHeight) {
          formHeight = data;
        }
      }
      CheckList.Add(data);
    }
    //remove offset in checklist
    for (int i = 0; i < CheckList.Count; i++) {
      if (i % 2 == 0) {
        CheckList[i] -= xAxisMin;
      } else {
        CheckList[i] -= yAxisMin;
      }
    }
    //remove offset in form width/height
    formWidth -= xAxisMin;
    formHeight -= yAxisMin;
  }

  //
  // Check start
  //

  // process checker
  public bool ProcessChecker(bool fakeSwap=false) {

    // Every grid is tried as the origin, so one call can count several matches, even overlapping
    // ones.
    bool isAchieved = false;
    for (int i = 0; i < mapController.GridList.Count; i++) {
      Grid g = mapController.GridList[i];
      if (CheckFormationAt(g)) {
        formationMatchedCounter++;
        if (formationMatchedCounter >= totalMatchNeeded) {
          isCompleted = true;
        }
        isAchieved = true;
      }
    }
    return isAchieved;
  }

  bool CheckFormationAt(Grid grid) {
    List<Tile> foundList = new List<Tile>();
    int ox = grid.PositionX;
    int oy = grid.PositionY;
    //check tiles
    for (int j = 0; j < CheckList.Count; j += 2) {

      int id_x_axis = ox + CheckList[j];// id in x axis
      int id_y_axis = oy + CheckList[j + 1];//id in y axis

      //size of board
      // x - 8
      // y - 10
      if (id_x_axis >= GameConsts.MAP_WIDTH || id_y_axis >= GameConsts.MAP_HEIGHT) {
        //id off-bound, failed
        return false;
      }

      // Assumes a column-major 8x10 board. Example: x=2, y=3 gives index 23.
      Grid g = mapController.GridList[id_x_axis * GameConsts.MAP_HEIGHT + id_y_axis];
      Tile t = g.GetTile();

      // A moving piece fails the check, so pieces already being killed by an earlier match are not
      // counted again.
      if (t == null || t.isMoving) {
        return false;
      }
      if (t.tileData.tileColor == TileData.TileColor.RED || t.tileData.tileColor == TileData.TileColor.WILDCARD) {
        foundList.Add(t);
      } else {
        //failed
        return false;
      }
    }

    // found match
    GameplayController.instance.IncreasePoint(GameConsts.MULTIPLIER_GEM_FORMATION_BONUS, Vector3.zero, true);
    Execute(foundList);


    return true;
  }

  //
  // Display
  //
  void Execute(List<Tile> foundList) {
    for (int i = 0; i < foundList.Count; i++) {
      // Only the last piece triggers a step, so a match starts one board step rather than one per
      // piece.
      TileKill(foundList[i], (i == foundList.Count - 1));
    }
  }

  void TileKill(Tile tile, bool triggerStep=false) {

    tile.SetTileActive(true);
    tile.SetTileEnhanceActive(false);
    LeanTween.cancel(tile.gameObject);
    // Marking it moving right away keeps it out of further formation checks during the 0.5 s
    // delay.
    tile.isMoving = true;
    tile.isOnClearingProcess = false;

    tile.transform.localPosition = new Vector3(0, 0, tile.transform.localPosition.z);
    LeanTween.scale(tile.gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.2f).setLoopPingPong(-1);

    LeanTween.delayedCall(tile.gameObject, 0.5f, delegate() {
      int base_delay = 0;
      // A copy flies to the collect position while the original is damaged in place.
      GameObject o = GameObject.Instantiate(tile.gameObject);
      o.transform.position = tile.transform.position;
      o.transform.localScale = tile.transform.lossyScale;
      mapController.MoveObjectToCollectPosition(o, base_delay, 0.5f, triggerStep);
      tile.transform.localScale = new Vector3(1f, 1f, 1f);
      tile.Damage();
    });
  }
}
