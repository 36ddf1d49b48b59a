// Stands in for the Supersonic ads SDK (rewarded video). No ads: the video is always available, and a
// shown video reports opened, start, end, rewarded and closed on the next frame, as the SDK's callbacks
// arrive after the call returns. Each call is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Supersonic
{
    public static class Agent
    {
        public static int VideosShown;

        public static void start() { Debug.Log("[Supersonic] start"); }
        public static void reportAppStarted() { Debug.Log("[Supersonic] reportAppStarted"); }
        public static void onPause() { Debug.Log("[Supersonic] onPause"); }
        public static void onResume() { Debug.Log("[Supersonic] onResume"); }

        public static void initRewardedVideo(string appKey, string userId)
        {
            Debug.Log("[Supersonic] initRewardedVideo " + appKey + " " + userId);
            SupersonicEvents.Later(() => SupersonicEvents.Raise(SupersonicEvents.onRewardedVideoInitSuccessEvent));
        }

        public static bool isRewardedVideoAvailable()
        {
            Debug.Log("[Supersonic] isRewardedVideoAvailable true");
            return true;
        }

        public static void showRewardedVideo()
        {
            Debug.Log("[Supersonic] showRewardedVideo");
            VideosShown++;
            SupersonicEvents.Later(() =>
            {
                SupersonicEvents.Raise(SupersonicEvents.onRewardedVideoAdOpenedEvent);
                SupersonicEvents.Raise(SupersonicEvents.onVideoStartEvent);
                SupersonicEvents.Raise(SupersonicEvents.onVideoEndEvent);
                Debug.Log("[Supersonic] rewarded");
                if (SupersonicEvents.onRewardedVideoAdRewardedEvent != null)
                    SupersonicEvents.onRewardedVideoAdRewardedEvent(new SupersonicPlacement());
                SupersonicEvents.Raise(SupersonicEvents.onRewardedVideoAdClosedEvent);
            });
        }
    }

    public class SupersonicConfig
    {
        public static readonly SupersonicConfig Instance = new SupersonicConfig();

        public void setClientSideCallbacks(bool status) { Debug.Log("[Supersonic] setClientSideCallbacks " + status); }
    }

    public class SupersonicError
    {
        /// <summary>
        /// Always code 0 and an empty description here, where the SDK reports the failure's own
        /// code and text.
        /// </summary>
        public int getCode() { return 0; }
        public string getDescription() { return ""; }
    }

    public class SupersonicPlacement
    {
        /// <summary>
        /// A fixed 1 and "reward" whatever the placement, where the SDK gives the amount and name
        /// set up for it.
        /// </summary>
        public int getRewardAmount() { return 1; }
        public string getRewardName() { return "reward"; }
    }

    // Holds the subscribed events and runs the SDK's late callbacks from a hidden object's Update.
    public class SupersonicEvents : MonoBehaviour
    {
        public static Action onRewardedVideoInitSuccessEvent, onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent,
            onVideoStartEvent, onVideoEndEvent;
        public static Action<SupersonicError> onRewardedVideoInitFailEvent;
        public static Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
        /// <summary>
        /// Never raised here, whereas the SDK raises it when video availability changes.
        /// </summary>
        public static Action<bool> onVideoAvailabilityChangedEvent;

        static SupersonicEvents runner;
        static readonly Queue<Action> pending = new Queue<Action>();

        internal static void Later(Action action)
        {
            if (runner == null)
            {
                runner = new GameObject("SupersonicEvents").AddComponent<SupersonicEvents>();
                DontDestroyOnLoad(runner.gameObject);
            }
            pending.Enqueue(action);
        }

        internal static void Raise(Action e)
        {
            if (e != null) e();
        }

        void Update()
        {
            while (pending.Count > 0) pending.Dequeue()();
        }
    }
}
