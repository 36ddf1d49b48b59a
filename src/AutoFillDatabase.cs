/*
 * At start, numbers each level in the first pack from 1, storing the number as custom data and
 * naming the level "challenge_" plus that number.
 */
using UnityEngine;

public class AutoFillDatabase : MonoBehaviour {
	public LevelManager database;

	void Start()
	{
		for(int i = 0; i < database.packDatabase[0].levelList.Count; i++)
		{
			var level = i+1;
			database.packDatabase[0].levelList[i].customData = level.ToString ();
			database.packDatabase[0].levelList[i].levelName = "challenge_" + level;
		}
	}
}
