// Stand-in for the PlayFab client SDK's error type and the error codes this stand-in answers with.
using System.Collections.Generic;

namespace PlayFab
{
    /// <summary>
    /// The SDK's enum has many more codes than these two.
    /// </summary>
    public enum PlayFabErrorCode
    {
        NotLoggedIn,
        CloudScriptNotFound
    }

    public class PlayFabError
    {
        public string ApiEndpoint;
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;

        public string GenerateErrorReport()
        {
            string report = ApiEndpoint + ": " + ErrorMessage;
            if (ErrorDetails != null)
            {
                foreach (KeyValuePair<string, List<string>> pair in ErrorDetails)
                {
                    report += "\n" + pair.Key + ": " + string.Join(", ", pair.Value);
                }
            }
            return report;
        }
    }
}
