/*
 * Logs the player in to PlayFab silently at start through the PlayFabAuthService singleton and
 * reports the result. On success it logs the PlayFab id and fires the login event on
 * PlayFabEventsManager, and errors are logged along with their report. It can optionally wipe
 * remembered login details first.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using Noodle;using KEngine;
using Sirenix.OdinInspector;

public class AuthenticationManager : MonoBehaviour
{
    public static AuthenticationManager instance;
    public bool ClearRememberedDetails;
    public GetPlayerCombinedInfoRequestParams InfoRequestParams;

    private PlayFabAuthService _AuthService = PlayFabAuthService.Instance;

    public void Awake()
    {
        // The newest instance wins here, and the older one's GameObject is destroyed.
        if (instance != null)
            Destroy(instance.gameObject);

        instance = this;

        DontDestroyOnLoad(this);

        // This runs in Awake so the stored details are gone before Start makes its silent login
        // attempt.
        if (ClearRememberedDetails)
        {
            _AuthService.UnlinkSilentAuth();
            _AuthService.ClearRememberMe();
            _AuthService.AuthType = Authtypes.None;
        }
    }

    public void Start()
    {
        // The handlers are attached before Authenticate so that a quick response is not missed,
        // and OnDestroy detaches them from these static events.
        PlayFabAuthService.OnLoginSuccess += OnLoginSuccess;
        PlayFabAuthService.OnPlayFabError += OnPlayFaberror;

        PlayFabSettings.TitleId = "YOUR_TITLE_ID";
        _AuthService.InfoRequestParams = InfoRequestParams;
        _AuthService.Authenticate(Authtypes.Silent);
    }

    public void OnDestroy()
    {
        PlayFabAuthService.OnLoginSuccess -= OnLoginSuccess;
        PlayFabAuthService.OnPlayFabError -= OnPlayFaberror;
    }

    private void OnLoginSuccess(LoginResult result)
    {
        Debug.LogFormat("Logged In as: {0}", result.PlayFabId);
        PlayFabEventsManager.instance.OnLoginSuccessEvent.Invoke();
    }

    private void OnPlayFaberror(PlayFabError error)
    {
        Debug.Log(error.Error);
        Debug.LogError(error.GenerateErrorReport());
    }

}
