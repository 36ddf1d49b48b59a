// Stands in for the Google Analytics V4 plugin (GoogleAnalyticsV4, EventHitBuilder). Nothing is sent:
// each session, screen and event is logged.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession() { Debug.Log("[GoogleAnalyticsV4] StartSession"); }
    public void LogScreen(string title) { Debug.Log("[GoogleAnalyticsV4] LogScreen " + title); }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("[GoogleAnalyticsV4] LogEvent " + builder.category + "/" + builder.action + "/" + builder.label + "/" + builder.value);
    }
}

public class EventHitBuilder
{
    internal string category, action, label;
    internal long value;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
    public EventHitBuilder Validate() { return this; }
}
