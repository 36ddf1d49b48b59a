/*
 * Holds one checker per map objective and passes calls on to all of them. AddObjective builds a
 * checker for the objective's type, UpdateObjectives runs every checker and reports whether any
 * did work, and IsFinishedAllObjective tells whether all of them are complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveManager : MonoBehaviour 
{
    public List<IObjectiveChecker> objectiveList;

    void Awake()
    {
        // The list exists only after Awake, so Reset and AddObjective must not run before it.
        objectiveList = new List<IObjectiveChecker>();
    }

    public void Reset()
    {
        objectiveList.Clear();
    }

    public void AddObjective(Objective obj, MapController mapController)
    {
        switch (obj.objectiveType)
        {
            case Objective.ObjectiveType.BackplaneDestroy:
                objectiveList.Add(new ObjectiveCheckerBackplanes(mapController, obj));
                break;
            case Objective.ObjectiveType.GemOrdering:
                objectiveList.Add(new ObjectiveCheckerGemFormation(mapController, obj));
                break;
            case Objective.ObjectiveType.TreasureCollect:
                objectiveList.Add(new ObjectiveCheckerTreasure(mapController, obj));
                break;
            case Objective.ObjectiveType.Arcade:
                objectiveList.Add(new ObjectiveCheckerArcade(mapController, obj));
                break;
            case Objective.ObjectiveType.Rush:
                objectiveList.Add(new ObjectiveCheckerRush(mapController, obj));
                break;

        }
        // Every add re-runs all checkers added so far. An unlisted type adds nothing but still
        // triggers this run.
        UpdateObjectives();
    }

    public bool IsFinishedAllObjective()
    {
        // With no checkers the answer is true.
        bool allCompleted = true;
        for (int i = 0; i < objectiveList.Count; i++)
        {
            IObjectiveChecker oc = objectiveList[i];
            if (!oc.IsCompleted())
            {
                allCompleted = false;
            }
        }
        return allCompleted;
    }

    public bool UpdateObjectives(bool fakeSwap = false)
    {
        bool processed = false;
        for (int i = 0; i < objectiveList.Count; i++)
        {
            IObjectiveChecker oc = objectiveList[i];
            // The |= operator does not short-circuit, so every checker processes even after one
            // has reported work.
            processed |= oc.ProcessChecker(fakeSwap);
        }
        return processed;
    }
}
