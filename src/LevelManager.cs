/*
 * Holds serializable pack and level descriptions edited in the Inspector, plus the current pack,
 * level entry and zero-based index. Packs are found by list index or name, and levels by their
 * index in levelList. LoadLevel changes state only when both lookups succeed. LoadNextLevel moves
 * forward inside the pack until levelLimit or the end of the list, then jumps to the linked pack's
 * first level.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class LevelData
{
	public enum LevelType {PuzzleLevel,HiddenLevel,DummyLevel};
	public LevelType levelType;
	public string levelName;
	public string customData;
	public int tutorialID;
}

[System.Serializable]
public class LevelPackData
{
	/// <summary>
	/// -1 means no linked pack; LoadNextLevel follows only values of 0 or more.
	/// </summary>
	public int LinkedPackID = -1;
	public string packName;

	/// <summary>
	/// Caps how far the sequence goes. With levelLimit 5 and 8 levels, moving to the next level
	/// stops after index 4.
	/// </summary>
	public int levelLimit;

	public List<LevelData>levelList;
	public bool backToLevelSelect ;
}

public class LevelManager : MonoBehaviour {

	public List<LevelPackData> packDatabase;
	[HideInInspector]
	public LevelPackData currentPack;
	[HideInInspector]
	public LevelData currentLevelData;
	[HideInInspector]
	public int currentLevelID;

	public bool LoadLevel(int packID,int lvlID) {
		LevelPackData pack = GetLevelPackByID(packID);
		if (pack != null) {
			LevelData lvlData = GetLevelData(pack,lvlID);
			if (lvlData != null) {
				currentPack = pack;
				currentLevelData = lvlData;
				currentLevelID = lvlID;
				return true;
			}
		}
		return false;
	}

	public bool LoadLevel(string packname,int lvlID) {
		LevelPackData pack = GetLevelPackByName(packname);
		if (pack != null) {
			LevelData lvlData = GetLevelData(pack,lvlID);
			if (lvlData != null) {
				currentPack = pack;
				currentLevelData = lvlData;
				currentLevelID = lvlID;
				return true;
			}
		}
		return false;
	}

	public bool LoadLevel(int lvlID) {
		// Uses currentPack, so a pack must already be set by another LoadLevel or by SetLevelPack.
		LevelData lvlData = GetLevelData(currentPack,lvlID);
		if (lvlData != null) {
			currentLevelData = lvlData;
			currentLevelID = lvlID;
			return true;
		}
		return false;
	}

	public bool LoadNextLevel() {
		// GetNextLevelData logs an error at the end of a pack even when the linked pack is then
		// used.
		if (GetNextLevelData() == null) {
			if (currentPack.LinkedPackID >= 0) {
				if (GetLevelPackByID(currentPack.LinkedPackID)!=null) {
					// Moving to a new pack always starts at level 0.
					currentPack = GetLevelPackByID(currentPack.LinkedPackID);
					if (GetLevelData(currentPack,0)!=null) {
						LevelData lvlData = GetLevelData(currentPack,0);
						if (lvlData != null) {
							currentLevelData = lvlData;
							currentLevelID = 0;
							return true;
						} else {
							return true;
						}
					} else {
						return false;
					}

				} else {
					return false;
				}
				
			} else {
				return false;
			}
			
		} else {
			LevelData lvlData = GetLevelData(currentPack,currentLevelID+1);
			if (lvlData != null) {
				currentLevelData = lvlData;
				currentLevelID++;
				return true;
			} else {
				return true;
			}
		}
	}

	public void SetLevelPack(LevelPackData pack) {
		currentPack = pack;
	}

	public LevelData GetLevelData(LevelPackData pack,int id) {
		// An index outside 0 to Count-1 logs an error and returns null.
		if (id >= 0 && id < pack.levelList.Count) {
			return pack.levelList[id];
		}
		Debug.LogError("No Lvl found!");

		return null;
	}

	public LevelData GetNextLevelData() {
		if (currentLevelID >= 0 && (currentLevelID+1) < currentPack.levelList.Count
			&& (currentLevelID+1) < currentPack.levelLimit) {
			return currentPack.levelList[currentLevelID+1];
		}
		Debug.LogError("No Lvl found!");

		return null;
	}

	public LevelPackData GetLevelPackByName(string name) {
		for (int i=0;i<packDatabase.Count;i++) {
			// The first pack with an exactly equal name wins.
			if (packDatabase[i].packName.Equals (name)) {
				return packDatabase[i];
			}
		}
		return null;
	}

	public LevelPackData GetLevelPackByID(int id) {
		if (id >= 0 && id < packDatabase.Count) {
			return packDatabase[id];
		}
		return null;
	}
}
