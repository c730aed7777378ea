// Stand-in for the PlayFab login helper (PlayFabAuthService, Authtypes): a silent login with this device's local id, kept in PlayerPrefs.
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public enum Authtypes
{
    None,
    Silent
}

public class PlayFabAuthService
{
    public static event Action<LoginResult> OnLoginSuccess;
    public static event Action<PlayFabError> OnPlayFabError;

    const string LocalIdKey = "PlayFabAuthService.LocalId";

    static PlayFabAuthService instance;

    public static PlayFabAuthService Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayFabAuthService();
            }
            return instance;
        }
    }

    public Authtypes AuthType = Authtypes.None;
    public GetPlayerCombinedInfoRequestParams InfoRequestParams;

    public void Authenticate(Authtypes authType)
    {
        AuthType = authType;
        if (authType != Authtypes.Silent)
        {
            Debug.Log("[PlayFabAuthService] No login for auth type " + authType);
            return;
        }

        PlayFabClientAPI.LoginWithCustomID(GetLocalId(true), result =>
        {
            if (OnLoginSuccess != null)
            {
                OnLoginSuccess(result);
            }
        }, error =>
        {
            if (OnPlayFabError != null)
            {
                OnPlayFabError(error);
            }
        });
    }

    /// <summary>
    /// The server forgets this device's link to its player; the next silent login makes a new one.
    /// </summary>
    public void UnlinkSilentAuth()
    {
        string localId = GetLocalId(false);
        if (localId != string.Empty)
        {
            PlayFabServer.UnlinkCustomId(localId);
        }
        Debug.Log("[PlayFabAuthService] Silent login unlinked.");
    }

    /// <summary>
    /// This device forgets its remembered local id; the next silent login makes a new one.
    /// </summary>
    public void ClearRememberMe()
    {
        PlayerPrefs.DeleteKey(LocalIdKey);
        PlayerPrefs.Save();
        Debug.Log("[PlayFabAuthService] Remembered login cleared.");
    }

    static string GetLocalId(bool create)
    {
        string localId = PlayerPrefs.GetString(LocalIdKey, string.Empty);
        if (localId == string.Empty && create)
        {
            localId = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(LocalIdKey, localId);
            PlayerPrefs.Save();
        }
        return localId;
    }
}
