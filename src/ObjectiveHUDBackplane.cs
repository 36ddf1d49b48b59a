/*
 * Shows how many backplanes remain for a backplane objective, reading the counts from the checker
 * passed to InitDisplay. InitDisplay must run first, because UpdateDisplay reads that checker.
 * UpdateDisplay then seeds a local counter. UpdateStep decrements that counter without asking the
 * checker again and swaps the number for a success image once it reaches zero.
 */
using UnityEngine;

public class ObjectiveHUDBackplane : MonoBehaviour, IObjectiveHUD
{

    //[ATTRIBUTES]
    public tk2dSprite displaySprite;
    public TMPro.TextMeshPro textInfomation;
    public GameObject successImage;

    Objective objective;
    ObjectiveCheckerBackplanes objectiveChecker;
    int HUDCounter;

    //[METHODS]
    public void InitDisplay(IObjectiveChecker objectiveChecker)
    {
        // The checker must be an ObjectiveCheckerBackplanes; for any other type the cast gives
        // null and the next line throws.
        this.objectiveChecker = objectiveChecker as ObjectiveCheckerBackplanes;
        objective = this.objectiveChecker.objective;

        GameplayController.instance.mapController.collectionPositions.Add(displaySprite.transform);
    }
    public void UpdateDisplay(bool inGoalPopup = false)
    {
        // In the goal popup the total is shown without the x prefix, and the local counter is left
        // untouched.
        if (inGoalPopup)
        {
            textInfomation.text = objectiveChecker.totalPlaneCount.ToString();
        }
        else
        {
            if (objectiveChecker.remainPlaneCount == 0)
            {
                successImage.SetActive(true);
                textInfomation.gameObject.SetActive(false);
            }

            textInfomation.SetText("x{0}", objectiveChecker.remainPlaneCount);
            // Seeds the counter that UpdateStep counts down from.
            HUDCounter = objectiveChecker.remainPlaneCount;
        }
    }

    public void UpdateStep()
    {
        // Each call stands for one plane removed. Example: from 2 it shows x1, and the next call
        // hits 0 and swaps in the success image.
        HUDCounter--;

        if (HUDCounter == 0)
        {
            successImage.SetActive(true);
            textInfomation.gameObject.SetActive(false);
        }

        textInfomation.SetText("x{0}", HUDCounter);
    }
}
