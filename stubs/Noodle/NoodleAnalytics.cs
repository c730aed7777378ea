// Stand-in for the Noodle analytics service: records each event with its parameters in Events, and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Noodle
{
    public class NoodleAnalytics : NoodleSingleton<NoodleAnalytics>
    {
        public class AnalyticsEvent
        {
            public string name;
            public Dictionary<string, string> parameters;
        }

        public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        public void InitializeAnalytics()
        {
            Debug.Log("[NoodleAnalytics] Initialized.");
        }

        public void SubmitNoodleEvent(string eventName)
        {
            SubmitNoodleEventWithParameters(eventName, new Dictionary<string, string>());
        }

        public void SubmitNoodleEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            AnalyticsEvent e = new AnalyticsEvent();
            e.name = eventName;
            e.parameters = parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>();
            Events.Add(e);

            string text = "[NoodleAnalytics] " + eventName;
            foreach (KeyValuePair<string, string> pair in e.parameters)
            {
                text += " " + pair.Key + "=" + pair.Value;
            }
            Debug.Log(text);
        }
    }
}
