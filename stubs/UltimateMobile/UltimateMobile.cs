// Stands in for the Ultimate Mobile plugin (SA_Singleton, UM_GameServiceManager, UM_NotificationController,
// UM_ShareUtility). No platform services: connect succeeds on the next frame, achievements, scores,
// notifications and shares are kept or logged. Its enums in src (AN_, GK_, GP_) stay there.
using System;
using System.Collections.Generic;
using UnityEngine;

// One instance of T, made on first use on its own object that survives scene loads.
public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}

public enum UM_ConnectionState { DISCONNECTED, CONNECTING, CONNECTED }

public class UM_PlayerTemplate
{
    /// <summary>
    /// Always "Player" here, where the platform supplies the signed-in player's name.
    /// </summary>
    public string Name = "Player";
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected, OnPlayerDisconnected;

    public UM_ConnectionState ConnectionSate { get; private set; }
    public readonly UM_PlayerTemplate Player = new UM_PlayerTemplate();
    public readonly List<string> UnlockedAchievements = new List<string>();
    public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

    public void Connect()
    {
        Debug.Log("[UM_GameServiceManager] Connect");
        if (ConnectionSate == UM_ConnectionState.DISCONNECTED) ConnectionSate = UM_ConnectionState.CONNECTING;
    }

    // The platform answers after the call returns, as the game subscribes right after Connect.
    void Update()
    {
        if (ConnectionSate != UM_ConnectionState.CONNECTING) return;
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Debug.Log("[UM_GameServiceManager] Connected");
        if (OnPlayerConnected != null) OnPlayerConnected();
    }

    public void Disconnect()
    {
        Debug.Log("[UM_GameServiceManager] Disconnect");
        ConnectionSate = UM_ConnectionState.DISCONNECTED;
        if (OnPlayerDisconnected != null) OnPlayerDisconnected();
    }

    public void ShowAchievementsUI() { Debug.Log("[UM_GameServiceManager] ShowAchievementsUI"); }
    public void ShowLeaderBoardsUI() { Debug.Log("[UM_GameServiceManager] ShowLeaderBoardsUI"); }
    public void ShowLeaderBoardUI(string leaderboardId) { Debug.Log("[UM_GameServiceManager] ShowLeaderBoardUI " + leaderboardId); }

    public void UnlockAchievement(string id)
    {
        Debug.Log("[UM_GameServiceManager] UnlockAchievement " + id);
        if (!UnlockedAchievements.Contains(id)) UnlockedAchievements.Add(id);
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        Debug.Log("[UM_GameServiceManager] SubmitScore " + leaderboardId + " " + score);
        long best;
        if (!Scores.TryGetValue(leaderboardId, out best) || score > best) Scores[leaderboardId] = score;
    }
}

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
    public readonly List<string> Scheduled = new List<string>();

    public void CancelAllLocalNotifications()
    {
        Debug.Log("[UM_NotificationController] CancelAllLocalNotifications");
        Scheduled.Clear();
    }

    /// <summary>
    /// Nothing is ever delivered here, where the plugin hands the notification to the device to
    /// show after seconds. The returned id is the list's new count, so ids start again at 1 after
    /// CancelAllLocalNotifications.
    /// </summary>
    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        Debug.Log("[UM_NotificationController] ScheduleLocalNotification in " + seconds + "s: " + title + ": " + message);
        Scheduled.Add(message);
        return Scheduled.Count;
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Debug.Log("[UM_ShareUtility] ShareMedia " + caption + ": " + message);
    }
}
