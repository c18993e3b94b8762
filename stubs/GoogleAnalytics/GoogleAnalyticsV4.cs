// Stand-in for Google Analytics' tracker component: records and logs each hit, written from what src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    [NonSerialized]
    public List<EventHitBuilder> events = new List<EventHitBuilder>();

    [NonSerialized]
    public List<string> screens = new List<string>();

    public void LogEvent(EventHitBuilder builder)
    {
        events.Add(builder);
        Debug.Log("Analytics event: " + builder.GetEventCategory() + " / " + builder.GetEventAction() + " / " + builder.GetEventLabel() + " / " + builder.GetEventValue());
    }

    public void LogScreen(string title)
    {
        screens.Add(title);
        Debug.Log("Analytics screen: " + title);
    }
}
