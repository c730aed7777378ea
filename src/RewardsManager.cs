/*
 * Asks the PlayFab server, through named Cloud Script functions, whether the logged-in player
 * earns a daily reward, a login-streak check-in or a daily-share reward, and reacts to the
 * answers. Each public method builds an ExecuteCloudScriptRequest carrying one function name and
 * hands it to PlayFabClientAPI with a success callback and the shared OnApiCallError handler. The
 * callbacks re-check the session, compare the FunctionResult text against fixed strings, and pass
 * outcomes to PlayFabEventsManager events, UserDetailsManager or the login-streak UI. The
 * debugMode field gates most of the logging.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;


/// <summary>
/// Script to identify how many time a player has logged on consecutively.
/// Every time a player logs in, call the Cloud Function that checks for the current time and verify if
/// reward can be granted.
/// </summary>
public class RewardsManager : MonoBehaviour
{
    /// <summary>
    /// When false, the only console output is script errors and server log lines from the check-in
    /// callback; API errors are then silent.
    /// </summary>
    [SerializeField] private bool debugMode = true;
    /// <summary>
    /// Returns without sending anything when no client session exists; the server's reply goes to
    /// OnCheckDailyReward.
    /// </summary>
    public void CheckDailyReward()
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            return;
        }
        
        if (debugMode)
        {
            Debug.Log("Checking-in with Server...");
        }
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "CheckDailyReward"
        };
        PlayFabClientAPI.ExecuteCloudScript(request, OnCheckDailyReward, OnApiCallError);
    }

    private void OnCheckDailyReward(ExecuteCloudScriptResult result)
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            return;
        }

        if (debugMode)
        {
            Debug.Log("Daily reward result: " + result.FunctionResult);
        }
        
        // The result is compared as text, so only the exact string "True" counts as a granted
        // reward; any other value, such as "False", takes the else branch. Both branches only log.
        if (result.FunctionResult.ToString() == "True")
        {
            if (debugMode)
            {
                Debug.Log("Daily Reward Obtained!");
            }
        }
        else
        {
            if (debugMode)
            {
                Debug.Log("No Daily reward available, please log in again tomorrow!");
            }
        }
    }

    /// <summary>
    /// Check the player's login streak with the server
    /// </summary>
    public void CheckLoginStreak()
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())    
        {
            return;
        }
        
        if (debugMode)
        {
            Debug.Log("Checking-in with Server...");
        }
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "CheckIn"
        };
        PlayFabClientAPI.ExecuteCloudScript(request, OnCheckLoginStreak, OnApiCallError);
    }
    
    /// <summary>
    /// Shared by CheckLoginStreak, SimulateDay and ResetTracker, so all three replies are handled
    /// the same way. A null FunctionResult ends the handler before the script error is examined.
    /// </summary>
    private void OnCheckLoginStreak(ExecuteCloudScriptResult result)
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())    
        {
            return;
        }
        
        if (result.FunctionResult == null)
        {
            return;
        }

        var error = result.Error;

        if (error != null)
        {
            Debug.LogError($"{error} -- {error.Message}");
            return;
        }

        // The string "FirstLogin" marks a player with no tracker yet. In that case the first-login
        // event fires and the cloud-save check starts, and no tracker JSON is parsed.
        if (result.FunctionResult.ToString() == "FirstLogin")
        {
            if (debugMode)
            {
                Debug.Log("Player is new locally, check their profile for cloud save...");
            }
            PlayFabEventsManager.instance.OnFirstLoginEvent.Invoke();
            UserDetailsManager.CheckUserHasCloudData();
        }
        else
        {
            // Any other result is read as JSON into RewardTracker, and JsonUtility fills only the
            // fields whose names match the server's keys.
            var tracker = JsonUtility.FromJson<RewardTracker> (result.FunctionResult.ToString());
        
            if (debugMode)
            {
                Debug.Log("Current Login Streak: " + tracker.LoginStreak);
            }
        
            if (debugMode)
            {
                Debug.Log("Time Until Next Reward : " + tracker.NextEligibleGrant);
            }
            // TimeSpan.Parse expects text such as "05:30:00". If the text does not parse, it
            // throws, and the streak UI update below never runs.
            TimeSpan span = TimeSpan.Parse(tracker.FormatNextReward);
        
            if (debugMode)
            {
                Debug.Log("Formatted : " + tracker.FormatNextReward);
            }
            
            // Passes the server's streak count to the login streak reward UI.
            PlayFabReferenceUI.instance.loginStreakReward.SetProgressiveDay(tracker.LoginStreak);

            // Server-side log lines are echoed whatever debugMode is set to. The success message
            // appears only when the server returned no log lines.
            if (result.Logs.Count > 0)
            {
                foreach (var log in result.Logs)
                {
                    Debug.Log(log.Message);
                }
            }
            else
            {
                if (debugMode)
                {
                    Debug.Log("CheckIn Successful!");
                }
            }
        }
    }

    /// <summary>
    /// Simulate a day passing on the server
    /// </summary>
    public void SimulateDay()
    {
        if (debugMode)
        {
            Debug.Log("Checking-in with Server...");
        }
        
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "SimulateDay"
        };
        // Uses the same reply handler as the streak check, so the returned tracker or "FirstLogin"
        // is processed exactly as for a normal check-in.
        PlayFabClientAPI.ExecuteCloudScript(request, OnCheckLoginStreak, OnApiCallError);
    }
    
    /// <summary>
    /// For DEBUG Purposes
    /// </summary>
    public void ResetTracker()
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())    
        {
            return;
        }
        
        if (debugMode)
        {
            Debug.Log("Checking-in with Server...");
        }
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "ResetCurrentTracker"
        };
        PlayFabClientAPI.ExecuteCloudScript(request, OnCheckLoginStreak, OnApiCallError);
    }

    /// <summary>
    /// Update the PlayerStatistic Daily Share
    /// </summary>
    public void DailyShareCheck()
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            return;
        }
        
        if (debugMode)
        {
            Debug.Log("Checking-in with Server...");
        }
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "DailyShareCheck"
        };
        PlayFabClientAPI.ExecuteCloudScript(request, OnDailyShareCheck, OnApiCallError);    
    }

    /// <summary>
    /// Public callback for DailyShareCheck. On the exact text "True" it fires the daily-share
    /// reward event; otherwise it only logs.
    /// </summary>
    public void OnDailyShareCheck(ExecuteCloudScriptResult result)
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            return;
        }
        
        if (debugMode)
        {
            Debug.Log("Daily Share reward result: " + result.FunctionResult);
        }
        
        if (result.FunctionResult.ToString() == "True")
        {
            if (debugMode)
            {
                Debug.Log("Daily Share Reward Obtained!");
            }
            PlayFabEventsManager.instance.OnDailyShareReward.Invoke();
        }
        else
        {
            if (debugMode)
            {
                Debug.Log("Already shared today, share again tomorrow for a reward!");
            }
        }
    }
    
    /// <summary>
    /// Combines the HTTP code, the error name and message, and one line per ErrorDetails entry into
    /// a single message, which is logged only when debugMode is on.
    /// </summary>
    void OnApiCallError(PlayFabError err)
    {
        var httpError = string.Format("HTTP:{0}", err.HttpCode);
        var message = string.Format("ERROR:{0} -- {1}", err.Error, err.ErrorMessage);
        var details = string.Empty;
            
        if(err.ErrorDetails != null)
        {
            foreach (var kv in err.ErrorDetails)
            {
                details += string.Format("{0} \n", kv.ToString());
            }
        }

        if (debugMode)
        {
            Debug.LogError($"{httpError}\n {message}\n {details}\n");
        }
    }
        
    /// <summary>
    /// Shape of the JSON returned by the check-in functions. NextEligibleGrant is kept as a string,
    /// and FormatNextReward is the text parsed into a TimeSpan.
    /// </summary>
    [Serializable]
    public class RewardTracker 
    {
        public int LoginStreak;
        public string NextEligibleGrant;
        public string FormatNextReward;
    }
}
