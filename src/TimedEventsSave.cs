using System.Collections.Generic;

/// <summary>
/// All timed events, saved and loaded as one JSON file by TimedEventsManager.
/// </summary>
[System.Serializable]
public class TimedEventsSave
{
    public List<TimedEvent> allEvents = new List<TimedEvent>();
}
