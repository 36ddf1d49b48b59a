/*
 * Shows a counter per treasure type for a treasure objective, with one slot per index up to
 * GameConsts.TREASURE_TYPES across parallel arrays. InitDisplay binds the checker, registers each
 * slot's sprite transform with the map controller and lays out the slots that have a positive
 * requirement. UpdateDisplay shows totals or clamped remainders and seeds HUDCounter, and
 * UpdateStep lowers one slot. The inspector arrays and HUDCounter must each hold at least
 * TREASURE_TYPES entries.
 */
using UnityEngine;

public class ObjectiveHUDTreasure : MonoBehaviour, IObjectiveHUD
{
    //[ATTRIBUTES]
    public tk2dSprite[] treasureSprite;
    public GameObject[] treasureContainers;
    public TMPro.TextMeshPro[] treasureCounter;
    public GameObject[] successImages;
    /// <summary>
    /// Width shared evenly among the visible containers, in the containers' local units.
    /// </summary>
    public float containerLength;

    Objective objective;
    ObjectiveCheckerTreasure objectiveChecker;
    /// <summary>
    /// Per-slot countdown seeded by UpdateDisplay; it is not allocated here, so it must already be
    /// sized.
    /// </summary>
    public int[] HUDCounter;

    //[Initialization flow]
    //1. Declare Objective / ObjectiveChecker
    //2. Initiate every displays with most updated data
    public void InitDisplay(IObjectiveChecker objectiveChecker)
    {
        this.objectiveChecker = objectiveChecker as ObjectiveCheckerTreasure;
        objective = this.objectiveChecker.objective;

        for (int i = 0; i < GameConsts.TREASURE_TYPES; i++)
            GameplayController.instance.mapController.collectionPositions.Add(treasureSprite[i].transform);

        UpdateVisibleAndPosition();
    }

    public void UpdateDisplay(bool inGoalPopup = false)
    {
        for (int i = 0; i < GameConsts.TREASURE_TYPES; i++)
        {
            if (inGoalPopup)
            {
                treasureCounter[i].text = objectiveChecker.TreasureRequired[i].ToString();
            }
            else
            {
                // Clamped at zero. A slot with no requirement also lands on 0 here and turns on
                // its success image.
                int remaining = objectiveChecker.TreasureRequired[i] - objectiveChecker.TreasureCollected[i];
                if (remaining < 0)
                    remaining = 0;

                if (remaining == 0)
                {
                    successImages[i].SetActive(true);
                    treasureCounter[i].gameObject.SetActive(false);
                }

                treasureCounter[i].SetText("x{0}", remaining);
                HUDCounter[i] = remaining;
            }
        }
    }

    public void UpdateStep(int slot)
    {
        // Slot is the treasure type index; only that slot's counter, text and image change.
        HUDCounter[slot]--;

        if (HUDCounter[slot] == 0)
        {
            successImages[slot].SetActive(true);
            treasureCounter[slot].gameObject.SetActive(false);
        }

        treasureCounter[slot].SetText("x{0}", HUDCounter[slot]);
    }

    public void UpdateVisibleAndPosition()
    {
        // Counts the slots with a positive requirement, so that containerLength can be split among
        // them.
        int activeTreasureRequirement = 0;
        for (int i = 0; i < GameConsts.TREASURE_TYPES; i++)
        {
            if (objectiveChecker.TreasureRequired[i] > 0)
                ++activeTreasureRequirement;
        }

        // With no positive requirement nothing is moved or hidden, and the containers keep their
        // earlier state.
        if (activeTreasureRequirement > 0)
        {
            int encounterNumber = 0;

            float slotLength = containerLength / activeTreasureRequirement;

            for (int i = 0; i < GameConsts.TREASURE_TYPES; i++)
            {
                if (objectiveChecker.TreasureRequired[i] > 0)
                {                    
                    // Centres the n-th visible slot around the middle of containerLength, keeping
                    // y and z. With length 6 and 3 visible slots, slotLength is 2 and x is -2, 0,
                    // 2.
                    treasureContainers[i].transform.localPosition = new Vector3(slotLength * encounterNumber + slotLength / 2 - containerLength / 2, 
                                                                                treasureContainers[i].transform.localPosition.y,
                                                                                treasureContainers[i].transform.localPosition.z);
                    treasureContainers[i].gameObject.SetActive(true);
                    ++encounterNumber;
                }
                else
                {
                    treasureContainers[i].gameObject.SetActive(false);
                }
            }
        }
    }


}
