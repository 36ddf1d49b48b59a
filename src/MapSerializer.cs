/*
 * Converts MapData to and from a four-line text format: game settings, 80 grid cells, 80
 * predefined gems and the objectives. Entries on each line are tab-separated, and the fields of
 * each entry are comma-separated. In map-editor mode, files are written and read as .txt under
 * Outputs/Maps/; otherwise maps load as Unity TextAssets from Resources. Any failure while reading
 * yields a blank map from ResetMapData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class MapSerializer {

	//OUT PUT
	private const string MAP_DATA_OUTPUT_DIR = "Outputs/";
	private const string MAP_SUBDIR = "Maps/";

	public MapSerializer(){}

	/// <summary>
	/// Serializes the map data into file. Note that it only write to Ouputs/ (only in editor otherwise crash!)
	/// </summary>
	public static void SerializeMapData (string filename, MapData data) {

		// Needs at least 7 GameSetting entries and 80 grid and gem entries. With fewer it throws,
		// since nothing here catches.
		string[] lineData = new string[4];

		//GameSetting
		string Line0 = string.Empty;
		for (int i = 0; i < 7; i++) {
			Line0 += data.GameSetting[i] + "\t";
		}
		// Drops the trailing tab; each line below is trimmed the same way.
		Line0 = Line0.Remove(Line0.Length - 1);

		//GridTypeMap
		string Line1 = string.Empty;
		for (int i = 0; i < 80; i++) {
			GridData gData = data.GridTypeMap[i];
			Line1 += (int)(gData.gridType) + ",";
			Line1 += (int)(gData.gridModType) + ",";
			Line1 += gData.gridModData + ",";
			Line1 += (int)gData.gridPassiveModType + ",";
			// Each cell becomes five comma-separated ints, for example 1,0,0,0,0.
			Line1 += gData.gridPassiveModData;
			Line1 += "\t";
		}
		Line1 = Line1.Remove(Line1.Length - 1);

		//PredefinedGems
		string Line2 = string.Empty;
		for (int i = 0; i < 80; i++) {
			TileData tData = data.PredefinedGems[i];
			Line2 += (int)tData.tileType + ",";
			Line2 += (int)tData.tileColor + ",";
			// Only type, color and health are written; tileMiscData is not saved.
			Line2 += tData.tileHealth;
			Line2 += "\t";
		}
		Line2 = Line2.Remove(Line2.Length - 1);

		//ObjectiveList
		string Line3 = string.Empty;
		for (int i = 0; i < data.ObjectiveList.Count; i++) {
			Objective o = data.ObjectiveList[i];
			Line3 += (int)o.objectiveType + ",";
			if (o.objectiveArgs.Count > 0) {
				for (int j = 0; j < o.objectiveArgs.Count; j++) {
					Line3 += o.objectiveArgs[j] + ",";
				}
			}
			// Removes the trailing comma. Type 1 with args 3 and 5 gives 1,3,5, and with no args
			// it gives 1.
			Line3 = Line3.Remove(Line3.Length - 1);
			Line3 += "\t";
		}
		// With no objectives the line stays empty, so there is nothing to trim.
		if (Line3.Length > 0) {
			Line3 = Line3.Remove(Line3.Length - 1);
		}

		lineData[0] = Line0;
		lineData[1] = Line1;
		lineData[2] = Line2;
		lineData[3] = Line3;

		File.WriteAllLines(filename + ".txt", lineData);
	}

	public static MapData DeSerializeObject (string filename) {
		try {
			string[] allLines = new string[4];
			
			if (GameConsts.MAP_EDITOR) {
				if (!File.Exists(filename + ".txt")) {
					return new MapData().ResetMapData();
				}
				allLines = File.ReadAllLines(filename + ".txt");
			} else {
				TextAsset t = (TextAsset)Resources.Load(filename, typeof(TextAsset));

				
				// Splitting on CR and LF with empty entries removed copes with both line-ending
				// styles and drops blank lines.
				allLines = t.ToString().Split(new char[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
			}

			return MapDataFromString(allLines[0], allLines[1], allLines[2], allLines[3]);
			
	    } catch {
			// Any exception, such as a missing asset or a short line, falls back to a blank map.
			return new MapData().ResetMapData();
	    }
	}

	//Abstraction of data parser
	private static MapData MapDataFromString(string gSettingStr, string gridStr, string gemStr, string objStr) {
		MapData ret = new MapData();
		ret.ResetMapData();

		// A null separator splits on whitespace, so the tabs between entries work and empty
		// entries are dropped.
		string[] gSetting = gSettingStr.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string[] gridLines = gridStr.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string[] gemLines = gemStr.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string[] objLines = objStr.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < gSetting.GetLength(0); i++) {
			ret.GameSetting.Add(QuickIntCast(gSetting[i]));
		}

		// The grid and gem objects made by ResetMapData are filled in place. With fewer than 80
		// entries this throws into the caller's catch.
		for (int i = 0; i < 80; i++) {
			string[] tokens = gridLines[i].Split(',');
			GridData g = ret.GridTypeMap[i];
			g.gridType = (GridData.GridType)QuickIntCast(tokens[0]);
			g.gridModType = (GridData.GridModType)QuickIntCast(tokens[1]);
			g.gridModData = QuickIntCast(tokens[2]);
			g.gridPassiveModType = (GridData.GridPassiveModType)QuickIntCast(tokens[3]);
			g.gridPassiveModData = QuickIntCast(tokens[4]);

			tokens = gemLines[i].Split(',');
			TileData t = ret.PredefinedGems[i];
			t.tileType = (TileData.TileType)QuickIntCast(tokens[0]);
			t.tileColor = (TileData.TileColor)QuickIntCast(tokens[1]);
			t.tileHealth = QuickIntCast(tokens[2]);
		}

		for (int i = 0; i < objLines.GetLength(0); i++) {
			string[] tokens = objLines[i].Split(',');
			Objective o = new Objective();
			o.objectiveType = (Objective.ObjectiveType)QuickIntCast(tokens[0]);
			o.objectiveArgs = new List<int>();
			// Tokens after the first become arguments, so 2,4,7 gives type 2 with args 4 and 7.
			for (int j = 1; j < tokens.GetLength(0); j++) {
				o.objectiveArgs.Add(QuickIntCast(tokens[j]));
			}

			ret.ObjectiveList.Add(o);
		}

		return ret;
	}

	/// <summary>
	/// Gets the map dir for current platform.
	/// </summary>
	/// <returns>The map path.</returns>
	/// <param name="name">Name.</param>
	public static string GetMapDir(string name) {
		// Editor mode returns Outputs/Maps/ plus the name, creating the directory first; otherwise
		// it returns Maps/ plus the name.
		string dir = string.Empty;
		if (GameConsts.MAP_EDITOR) {
			dir = MAP_DATA_OUTPUT_DIR + MAP_SUBDIR;
			if (!Directory.Exists(dir)) {
				Directory.CreateDirectory(dir);
			}
		} else {
			dir = MAP_SUBDIR;
		}
		
		return dir + name;
	}

	//parse string to int
	private static int QuickIntCast(string input) {
		// Text that won't parse, such as "x", gives 0, because TryParse leaves its out value at 0
		// on failure.
		int ret = 0;
		int.TryParse(input, out ret);
		return ret;
	}
}
