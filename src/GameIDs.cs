using UnityEngine;

// Container class for shared game constants (not to mention sync).
public static class GameIDs {

	/// <summary>
	/// Not const, so it can be reassigned at runtime.
	/// </summary>
	public static string HOLDER_STRING = "PLACE_HOLDER";

    public class Achievements
    {
        public const string ANAME = "PLACEHOLDER";
    }
}
