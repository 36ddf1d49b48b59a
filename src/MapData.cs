/*
 * Holds one level's layout and settings in four lists: integer settings, grid cells, predefined
 * gems and objectives. The accessors read fixed GameSetting slots: 0 is the mode, 1 the limit
 * type, 2 the limit count, 3 the gem color count, and 4 onward the star requirements. They catch
 * any exception to return a default, and failed writes are dropped silently.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

/// <summary>
/// Map Data container of sort
/// </summary>
[Serializable]
public class MapData {

	//Game starting setting
	public enum GameMode {
		Challenge = 0,
		Rush = 1
	}


	public enum LimitMode {
		Time = 0,
		Move = 1
	}

	/// <summary>
	/// Read and written by slot index; MapSerializer writes exactly the first seven entries.
	/// </summary>
	public List<int> GameSetting;
	public List<GridData> GridTypeMap;
	public List<TileData> PredefinedGems; //Directly load in
	public List<Objective> ObjectiveList;

	//Constructors
	public MapData() {
		this.GameSetting = new List<int>();
		// Only the capacity is set to 80. These lists stay empty until ResetMapData fills in 80
		// default cells and 80 default gems.
		this.GridTypeMap = new List<GridData>(80);
		this.PredefinedGems = new List<TileData>(80);
		this.ObjectiveList = new List<Objective>();
	}

	//Constructors
	public MapData(SerializationInfo info, StreamingContext ctxt) {
		// Reads the four lists under the same keys that GetObjectData writes.
		this.GameSetting = (List<int>)info.GetValue("GameSetting", typeof(List<int>));
		this.GridTypeMap = (List<GridData>)info.GetValue("GridTypeMap", typeof(List<GridData>));
		this.PredefinedGems = (List<TileData>)info.GetValue("PredefinedGems", typeof(List<TileData>));
		this.ObjectiveList = (List<Objective>)info.GetValue("ObjectiveList", typeof(List<Objective>));
	}

	/// <summary>
	/// Leaves GameSetting empty, so every Set accessor does nothing and every Get returns its
	/// default until settings are added. Returns this so calls can be chained.
	/// </summary>
	public MapData ResetMapData() {
		this.GameSetting = new List<int>();
		this.GridTypeMap = new List<GridData>(80);
		this.PredefinedGems = new List<TileData>(80);
		for (int i = 0; i < 80; i++) {
			this.GridTypeMap.Add(new GridData());
			this.PredefinedGems.Add(new TileData());
		}
		
		this.ObjectiveList = new List<Objective>();
		
		return this;
	}
	
	public void LoadMapData(List<int> gSetting, List<GridData> gData, List<TileData> tData, List<Objective> oData) {
		this.GameSetting = gSetting;
		this.GridTypeMap = gData;
		this.PredefinedGems = tData;
		this.ObjectiveList = oData;
	}

	public GameMode GetGameMode() {
		try {
			return (GameMode)this.GameSetting[0];
		} catch {
			return GameMode.Challenge;
		}
	}

	public void SetGameMode(GameMode m) {
		try {
			GameSetting[0] = (int)m;
		} catch {}
	}

	/// <summary>
	/// The requirement for starLevel sits at index starLevel + 4, so star level 2 reads slot 6. A
	/// level out of range returns 0.
	/// </summary>
	public int GetStarRequire(int starLevel) {
		try {
			return GameSetting[starLevel + 4];
		} catch {
			return 0;
		}	
	}

	public void SetStarRequire(int starLevel, int requirement) {
		try {
			GameSetting[starLevel + 4] = requirement;
		} catch {}	
	}

	public LimitMode GetLimitType() {
		try {
			return (LimitMode)GameSetting[1];
		} catch {
			return LimitMode.Time;
		}
	}
	
	public void SetLimitType(LimitMode mode) {
		try {
			GameSetting[1] = (int)mode;
		} catch {}
	}

	public int GetLimitCount() {
		try {
			return GameSetting[2];
		} catch {
			return 0;
		}
	}

	public void SetLimitCount(int count) {
		try {
			GameSetting[2] = count;
		} catch {}
	}

	/// <summary>
	/// A stored value below 2 reads as 6, and SetMaxGemType ignores any value below 2.
	/// </summary>
	public int GetMaxGemType() {
		try {
			if (GameSetting[3] < 2) {
			    return 6;
			}
			return GameSetting[3];
		} catch {
			return 6;
		}
	}

	public void SetMaxGemType(int gemTypes) {
		try {
			if (gemTypes >= 2) {
				GameSetting[3] = gemTypes;
			}
		} catch {}
	}

	public Objective.ObjectiveType GetSubObjectiveType() {
		try {
			return ObjectiveList[0].objectiveType;
		} catch {
			return Objective.ObjectiveType.BackplaneDestroy;
		}
	}
	
	/// <summary>
	/// Returns the first objective's own list, not a copy, so changes made by the caller alter the
	/// map. An empty objective list yields a new empty list.
	/// </summary>
	public List<int> GetSubObjectiveArguments() {
		try {
			return ObjectiveList[0].objectiveArgs;
		} catch {
			return new List<int>();
		}
	}

	public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
		info.AddValue("GameSetting", this.GameSetting);
		info.AddValue("GridTypeMap", this.GridTypeMap);
		info.AddValue("PredefinedGems", this.PredefinedGems);
		info.AddValue("ObjectiveList", this.ObjectiveList);
	}
}
