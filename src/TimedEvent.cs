using Sirenix.OdinInspector;
using System;
using UnityEngine;

[System.Serializable]
public class TimedEvent
{
    //Title of the event; used for readability in inspector
    [FoldoutGroup("$eventTitle")]
    [InfoBox("Amount of time until refresh event is called", InfoMessageType.Info)]
    public string eventTitle = "Event Title";

    /// <summary>
    /// The three fields add into one span; for example 1 day, 2 hours and 30 minutes fires 26.5
    /// hours after the start time.
    /// </summary>
    [FoldoutGroup("$eventTitle")]
    public int days;

    [FoldoutGroup("$eventTitle")]
    public int hours;

    [FoldoutGroup("$eventTitle")]
    public int minutes;

    [FoldoutGroup("$eventTitle")]
    public bool repeating = true;

    /// <summary>
    /// Only a repeating event clears this flag.
    /// </summary>
    [FoldoutGroup("$eventTitle")]
    public bool completed;

    //The time the event started; used to measure start with comparison to larger DateTime
    [FoldoutGroup("$eventTitle")]
    [HideInInspector]
    public int eventStartUnix = (int)System.DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
}
