/*
 * Pairs an objective type with integer arguments; a new objective defaults to BackplaneDestroy
 * with no arguments.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Objective {
	public enum ObjectiveType {
		BackplaneDestroy = 0,
		TreasureCollect = 1,
		GemOrdering = 2,
		Arcade = 3,
		Rush = 4
	}

	public ObjectiveType objectiveType;
	public List<int> objectiveArgs;

	public Objective() {
		objectiveType = ObjectiveType.BackplaneDestroy;
		objectiveArgs = new List<int>();	
	}

	public void SetObjectiveType(ObjectiveType ot) {
		objectiveType = ot;
	}

	/// <summary>
	/// Stores the caller's own list, not a copy.
	/// </summary>
	public void SetObjectiveArguments(List<int> args) {
		objectiveArgs = args;
	}
}
