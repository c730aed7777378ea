/*
 * Wraps the creative and more-games client in a Unity singleton that counts app launches in
 * PlayerPrefs and detects Android TV devices during Awake. StartSession starts the client session
 * and, on its first call only, schedules ShowCreative three seconds later. ShowCreative shows a
 * creative only when creatives are enabled and the launch count is above the minimum. The client's
 * show and dismiss events are forwarded to analytics. On a TV, session start, creatives, the
 * support id, more games and the event subscriptions are all skipped.
 */
using UnityEngine;

namespace Noodle
{
    
public class NoodleNewsManager : NoodleSingleton<NoodleNewsManager>
{
    [Header("Core Stuff")]
    public bool m_DebugMode = false;                // logs some information to the console.

    bool m_IsTV = false;

    [Header("Creative Settings")]
    public bool m_ShowCreatives = false;              // flag to indicate if creatives should actually be shown when the method is called
    /// <summary>
    /// Compared strictly in ShowCreative: with 3 here, the first creative can appear on the 4th
    /// launch.
    /// </summary>
    public int m_MinLaunches;                         // how many times the game should be launched before showing ads
    bool m_ShouldRestore = false;

    bool m_HasStartedAlready = false;	                // Flag to indicate if NoodleNews has started (call startSession) at least once

    /// <summary>
    /// Includes the current launch, because Awake increments it before anything reads it.
    /// </summary>
    int m_NumLaunches;	                                // number of times the app has been launched.

    string m_LaunchesKey = "NoodleNewsLaunches";

    protected override void Awake()
    {
        base.Awake();

        if (!IsValidSingleton)
            return;

        // Test if running on TV
        m_IsTV = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            // These Java calls ask the current Android activity's UI mode service for its mode
            // type and compare it with Configuration.UI_MODE_TYPE_TELEVISION.
            AndroidJavaClass upc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = upc.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass cls_Context = new AndroidJavaClass("android.content.Context");
            AndroidJavaObject objStr = cls_Context.GetStatic<AndroidJavaObject> ("UI_MODE_SERVICE");

            AndroidJavaObject obj_uiMode = activity.Call<AndroidJavaObject>("getSystemService", objStr);
            AndroidJavaClass cls_Configuration = new AndroidJavaClass("android.content.res.Configuration");

            int i_UiModeTypeTV = cls_Configuration.GetStatic<int> ("UI_MODE_TYPE_TELEVISION");
            int i_UiModeType = obj_uiMode.Call<int> ("getCurrentModeType");

            if (i_UiModeTypeTV == i_UiModeType) 
            {
                m_IsTV = true;
            }
        }

        if (m_DebugMode) 
        {
            if (m_IsTV) 
            {
                Debug.Log("NoodleNews~ Device is a TV.");
            }
            else
            {
                Debug.Log("NoodleNews~ Device is not a TV.");
            }
        }

        // On the first launch the key is absent, so the count starts at 0 and is stored as 1.
        if (PlayerPrefs.HasKey(m_LaunchesKey))
        {
            m_NumLaunches = PlayerPrefs.GetInt(m_LaunchesKey);
        }
        else
        {
            m_NumLaunches = 0;
        }
        m_NumLaunches++;
        PlayerPrefs.SetInt(m_LaunchesKey, m_NumLaunches);

        m_HasStartedAlready = false;
        m_ShouldRestore = false;
      }

    /// <summary>
    /// Unity runs Awake before OnEnable, so m_IsTV already holds the detected value here.
    /// </summary>
    void OnEnable()
    {
        if (m_IsTV)
            return;

        NoodleNewsClient.OnWillShowCreative += WillShowCreative;
        NoodleNewsClient.OnDidDismissCreative += DidDismissCreative;
    }

    void OnDisable()
    {
        if (m_IsTV)
            return;

        NoodleNewsClient.OnWillShowCreative -= WillShowCreative;
        NoodleNewsClient.OnDidDismissCreative -= DidDismissCreative;
    }

    void Start() 
    {

    }
    void Update()
    {

    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (false == pauseStatus) 
        {

        }
    }

    public bool IsTV()
    {
        return m_IsTV;
    }

    public void StartSession(bool trackingAllowed)
    {
        if (m_IsTV)
            return;

        if (m_DebugMode) 
        {
            Debug.Log("NoodleNews~ Initializing...");
            NoodleNewsClient.SetDebugLoggingEnabled(true);
        }

        // The client takes the opposite of trackingAllowed as its second argument.
        NoodleNewsClient.StartSession("google", !trackingAllowed);

        if (m_DebugMode)
        {
            // Invoke finds the method by its name string, so renaming GetSupportID would stop this
            // call. The returned id is discarded, and the call is made only for its debug log.
            Invoke("GetSupportID", 3.0f);
        }

        // Later StartSession calls restart the client session but do not schedule another
        // creative.
        if (false == m_HasStartedAlready) 
        {
            m_HasStartedAlready = true;
            Invoke("ShowCreative", 3.0f);
        }
    }

    public void ShowCreative()
    {
        if (m_IsTV)
            return;

        if (true == m_ShowCreatives && m_NumLaunches > m_MinLaunches) 
        {
            if (m_DebugMode) 
            {
                Debug.Log("NoodleNews~ ShowCreative...");
            }
            NoodleNewsClient.ShowCreative();
        } 
        else 
        {
            if (m_DebugMode) 
            {
                Debug.Log("NoodleNews~ ShowCreative disabled.");
            }
        }
    }

    public string GetSupportID()
    {
        // Stays null on a TV, so callers must handle a null id.
        string id = null;
        if (IsTV())
        {
            return id;
        }

        id = NoodleNewsClient.GetSupportIdentifier ();
        if (m_DebugMode) 
        {
            Debug.Log("NoodleNews~ ID: " + id);
        }

        return id;
    }

    public void ShowMoreGames()
    {
        if (IsTV())
            return;

        if (m_DebugMode) 
        {
            Debug.Log("NoodleNews~ ShowMoreGames.");
        }

        NoodleNewsClient.ShowMoreGames();
    }

    // Called immediately before a creative is displayed (it will be on screen briefly after)
    public void WillShowCreative(bool shouldMute)
    {
        if (m_DebugMode) 
        {
            Debug.Log("NoodleNews~ Will Show Creative, shouldMute: " + shouldMute);
        }

        AnalyticsTrigger.NoodleNewsCreativeShown();
    }

    // Called when a creative has been dismissed.
    public void DidDismissCreative(bool tookPositiveAction)
    {
        if (m_DebugMode) 
        {
            Debug.Log("NoodleNews~ Did Dismiss Creative, shouldRestore: " + m_ShouldRestore);
        }

        // Every dismissal records exactly one analytics event: a click if the player took the
        // positive action, otherwise a close without a click.
        if (tookPositiveAction) 
        {
            AnalyticsTrigger.NoodleCreativeClick ();
        } 
        else 
        {
            AnalyticsTrigger.NoodleCreativeCloseWithoutClick ();
        }
    }
}

}
