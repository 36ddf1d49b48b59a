using System;
using UnityEngine;

/// <summary>
/// Wraps UM_GameServiceManager. Each platform call is made only while the state is CONNECTED, and
/// is otherwise dropped or replaced by a login attempt.
/// </summary>
public class GameServicesManager : MonoBehaviour {

    //Ide ird belul a LeaderBoard ID-kat, hogyha szeretnel nekik
	public const string LEADERBOARD_CHALLENGE_LEVEL_ID = "challenge_level";
	public const string LEADERBOARD_RUSH_SCORE_ID = "rush_high_score";
	
    public GameServicesManager()
	{
		
	}

	public void StartServices()
	{
		// Logs in automatically only if the saved flag, written by the connect and disconnect
		// handlers, shows that the last session ended connected.
		if (Utilities.PlayerPrefs.GetBool("PlayerConnected", false)) 
		{
			Login ();
		}
	}
	
	public void Login()
	{

        //A nativ service-re vonatkozo bejelentkezes
		SA_Singleton<UM_GameServiceManager>.Instance.Connect();

        //A sikeres bejelentkezes event-je
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;

        //A sikertelen bejelentkezes event-je
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        
	}
	
	public void Logout()
	{

        //nativ service-bol kiloggolas
		SA_Singleton<UM_GameServiceManager>.Instance.Disconnect();
	}
	
	public void ShowAchievementWindow(){
		
		// When offline, this method subscribes itself to OnPlayerConnected so the window opens
		// after login. The connected branch removes that subscription, so the window opens once
		// per request. Removing an absent handler does nothing.
		if (SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) 
		{

            //ha be van jelentkezve az ember, akkor a kepernyot meg fogja nyitni, 
            //viszont ez a fuggveny csak 1x fog lefutni
			SA_Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();

            //ezzel meg visszarakjuk, hogy a kovetkezo alkalommal is le fusson, 
            //mert ez egy olyan (actionnek vagy tudom is en mit nevezzunk), aminek a vegen 
            //itt kiszedtuk a sorbol
            UM_GameServiceManager.OnPlayerConnected -= ShowAchievementWindow;
			
		} else {
			//Bejelentkezesi proba, ha esetleg eddig nem lett volna
			try
			{
                //meghivjuk a Login-t
				Login();

                //visszarakjuk magunktol a queue-ba
                UM_GameServiceManager.OnPlayerConnected += ShowAchievementWindow;
			}
			catch(Exception)
			{
			}
		}
	}
	
	public void ShowLeaderboardsWindow()
	{
		
		if (SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) 
		{
			SA_Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardsUI();
			UM_GameServiceManager.OnPlayerConnected -= ShowLeaderboardsWindow;
		} else {
			//Bejelentkezesi proba, ha esetleg eddig nem lett volna
			
			try
			{
				Login();
				UM_GameServiceManager.OnPlayerConnected += ShowLeaderboardsWindow;
			}
			catch(Exception)
			{
			}
		}
	}

	/// <summary>
	/// Unlike the two methods above, this one does not reopen after login, so the caller must call
	/// it again.
	/// </summary>
	public void ShowLeaderboardWindow(string id)
	{
		if (SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) 
		{
			SA_Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(id);
		} else {
			Login();
		}			
	}

    public string GetPlayerName()
    {
        if (SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) 
        {
            return SA_Singleton<UM_GameServiceManager>.Instance.Player.Name;
        } else
        {
            return "Guest";
        }        
    }
	
		
	public void UnlockAchievement(string id) 
	{
		if (SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) 
		{
			SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(id);
		}
	}
	
	/// <summary>
	/// Scores submitted while disconnected are not kept.
	/// </summary>
	public void SubmitHighScore(string leaderBoardID, long score) 
	{
		if (SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) 
		{
			SA_Singleton<UM_GameServiceManager>.Instance.SubmitScore(leaderBoardID, score);
		}
	}
	
	
	private void OnPlayerConnected() 
	{
		Debug.Log("Player Connected");
		
		Utilities.PlayerPrefs.SetBool("PlayerConnected", true);
		Utilities.PlayerPrefs.Flush();
	}
	
	private void OnPlayerDisconnected() 
	{
		Debug.Log("Player Disconnected");
		
		Utilities.PlayerPrefs.SetBool("PlayerConnected", false);
		Utilities.PlayerPrefs.Flush();
	}
	
	
}
