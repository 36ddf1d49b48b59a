/*
 * Profile.ToJSON always returns an empty string, and ProfileManager.Initialize does nothing.
 */
using Utilities;
using MiniJSON;
using UnityEngine;

public class Profile
{
    public string ToJSON()
    {
        string profileData = "";

        return profileData;
    }
}

public class ProfileManager
{
    // Use this for initialization
    public static void Initialize()
    {

    }
}
