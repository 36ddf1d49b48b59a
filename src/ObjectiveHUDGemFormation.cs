/*
 * Shows a gem-formation objective: a small map rebuilt as the required pattern, plus a count of
 * matches still needed. InitDisplay binds the checker, paints the pattern cells onto the map,
 * shifts the map by the pattern's span and registers its transform with the gameplay map
 * controller. UpdateDisplay shows either the total or the clamped remainder and seeds a local
 * counter. UpdateStep lowers that counter by one per call.
 */
using UnityEngine;

public class ObjectiveHUDGemFormation : MonoBehaviour, IObjectiveHUD
{
    //[Map]
    //Usage: Rebuild required objective formation pattern for player to visualize.
    public MapController formationMap;
    public TMPro.TextMeshPro textInfomation;
    public GameObject successImage;

    Objective objective;
    ObjectiveCheckerGemFormation objectiveChecker;
    int HUDCounter;

    //[Initialization flow]
    //1. Declare Objective / ObjectiveChecker / FormationDisplay
    public void InitDisplay(IObjectiveChecker objectiveChecker)
    {
        this.objectiveChecker = objectiveChecker as ObjectiveCheckerGemFormation;
        objective = this.objectiveChecker.objective;

        // Must follow the assignment above, since the pattern is read from the checker's
        // CheckList.
        UpdateFormationDisplay();
        GameplayController.instance.mapController.collectionPositions.Add(formationMap.transform);
    }

    public void UpdateDisplay(bool inGoalPopup = false)
    {
        if (inGoalPopup)
        {
            textInfomation.text = objectiveChecker.totalMatchNeeded.ToString();
        }
        else
        {
            // Clamped at zero, so extra matches still read as done; 3 needed and 5 matched shows
            // x0.
            int remaining = objectiveChecker.totalMatchNeeded - objectiveChecker.formationMatchedCounter;
            if (remaining < 0)
                remaining = 0;

            if (remaining == 0)
            {
                successImage.SetActive(true);
                textInfomation.gameObject.SetActive(false);
            }

            textInfomation.SetText("x{0}", remaining);
            HUDCounter = remaining;
        }
    }

    public void UpdateStep()
    {
        HUDCounter--;

        if (HUDCounter == 0)
        {
            successImage.SetActive(true);
            textInfomation.gameObject.SetActive(false);
        }

        textInfomation.SetText("x{0}", HUDCounter);
    }

    void UpdateFormationDisplay()
    {
        // Bounds start inverted (start 5, end 0) so that the first kept cell overwrites both ends
        // of each range.
        int X_start = 5;
        int X_end = 0;
        int Y_start = 5;
        int Y_end = 0;

        // CheckList holds flat X, Y pairs, so the loop steps by two and reads both values of a
        // pair together.
        for (int j = 0; j < objectiveChecker.CheckList.Count; j += 2)
        {
            int X = objectiveChecker.CheckList[j];
            int Y = objectiveChecker.CheckList[j + 1];
            // Only cells with both coordinates below 5 fit the preview grid; the rest are skipped
            // and do not widen the bounds.
            if (X >= 5 || Y >= 5) continue;

            // GridList is indexed with 5 cells per X, so cell (2, 3) maps to index 13.
            Grid currentGrid = formationMap.GridList[X * 5 + Y];

            Tile currentTile = currentGrid.GetTile();

            if (X < X_start)
                X_start = X;
            if (X > X_end)
                X_end = X;
            if (Y < Y_start)
                Y_start = Y;
            if (Y > Y_end)
                Y_end = Y;

            // Each kept cell is drawn as a red normal gem enlarged to 1.2 scale.
            currentTile.SetTileProperties(TileData.TileType.NORMAL_GEM, TileData.TileColor.RED);
            currentTile.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        // Half the width of the full 5-cell grid, using the map's x scale for both axes.
        float gridWidthHalf = GameConsts.GRID_SIZE * 5 * formationMap.transform.localScale.x / 2.0f;

        // Half the pattern's span in cells times the cell size; cells spanning X 1 to 2 give a
        // span of 2.
        float offset_x = (X_end - X_start + 1) * GameConsts.GRID_SIZE * formationMap.transform.localScale.x / 2.0f;
        float offset_y = (Y_end - Y_start + 1) * GameConsts.GRID_SIZE * formationMap.transform.localScale.x / 2.0f;
        // Moves the map by half the grid minus half the pattern span on each axis, so only the
        // span matters, not where the pattern starts. Example: with GRID_SIZE g, scale 1 and a
        // span of 2, x is 2.5g - g = 1.5g.
        formationMap.transform.localPosition = new Vector3(gridWidthHalf - offset_x, gridWidthHalf - offset_y, 0);
    }
}
