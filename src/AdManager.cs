/*
 * Wraps the NoodleAds plugin in a singleton that lasts across scene loads. It starts ads, shows
 * rewarded and interstitial ads, and reports rewarded results. A rewarded request stores the
 * GameObject that asked for it. When the plugin raises its rewarded-closed event, the listener
 * passes the success flag and that object on through OnIncentivizedCallBack. A hidden button
 * counts presses, and if ten arrive within a ten-second window it calls ShowMediationTest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Noodle;using KEngine;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// While this is false, every [AdManager] log line in this class is skipped.
    /// </summary>
    private bool debugMode = false;
    public static event System.Action<bool, GameObject> OnIncentivizedCallBack;
    public static event System.Action<bool> RewardedCallback;
    public static AdManager instance;

    private string bannerPosition;

    /// <summary>
    /// Only the latest requester is kept, so a second ShowRewardAd before the first ad closes
    /// replaces it and the callback reports the newer object.
    /// </summary>
    GameObject sourceObject;

    // Mediation Test Suite things
    int hiddenPresses;
    bool hiddenHandlerRunning;

    public enum AdState
    {
        show, hide, click, failed, available, fetch_failed, audio_starting, audio_finished, incentivized_result_complete, incentivized_result_incomplete
    }

    // Use this for initialization
    void Awake()
    {

        // The first instance is kept across scene loads, and any later copy destroys its whole
        // GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }


    }

    void Start ()
    {

    }

    void OnEnable()
    {
        // The listener is attached only while this component is enabled and is removed in
        // OnDisable, so results that arrive while it is disabled are not passed on.
        NoodleAds.NoodleEventRewardedVideoAdClosed += RewardedAdListener;
    }

    void OnDisable()
    {
        NoodleAds.NoodleEventRewardedVideoAdClosed -= RewardedAdListener;
    }

    public void InitializeAds(bool trackingAllowed)
    {
        if (debugMode) Debug.Log("[AdManager] Initializing Ads, tracking allowed: " + trackingAllowed.ToString());

        NoodleAds.Instance.InitializeAds(trackingAllowed);
    }

    public void ShowRewardAd(GameObject source)
    {
        if (debugMode) Debug.Log("[AdManager] Showing rewarded ad, source: " + source.name);

        this.sourceObject = source;

        NoodleAds.Instance.ShowRewardedAd(null);
    }

    public void ShowInterstitialAd()
    {
        if (debugMode) Debug.Log("[AdManager] Showing interstiial ad.");

        NoodleAds.Instance.ShowInterstitialAd();
    }

    public void FetchRewardAd()
    {
        
    }

    // test suite things

    public void ShowMediationTest()
    {
        if (debugMode) Debug.Log("[AdManager] Showing mediation test suite");
    }

    private void RewardedAdListener(bool wasSuccessful)
    {
        if (OnIncentivizedCallBack != null) OnIncentivizedCallBack(wasSuccessful, sourceObject);
    }

    public void HiddenTestSuitePressed ()
    {
        hiddenPresses++;

        if (debugMode) Debug.Log("[AdManager] Hidden ads button presses, presses: " + hiddenPresses);

        // Only one window runs at a time, and presses during it just raise the counter that the
        // coroutine polls.
        if (!hiddenHandlerRunning)
            StartCoroutine("HiddenTestSuiteHandler");
    }

    IEnumerator HiddenTestSuiteHandler ()
    {
        hiddenHandlerRunning = true;
        // Time.deltaTime is scaled, so while Time.timeScale is 0 the ten-second window does not
        // run down.
        float timer = 10f;

        while (timer >= 0f)
        {
            timer -= Time.deltaTime;

            if (hiddenPresses >= 10)
            {
                if (debugMode) Debug.Log("[AdManager] Hidden button pressed enough times. Showing ad mediation test suite.");

                // The counter and the running flag are cleared before leaving, so the next press
                // opens a fresh window.
                hiddenPresses = 0;
                hiddenHandlerRunning = false;
                ShowMediationTest();
                yield break;
            }

            yield return null;
        }

        // The window has run out with fewer than ten presses, so those presses are discarded.
        hiddenPresses = 0;
        hiddenHandlerRunning = false;
    }

}
