/*
 * Calls the base monitor's Trigger when the framerate stays below MinimumFramerate for longer than
 * MaximumDurationInSeconds; any frame at or above it resets the timer.
 */
using UnityEngine;

public class FramerateMonitor : BugReportingMonitor
{
    float duration;

    public float MaximumDurationInSeconds = 10;
    public float MinimumFramerate = 15;

    void Update()
    {
        var deltaTime = Time.deltaTime;
        var curFramerate = (1 / deltaTime);
        if (curFramerate < MinimumFramerate)
        {
            duration += deltaTime;
        }
        else
        {
            duration = 0;
        }
        if (duration > MaximumDurationInSeconds)
        {
            duration = 0;
            Trigger();
        }
    }
}
