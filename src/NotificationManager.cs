/*
 * Resets the reminder schedule on each start. Start cancels every pending local notification and
 * then schedules five reminders titled with the product name. Debug builds add a sixth reminder
 * with a delay of 1.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour {

    public static NotificationManager Instance;

    void Awake() {
        Instance = this;
    }


	// Use this for initialization
	void Start () {
        SA_Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
        if (GameConsts.DEBUG_MODE)
        {
            SA_Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, "It's puzzling time!", 1);
        }
        // The delays are in seconds: 60 * 60 * 24 = 86400 is one day, so the reminders fire after
        // 1, 3, 5, 10 and 30 days.
        SA_Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, "It's puzzling time!", 60 * 60 * 24);
        SA_Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, "Busy working? I need you for all these puzzles!", 60 * 60 * 24 * 3);
        SA_Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, "Busy working? I need you for all these puzzles!", 60 * 60 * 24 * 5);
        SA_Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, "I miss you! Let's go back and solve puzzle together <3", 60 * 60 * 24 * 10);
        SA_Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, "Almost a month now, have you forgotten me?", 60 * 60 * 24 * 30);
    }
	
}
