/*
 * Stores per-level progress as key-value preferences, with each key built from the level name plus
 * a fixed suffix. GetSavedData reads all four values into one SavedData object, giving zero or
 * false for anything never saved.
 */
using UnityEngine;
using Utilities;
using PlayerPrefs = Utilities.PlayerPrefs;


public class SavedData
{
    public int highscore = 0;
    public int star = 0;
    public bool completed = false;
    public bool unlocked = false;
}

public class SavingManager : MonoBehaviour {

    public const string STAR_SUFFIX = "_star";
    public const string SCORE_SUFFIX = "_score";
    public const string COMPLETED_SUFFIX = "_completed";
    public const string UNLOCKED_SUFFIX = "_unlocked";

    /// <summary>
    /// For a level named L, the star count lives under "L_star", and score, completed and unlocked
    /// follow the same pattern.
    /// </summary>
    public void SaveLevelStar(string name, int star)
    {
        PlayerPrefs.SetInt(name + STAR_SUFFIX, star);
    }

    public void SaveLevelScore(string name, int score)
    {
        PlayerPrefs.SetInt(name + SCORE_SUFFIX, score);
    }

    public void SetLevelCompleted(string name, bool completed)
    {
        PlayerPrefs.SetBool(name + COMPLETED_SUFFIX, completed);
    }

    public void SetLevelUnlocked(string name, bool unlocked)
    {
        PlayerPrefs.SetBool(name + UNLOCKED_SUFFIX, unlocked);
    }

    public int GetLevelStar(string name)
    {
        return PlayerPrefs.GetInt(name + STAR_SUFFIX, 0);
    }

    public int GetLevelScore(string name)
    {
        return PlayerPrefs.GetInt(name + SCORE_SUFFIX, 0);
    }


    public bool GetLevelCompleted(string name)
    {
        return PlayerPrefs.GetBool(name + COMPLETED_SUFFIX, false);
    }

    public bool GetLevelUnlocked(string name)
    {
        return PlayerPrefs.GetBool(name + UNLOCKED_SUFFIX, false);
    }

    public SavedData GetSavedData(string name)
    {
        SavedData sav = new SavedData();
        sav.highscore = GetLevelScore(name);
        sav.star = GetLevelStar(name);
        sav.completed = GetLevelCompleted(name);
        sav.unlocked = GetLevelUnlocked(name);

        return sav;
    }
}
