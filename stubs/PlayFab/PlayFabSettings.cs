// Stand-in for the PlayFab client SDK's settings: the title id the game sets.
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }
}
