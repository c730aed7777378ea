// Stand-in for Unity Cloud Bug Reporting (Unity.Cloud.BugReporting.Plugin): configuring makes a client and logs it.
using UnityEngine;

namespace Unity.Cloud.BugReporting.Plugin
{
    public class UnityBugReportingClient
    {
    }

    public static class UnityBugReporting
    {
        public static UnityBugReportingClient CurrentClient { get; private set; }

        public static void Configure()
        {
            CurrentClient = new UnityBugReportingClient();
            Debug.Log("[UnityBugReporting] Configured.");
        }
    }
}
