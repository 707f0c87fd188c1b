// Stand-in for the GoogleAnalyticsV4 plug-in: an analytics service is not reached; the events are
// recorded.
using System.Collections.Generic;

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
    public List<string> events = new List<string>();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        events.Add(eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }
}
