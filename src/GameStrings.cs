using UnityEngine;

// Container class for shared game string constants (not to mention sync).
public static class GameStrings 
{
	// Game core strings.
	public const string GameTitle = "No Chain";

	// Number to gameplay object strings.
	public const string LimitText = "You have ";
	public const string LimitTimeString = " seconds.";
	public const string LimitMoveString = " moves.";
	
	// Objective description strings
	public static readonly string[] ObjectiveStrings = {
		"Backplane",
		"Treasure",
		"Gem Formation",
        "Arcade"
	};
	
	// Objective detail strings
	public static readonly string[] ObjectiveDescriptionStrings = {
		"Clean the board",
		"Collect treasures",
		"Create gem form",
        "Collect the Arcade Star"
	};

	/// Preferences string constants
	// High score string
	public const string KEY_HISCORE = "HiScore";
	// Player level constant
	public const string KEY_STAR = "star_";
	// SFX muted
	public const string KEY_SFX_MUTE = "sfx_mute";
	// BGM muted
	public const string KEY_BGM_MUTE = "bgm_mute";
    /// <summary>
    /// Preference key name; changing any key loses what was stored under the old one.
    /// </summary>
    public const string KEY_THEME_BRIGHT = "theme";
}
