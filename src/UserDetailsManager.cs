/*
 * Connects local save data with PlayFab player data. It shows the saved username, and it saves a
 * new name locally and, when logged in, sends it as the title display name, keeping whatever name
 * the server returns. It reads the login-streak record from read-only user data. It reads regular
 * user data to decide whether a cloud save should replace the local one, raising
 * OnCloudSaveFoundForNewPlayer when it does. Every request is skipped when the client is not
 * logged in, and failures are only logged.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class UserDetailsManager : MonoBehaviour
{
    /// <summary>
    /// Raised only after newer cloud data has replaced the local save and been written to disk;
    /// being static, it is not tied to any instance.
    /// </summary>
    public static event NoArg OnCloudSaveFoundForNewPlayer;
    public delegate void NoArg();

    public void CheckForUserName()
    {
        // The stored name fills the input's placeholder, not its text.
        PlayFabReferenceUI.instance.usernameInputPlaceholder.text = SaveLoadHandler.nameData.username;
    }

    #region Setting Player Username
    /// <summary>
    /// The name sent to the server is read from the input field, while the local name data is saved
    /// beforehand whether or not a request follows.
    /// </summary>
    public void UpdatePlayerUsername()
    {
        //Local save if the user is logged in or not
        SaveLoadHandler.SaveNameData();

        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            //Set username if user is logged in.
            UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest
            {
                DisplayName = PlayFabReferenceUI.instance.usernameInput.text
            };
            // On success the callback overwrites the local username with the name PlayFab returns
            // and saves again; on failure the local name stays as saved above.
            PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnUpdatePlayerUsername, (PlayFabError error) =>
            {
                Debug.Log("Error occured when attempting to cloud save player data");
                Debug.Log(error.GenerateErrorReport());
            });
        }
    }

    private void OnUpdatePlayerUsername(UpdateUserTitleDisplayNameResult result)
    {
        Debug.Log("Username updated successfully!");
        SaveLoadHandler.nameData.username = result.DisplayName;
        SaveLoadHandler.SaveNameData();
    }
    #endregion

    #region Requesting Player Login-Streak Data
    public static void GetLoginStreakData()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            // Null Keys asks for every key rather than a named subset.
            GetUserDataRequest request = new GetUserDataRequest
            {
                Keys = null
            };
            PlayFabClientAPI.GetUserReadOnlyData(request, OnGetLoginStreakData, (PlayFabError error) =>
            {
                Debug.Log("Error occured when attempting to obtain player cloud login data");
                Debug.Log(error.GenerateErrorReport());
            });
        }
    }

    private static void OnGetLoginStreakData(GetUserDataResult result)
    {
        // A new account has no CheckInTracker entry yet, and then there is nothing to show. The
        // reward UI is shown and the data passed on only after it parses.
        if (!result.Data.ContainsKey("CheckInTracker"))
            return;
        // JsonUtility fills only the fields present in the JSON, and any LoginSaveData field it
        // lacks keeps its default.
        LoginSaveData newData = JsonUtility.FromJson<LoginSaveData>(result.Data["CheckInTracker"].Value);
        PlayFabReferenceUI.instance.loginStreakReward.gameObject.SetActive(true);
        CloudSaveManager.instance.CloudSaveLoginData(newData);
    }
    #endregion

    #region Request Player Cloud Save
    public static void CheckUserHasCloudData()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            GetUserDataRequest request = new GetUserDataRequest
            {
                Keys = null
            };
            PlayFabClientAPI.GetUserData(request, OnCheckUserHasCloudData, (PlayFabError error) =>
            {
                Debug.Log("Error occured when attempting to obtain user data");
                Debug.Log(error.GenerateErrorReport());
            });
        }
    }

    private static void OnCheckUserHasCloudData(GetUserDataResult result)
    {
        // Without a CoreData entry nothing is imported, even if other keys exist.
        if (result.Data.ContainsKey("CoreData"))
        {
            Debug.Log("User has existing save data in cloud, begin comparing dates with local...");
            CoreData newData = JsonUtility.FromJson<CoreData>(result.Data["CoreData"].Value);

            // Only a strictly larger timePlayed wins. A cloud value of 120 against a local 100
            // imports; a tie or a smaller value keeps every local record, and the other keys are
            // never read.
            if (newData.timePlayed > SaveLoadHandler.coreData.timePlayed) //Import Cloud data if newer than the local data
            {
                SaveLoadHandler.coreData = newData;
                // Each remaining record is replaced only if its key is present; a missing key
                // keeps the local copy next to the newer core data.
                if (result.Data.ContainsKey("CosmeticData"))
                {
                    SaveLoadHandler.cosmeticData = JsonUtility.FromJson<CosmeticSaveData>(result.Data["CosmeticData"].Value);
                }
                if (result.Data.ContainsKey("CurrencyData"))
                {
                    SaveLoadHandler.currencyData = JsonUtility.FromJson<CurrencySaveData>(result.Data["CurrencyData"].Value);
                }
                if (result.Data.ContainsKey("HighScoreData"))
                {
                    SaveLoadHandler.highScoreData = JsonUtility.FromJson<HighScoreSaveData>(result.Data["HighScoreData"].Value);
                }
                if (result.Data.ContainsKey("NameData"))
                {
                    SaveLoadHandler.nameData = JsonUtility.FromJson<NameSaveData>(result.Data["NameData"].Value);
                }
                if (result.Data.ContainsKey("PoseDexData"))
                {
                    SaveLoadHandler.poseDexData = JsonUtility.FromJson<PoseDexSaveData>(result.Data["PoseDexData"].Value);
                }

                // The merged data is written locally before the event fires, so listeners run
                // after the save.
                SaveLoadHandler.Save();
                Debug.Log("Cloud data found, fetching data");
                if (OnCloudSaveFoundForNewPlayer != null) OnCloudSaveFoundForNewPlayer();
            }
        }
        else //This is a newly made character
        {
            Debug.Log("User does not have a cloud save, they are new!");
        }
    }
    #endregion
}
