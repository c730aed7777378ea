// Stand-in for the PlayFab client SDK's request and result types (PlayFab.ClientModels) that the game names.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// This stub leaves these params empty, while in the PlayFab SDK they carry flags that choose
    /// which parts of the player's info a login returns.
    /// </summary>
    [Serializable]
    public class GetPlayerCombinedInfoRequestParams
    {
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
    }

    public class ExecuteCloudScriptResult
    {
        public object FunctionResult;
        public ScriptExecutionError Error;
        public List<LogStatement> Logs = new List<LogStatement>();
    }

    public class ScriptExecutionError
    {
        public string Message;
    }

    public class LogStatement
    {
        public string Message;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class GetUserDataRequest
    {
        /// <summary>
        /// The keys to read; null reads them all.
        /// </summary>
        public List<string> Keys;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }
}
