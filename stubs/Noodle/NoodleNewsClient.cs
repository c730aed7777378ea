// Stand-in for the Noodle News client (cross-promotion server): starts a session, logs creatives and more-games, keeps a support id.
using System;
using UnityEngine;

namespace Noodle
{
    public static class NoodleNewsClient
    {
        /// <summary>
        /// Raised before a creative shows; the argument says whether sound should be muted.
        /// </summary>
        public static event Action<bool> OnWillShowCreative;

        /// <summary>
        /// Raised when a creative closes; the argument says whether the player tapped it.
        /// </summary>
        public static event Action<bool> OnDidDismissCreative;

        const string SupportIdKey = "NoodleNewsClient.SupportIdentifier";

        static bool debugLogging;

        public static bool IsSessionStarted;
        public static int CreativesShown;
        public static int MoreGamesShown;

        public static void SetDebugLoggingEnabled(bool enabled)
        {
            debugLogging = enabled;
        }

        public static void StartSession(string store, bool trackingOptOut)
        {
            IsSessionStarted = true;
            Debug.Log("[NoodleNewsClient] Session started, store: " + store + ", tracking opt-out: " + trackingOptOut);
        }

        /// <summary>
        /// Shows a creative, which the player closes at once without tapping it.
        /// </summary>
        public static void ShowCreative()
        {
            if (!IsSessionStarted)
            {
                Debug.Log("[NoodleNewsClient] No session, no creative.");
                return;
            }

            CreativesShown++;
            Debug.Log("[NoodleNewsClient] Creative shown.");
            if (OnWillShowCreative != null)
            {
                OnWillShowCreative(false);
            }
            if (OnDidDismissCreative != null)
            {
                OnDidDismissCreative(false);
            }
        }

        public static void ShowMoreGames()
        {
            MoreGamesShown++;
            Debug.Log("[NoodleNewsClient] More games shown.");
        }

        /// <summary>
        /// The id made on first use and kept in PlayerPrefs.
        /// </summary>
        public static string GetSupportIdentifier()
        {
            string id = PlayerPrefs.GetString(SupportIdKey, string.Empty);
            if (id == string.Empty)
            {
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(SupportIdKey, id);
                PlayerPrefs.Save();
            }
            if (debugLogging)
            {
                Debug.Log("[NoodleNewsClient] Support id: " + id);
            }
            return id;
        }
    }
}
