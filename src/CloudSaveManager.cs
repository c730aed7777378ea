using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Keeps save data in the player's PlayFab user data.
/// </summary>
public class CloudSaveManager : MonoBehaviour
{
    public static CloudSaveManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Stored under "CheckInTracker", the key UserDetailsManager reads the login data from.
    /// </summary>
    public void CloudSaveLoginData(LoginSaveData data)
    {
        UpdateUserDataRequest request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string> { { "CheckInTracker", JsonUtility.ToJson(data) } }
        };
        PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) =>
        {
            Debug.Log("Login data saved to cloud");
        }, (PlayFabError error) =>
        {
            Debug.Log("Error occured when attempting to cloud save login data");
            Debug.Log(error.GenerateErrorReport());
        });
    }
}
