// Stand-in for the PlayFab client SDK's API: answers at once from the in-memory title (PlayFabServer); CloudScript functions do not exist there.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static bool IsClientLoggedIn()
        {
            return PlayFabServer.CurrentPlayer != null;
        }

        /// <summary>
        /// The stub never calls errorCallback, so a login here cannot fail, while the PlayFab SDK
        /// reports a failed login through it.
        /// </summary>
        internal static void LoginWithCustomID(string customId, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabPlayer player = PlayFabServer.LoginWithCustomId(customId);
            LoginResult result = new LoginResult();
            result.PlayFabId = player.PlayFabId;
            if (resultCallback != null)
            {
                resultCallback(result);
            }
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!CheckLoggedIn("/Client/UpdateUserTitleDisplayName", errorCallback))
            {
                return;
            }

            // The stub accepts any name, even null, while PlayFab requires 3 to 25 characters and
            // rejects a name another player already holds.
            PlayFabServer.CurrentPlayer.DisplayName = request.DisplayName;
            UpdateUserTitleDisplayNameResult result = new UpdateUserTitleDisplayNameResult();
            result.DisplayName = PlayFabServer.CurrentPlayer.DisplayName;
            if (resultCallback != null)
            {
                resultCallback(result);
            }
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!CheckLoggedIn("/Client/GetUserData", errorCallback))
            {
                return;
            }

            if (resultCallback != null)
            {
                resultCallback(ReadData(PlayFabServer.CurrentPlayer.Data, request.Keys));
            }
        }

        public static void GetUserReadOnlyData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!CheckLoggedIn("/Client/GetUserReadOnlyData", errorCallback))
            {
                return;
            }

            if (resultCallback != null)
            {
                resultCallback(ReadData(PlayFabServer.CurrentPlayer.ReadOnlyData, request.Keys));
            }
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!CheckLoggedIn("/Client/UpdateUserData", errorCallback))
            {
                return;
            }

            if (request.Data != null)
            {
                foreach (KeyValuePair<string, string> pair in request.Data)
                {
                    PlayFabServer.CurrentPlayer.Data[pair.Key] = pair.Value;
                }
            }
            if (resultCallback != null)
            {
                resultCallback(new UpdateUserDataResult());
            }
        }

        /// <summary>
        /// CloudScript is the server's own logic, which is not here: every function is missing.
        /// </summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            const string endpoint = "/Client/ExecuteCloudScript";
            if (!CheckLoggedIn(endpoint, errorCallback))
            {
                return;
            }

            Fail(endpoint, 400, PlayFabErrorCode.CloudScriptNotFound, "No function named " + request.FunctionName + " was found to execute", errorCallback);
        }

        static bool CheckLoggedIn(string endpoint, Action<PlayFabError> errorCallback)
        {
            if (IsClientLoggedIn())
            {
                return true;
            }
            // Here a missing login reaches errorCallback as a 401 error, while the PlayFab SDK
            // instead throws a PlayFabException with this message before any request is sent.
            Fail(endpoint, 401, PlayFabErrorCode.NotLoggedIn, "Must be logged in to call this method", errorCallback);
            return false;
        }

        static void Fail(string endpoint, int httpCode, PlayFabErrorCode code, string message, Action<PlayFabError> errorCallback)
        {
            PlayFabError error = new PlayFabError();
            error.ApiEndpoint = endpoint;
            error.HttpCode = httpCode;
            error.Error = code;
            error.ErrorMessage = message;
            if (errorCallback != null)
            {
                errorCallback(error);
            }
            else
            {
                Debug.LogError(error.GenerateErrorReport());
            }
        }

        static GetUserDataResult ReadData(Dictionary<string, string> data, List<string> keys)
        {
            GetUserDataResult result = new GetUserDataResult();
            result.Data = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, string> pair in data)
            {
                if (keys == null || keys.Contains(pair.Key))
                {
                    UserDataRecord record = new UserDataRecord();
                    record.Value = pair.Value;
                    result.Data[pair.Key] = record;
                }
            }
            return result;
        }
    }
}
