/*
 * Tallies coins collected in a rush game. InitDisplay resets the tally and registers the displayer
 * transform with the map controller, and UpdateStep adds each amount and reprints it.
 */
using UnityEngine;

public class ObjectiveHUDRush : MonoBehaviour, IObjectiveHUD
{

    Objective objective;
    ObjectiveCheckerRush objectiveChecker;
    int collectedCoin;

    public TMPro.TextMeshPro displayText;
    public Transform displayer;
    //[METHODS]
    public void InitDisplay(IObjectiveChecker objectiveChecker)
    {
        this.objectiveChecker = objectiveChecker as ObjectiveCheckerRush;
        objective = this.objectiveChecker.objective;

        // Reset here, so that initialising again restarts the tally from zero.
        collectedCoin = 0;

        GameplayController.instance.mapController.collectionPositions.Add(displayer);
    }

    public void UpdateDisplay(bool inGoalPopup = false)
    {
        // Ignores inGoalPopup and shows the tally collected so far.
        displayText.SetText("x{0}", collectedCoin);
    }

    public void UpdateStep(int coin)
    {
        // Any amount is added as given, with no bound or sign check.
        collectedCoin += coin;
        displayText.SetText("x{0}", collectedCoin);
    }
}
