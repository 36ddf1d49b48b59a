/*
 * Fills the level goal panel with the score target, the time or moves left, a counter for the
 * first objective, and check or cross marks for score and objective. RefreshObjectiveSummary
 * drives it. InitObjectiveCounter rebuilds the counter from a prefab chosen by the loaded map's
 * first objective type and binds it to the objective manager's first checker. objectiveComplete is
 * set inside InitObjectiveCounter, so the objective mark uses the value from this refresh, unless
 * no GameplayController exists.
 */
using System.Text;
using UnityEngine;

public class ObjectiveSummary : MonoBehaviour
{
    public TMPro.TextMeshPro textScore;
    public TMPro.TextMeshPro textObjective;
    public TMPro.TextMeshPro textLimit;

    public tk2dSprite statusScore;
    public tk2dSprite statusObjective;

    public Color possitiveColor;
    public Color negativeColor;

    public bool scoreComplete;
    public bool objectiveComplete;

    public Transform objectiveCounterMountPosition;
    public GameObject objectiveCounter;
    /// <summary>
    /// Indexed in the switch's order: backplane, treasure, gem ordering, arcade.
    /// </summary>
    public GameObject[] objectiveCounterPrefabs;

    IObjectiveHUD objectiveHUD;

    /// <summary>
    /// Passed to the counter's UpdateDisplay so that it shows required totals rather than
    /// remainders.
    /// </summary>
    public bool isInGoalPopup;

    public void RefreshObjectiveSummary()
    {
        // The score goal is the requirement for star index 0, the same value compared with Point
        // below.
        textScore.text = "Get " + GameManager.Instance.GetStarRequire(0).ToString() + " points";

        InitObjectiveCounter();

        StringBuilder limitBuilder = new StringBuilder("You have ");
        if (GameManager.Instance.GetLimitType() == MapData.LimitMode.Time)
        {
            // Time is truncated and floored at 0, so 12.7 seconds shows 12 and a negative
            // remainder shows 0.
            limitBuilder.Append(Mathf.Max(0, (int)GameManager.Instance.TimeRemain)).Append(" seconds.");
        }
        else
        {
            limitBuilder.Append(GameManager.Instance.MoveRemain).Append(" moves.");
        }
        textLimit.text = limitBuilder.ToString();

        // A score equal to the threshold meets the goal, as its text says.
        scoreComplete = GameManager.Instance.Point >= GameManager.Instance.GetStarRequire(0);
        statusScore.SetSprite(scoreComplete ? "checkmark" : "cross");
        statusScore.color = scoreComplete ? possitiveColor : negativeColor;

        // Relies on objectiveComplete having been set inside InitObjectiveCounter earlier in this
        // call.
        statusObjective.SetSprite(objectiveComplete ? "checkmark" : "cross");
        statusObjective.color = objectiveComplete ? possitiveColor : negativeColor;
    }

    void InitObjectiveCounter()
    {
        // Without a gameplay controller there is no checker to bind, so the old counter and
        // objectiveComplete keep their earlier values.
        if (GameplayController.instance == null)
            return;

        GameplayController gameplay = GameplayController.instance;
        MapData mapData = GameManager.Instance.loadedMapData;

        if (objectiveCounter != null)
        {
            // Destroyed at once rather than at the end of the frame, so the old counter is gone
            // before its replacement is mounted.
            DestroyImmediate(objectiveCounter);
            // Cleared so that a type matching no case below leaves no stale HUD to update.
            objectiveHUD = null;
        }

        // Only the map's first objective picks the prefab, and it is always bound to the manager's
        // first checker. Each case mounts the prefab with its local transform kept, initialises it
        // and sets the matching description.
        switch (mapData.ObjectiveList[0].objectiveType)
        {
            case Objective.ObjectiveType.BackplaneDestroy:
                objectiveCounter = Instantiate<GameObject>(objectiveCounterPrefabs[0]);
                objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
                ObjectiveHUDBackplane backplaneHUD = objectiveCounter.GetComponent<ObjectiveHUDBackplane>();
                backplaneHUD.InitDisplay(gameplay.objectiveManager.objectiveList[0]);
                objectiveHUD = backplaneHUD;
                textObjective.text = GameStrings.ObjectiveDescriptionStrings[0];
                break;
            case Objective.ObjectiveType.TreasureCollect:
                objectiveCounter = Instantiate<GameObject>(objectiveCounterPrefabs[1]);
                objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
                ObjectiveHUDTreasure treasureHUD = objectiveCounter.GetComponent<ObjectiveHUDTreasure>();
                treasureHUD.InitDisplay(gameplay.objectiveManager.objectiveList[0]);
                objectiveHUD = treasureHUD;
                textObjective.text = GameStrings.ObjectiveDescriptionStrings[1];
                break;
            case Objective.ObjectiveType.GemOrdering:
                objectiveCounter = Instantiate<GameObject>(objectiveCounterPrefabs[2]);
                objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
                ObjectiveHUDGemFormation formationHUD = objectiveCounter.GetComponent<ObjectiveHUDGemFormation>();
                formationHUD.InitDisplay(gameplay.objectiveManager.objectiveList[0]);
                objectiveHUD = formationHUD;
                textObjective.text = GameStrings.ObjectiveDescriptionStrings[2];
                break;
            case Objective.ObjectiveType.Arcade:
                objectiveCounter = Instantiate<GameObject>(objectiveCounterPrefabs[3]);
                objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
                ObjectiveHUDArcade arcadeHUD = objectiveCounter.GetComponent<ObjectiveHUDArcade>();
                arcadeHUD.InitDisplay(gameplay.objectiveManager.objectiveList[0]);
                objectiveHUD = arcadeHUD;
                textObjective.text = GameStrings.ObjectiveDescriptionStrings[3];
                break;
        }

        // An unmatched type has no counter, so no HUD is updated.
        if (objectiveHUD != null)
            objectiveHUD.UpdateDisplay(isInGoalPopup);

        // Read from the first checker even when no case matched and no counter was built.
        objectiveComplete = gameplay.objectiveManager.objectiveList[0].IsCompleted();
    }

    public void ShowObjectiveSummary()
    {
        gameObject.SetActive(true);
    }

    public void HideObjectiveSummary()
    {
        gameObject.SetActive(false);
    }
}
