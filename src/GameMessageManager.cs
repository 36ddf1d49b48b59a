/*
 * Spawns on-screen feedback. Generic messages are forwarded to their own Activate, which also
 * supplies how long they run. Point bubbles and taunts are created fresh from their prefabs on
 * each call.
 */
using UnityEngine;

public class GameMessageManager : MonoBehaviour {

    public MessageBonusTime messageBonusTime;
    public PointBubble pointBubblePrefab;
    public TauntMessage tauntMessagePrefab;

    #region Message flows
    public float ShowMessage(IGameMessage message) {
        float duration = 0;
        duration = message.Activate();
        return duration;
    }
    #endregion

    #region Point Popup

    /// <summary>
    /// Each call instantiates a new bubble; its position is set before ShowPointBubble receives the
    /// same position.
    /// </summary>
    public void ShowPointBubble(int number, Vector3 position) {
        PointBubble pointPopup = Instantiate(pointBubblePrefab);
        pointPopup.transform.position = position;
        pointPopup.ShowPointBubble(number, position);
    }
    public void ShowPointBubble(string form, int number, Vector3 position) {
        PointBubble pointPopup = Instantiate(pointBubblePrefab);
        pointPopup.transform.position = position;
        pointPopup.ShowPointBubble(form, number, position);
    }

    public void ShowTaunt(TauntMessage.Taunt t) {
        TauntMessage taunt = Instantiate(tauntMessagePrefab);
        // Taunts always appear at the origin, with z set to -10.
        taunt.ShowTaunt(t, new Vector3(0, 0, -10));
    }

    #endregion
}
