/*
 * Wraps the rewarded-video SDK. Start subscribes to its events, starts the agent and initialises
 * rewarded video, using the device identifier as the user id. ShowVideoAd starts playback and
 * stores the caller's callback in finishActionQueue; the rewarded event then runs that callback
 * once and clears it. Availability changes go straight to the free-coin video button, and app
 * pause and resume are forwarded to the agent. SetDebugText has an empty body, so the remaining
 * callbacks have no effect.
 */
using System;
using UnityEngine;
using Supersonic;

public class AdsVideoManager : MonoBehaviour
{
    public Action finishActionQueue;
    private string uniqueUserId = String.Empty;
    private string appKey = "YOUR_SUPERSONIC_APP_KEY";

    [SerializeField]
    void Start()
    {
        // Handlers are attached before the agent starts and initialises, so they are already in
        // place for events raised by that setup.
        SetEvent();
        uniqueUserId = SystemInfo.deviceUniqueIdentifier;
        SetDebugText("Supersonic.Agent.start");
        Agent.start();

        Agent.reportAppStarted();

        SupersonicConfig.Instance.setClientSideCallbacks(true);

        Agent.initRewardedVideo(appKey, uniqueUserId);
        
    }

    public void SetDebugText(string text)
    {
    }

    void SetEvent()
    {
        //Rewarded Video Events
        SupersonicEvents.onRewardedVideoInitSuccessEvent 			+= RewardedVideoInitSuccessEvent;
		SupersonicEvents.onRewardedVideoInitFailEvent				+= RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdOpenedEvent 				+= RewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent 			+= RewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent 				+= RewardedVideoAdClosedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent 			+= VideoAvailabilityChangedEvent;
		SupersonicEvents.onVideoStartEvent 							+= VideoStartEvent;
        SupersonicEvents.onVideoEndEvent 							+= VideoEndEvent;
    }

    void OnApplicationPause(bool isPaused)
    {

        // Forwards Unity's pause state so the agent can suspend and resume its work.
        if (isPaused)
            Agent.onPause();
        else
            Agent.onResume();
    }

    public bool IsVideoAvailable()
    {        
        return Agent.isRewardedVideoAvailable();
    }

    public void ShowVideoAd(Action finishAdAction)
    {        
        Agent.showRewardedVideo();
        // A second call before a reward arrives replaces the pending callback rather than queuing
        // both.
        finishActionQueue = finishAdAction;
    }

    #region Rewarded Video Callbacks
    void RewardedVideoInitSuccessEvent()
    {
        SetDebugText("I got RewardedVideoInitSuccessEvent");
    }

    void VideoAvailabilityChangedEvent(bool canShowAd)
    {
        // The free-coin video button's enabled state follows the SDK's availability flag directly.
        GamePopupManager.Instance.popupGetCoin.getCoinController.getCoinVideo.SetEnable(canShowAd);
    }

    void RewardedVideoInitFailEvent(SupersonicError error)
    {
        SetDebugText("I got RewardedVideoInitFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }

    void RewardedVideoAdOpenedEvent()
    {
        SetDebugText("I got RewardedVideoAdOpenedEvent");
    }

    void RewardedVideoAdRewardedEvent (SupersonicPlacement ssp)
    {
        SetDebugText( "I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName() );
        // Runs the pending reward callback and then clears it, so a later reward event cannot
        // grant the same reward again.
        finishActionQueue();
        finishActionQueue = null;
    }

    void RewardedVideoAdClosedEvent()
    {
        SetDebugText("I got RewardedVideoAdClosedEvent");
    }

    void VideoStartEvent()
    {
       SetDebugText( "I got VideoStartEvent");
    }

    void VideoEndEvent()
    {
        SetDebugText( "I got VideoEndEvent");
    }
    #endregion

}
