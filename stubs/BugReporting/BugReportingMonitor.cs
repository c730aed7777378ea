// Stand-in for Unity Cloud Bug Reporting's monitor base class (global namespace, as FramerateMonitor names it): Trigger logs.
using UnityEngine;

public class BugReportingMonitor : MonoBehaviour
{
    public void Trigger()
    {
        Debug.Log("[BugReportingMonitor] " + GetType().Name + " triggered a bug report.");
    }
}
