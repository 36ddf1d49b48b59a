using UnityEngine;

[System.Serializable]
public class TileData {
	/// <summary>
	/// Values are stored as integers in map files. Changing a number breaks maps that are already
	/// saved.
	/// </summary>
	public enum TileType {
		/// <summary>
		/// Used for a slot that has no preset gem. NOT_REAL (0) is what a blank map holds.
		/// </summary>
		NO_INIT_GEM_SLOT = -1,
		NOT_REAL = 0, //No gem (Placeholder, air, etc...)
		NORMAL_GEM = 1,//Normal
		TIME_GEM = 2,//TIME +10s
		LIGHTNING_GEM_VERTICAL = 3,
		LIGHTNING_GEM_HORIZONTAL = 4,//Horizontal
		BOMB_GEM = 5,//NxN Bomb
		ICE_BOMB_GEM = 6,
		MAGIC_GEM = 7,
		STONE = 8,// Cannot clear drop fall
		MUD = 9,// Cannot drop fall clear
		MONSTER = 10, //Must clear drop fall
		TREASURE = 11, //Must Collect
		LIGHTNING_GEM_DIAGONAL_TOPLEFT = 12,
		LIGHTNING_GEM_DIAGONAL_TOPRIGHT = 13,
		COIN_GEM = 14
	}

	/// <summary>
	/// RANDOM and WILDCARD also sit in the color field, so code that tests colors must allow for
	/// them.
	/// </summary>
	public enum TileColor {
		NONE = 0,
		RED = 1,
		GREEN = 2,
		BLUE = 3,
		ORANGE = 4,
		YELLOW = 5,
		PURPLE = 6,
		WILDCARD = 7,
		RANDOM = 8,
	}

	public TileType tileType;
	public TileColor tileColor;
	public int tileHealth;
	public float tileMiscData;

	public TileData() {
		tileType = TileType.NOT_REAL;
		tileColor = TileColor.NONE;
		tileHealth = 0;
		tileMiscData= 0f;
	}

	/// <summary>
	/// Health defaults to 1, while the parameterless constructor uses 0.
	/// </summary>
	public TileData(TileType type, TileColor color = TileColor.NONE, int health = 1, float miscData = 0) {
		tileType = type;
		tileColor = color;
		tileHealth = health;
		tileMiscData = miscData;
	}
}
