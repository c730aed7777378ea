// Stand-in for the game's PlayFab title on the server: its players (display name, user data, read-only data) kept in memory for this run.
using System;
using System.Collections.Generic;

namespace PlayFab
{
    public class PlayFabPlayer
    {
        public string PlayFabId;
        public string DisplayName;
        public Dictionary<string, string> Data = new Dictionary<string, string>();

        /// <summary>
        /// Data only the server's own logic writes; the client reads it.
        /// </summary>
        public Dictionary<string, string> ReadOnlyData = new Dictionary<string, string>();
    }

    public static class PlayFabServer
    {
        /// <summary>
        /// Every player of the title, by PlayFab id.
        /// </summary>
        public static readonly Dictionary<string, PlayFabPlayer> Players = new Dictionary<string, PlayFabPlayer>();

        /// <summary>
        /// The player whose session the client holds; null before a login.
        /// </summary>
        public static PlayFabPlayer CurrentPlayer { get; internal set; }

        static readonly Dictionary<string, string> customIdLinks = new Dictionary<string, string>();

        /// <summary>
        /// Forgets every player and the session.
        /// </summary>
        public static void Reset()
        {
            Players.Clear();
            customIdLinks.Clear();
            CurrentPlayer = null;
        }

        /// <summary>
        /// The player linked to the custom id, made when none is.
        /// </summary>
        internal static PlayFabPlayer LoginWithCustomId(string customId)
        {
            string playFabId;
            if (!customIdLinks.TryGetValue(customId, out playFabId) || !Players.ContainsKey(playFabId))
            {
                PlayFabPlayer player = new PlayFabPlayer();
                player.PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                Players[player.PlayFabId] = player;
                customIdLinks[customId] = player.PlayFabId;
                playFabId = player.PlayFabId;
            }
            CurrentPlayer = Players[playFabId];
            return CurrentPlayer;
        }

        internal static void UnlinkCustomId(string customId)
        {
            customIdLinks.Remove(customId);
        }
    }
}
