/*
 * Validates a typed player name and saves it locally. When a PlayFab client is logged in, it also
 * pushes the name as the title display name. CheckNameOK fires NameOK or NameNotOK, and
 * UpdatePlayerUsername does the save and the upload. The static OnNameSetFirstTime event fires
 * after each successful upload.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using PlayFab;
using PlayFab.ClientModels;
public class SetNamePage : MonoBehaviour
{
    public InputField inputField;
    public UnityEvent NameOK;
    public UnityEvent NameNotOK;

    public delegate void NoArg();
    public static event NoArg OnNameSetFirstTime;
    public void CheckNameOK()
    {
        // A name passes at three or more characters, so "ab" fails and "abc" passes. Whitespace
        // counts as characters.
        if (inputField.text != string.Empty && inputField.text.Length >= 3)
        {
            NameOK.Invoke();
        }
        else
        {
            NameNotOK.Invoke();
        }
    }
    public void UpdatePlayerUsername()
    {
        SaveLoadHandler.nameData.username = inputField.text;
        SaveLoadHandler.SaveNameData();
        // The local save happens first, so the name persists even when offline and no upload is
        // attempted.
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest request = new PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest();
            request.DisplayName = inputField.text;
            PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnUpdatePlayerUsername, error =>
            {
                Debug.Log("Error occured when attempting to cloud save player data");
                Debug.Log(error.GenerateErrorReport());
            });

        }
    }
    void OnUpdatePlayerUsername(UpdateUserTitleDisplayNameResult result)
    {
        Debug.Log("Username updated successfully!");
        OnNameSetFirstTime?.Invoke();
    }
    public void ConfirmNameChange()
    {
        UpdatePlayerUsername();
    }
}
