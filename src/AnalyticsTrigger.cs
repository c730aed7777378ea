/*
 * Turns game events into named analytics events with string parameters and hands them to the
 * Noodle analytics singleton. One scene instance is reachable through the static instance field,
 * and other components check that field for null before calling the instance methods. The static
 * methods go straight to the analytics singleton and need no scene object. Awake subscribes to the
 * ad manager's incentivized callback and OnDestroy removes it, while Start seeds the stored
 * first-interaction flag that FirstInteraction reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsTrigger : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance; components such as BoardAnalytics and
    /// RewardAdAnalytic skip logging when it is null.
    /// </summary>
    public static AnalyticsTrigger instance;
    /// <summary>
    /// PlayerPrefs key for the first-interaction flag; while it holds 0 the FirstInteraction event
    /// may still be sent.
    /// </summary>
    private string firstInteractionKey = "FirstInteractionComplete";

    void Awake()
    {
        //Singleton implementation
        if (instance != null)
        {
            // The older instance is destroyed rather than this one, so the newest object wins; the
            // older one's OnDestroy then removes its own ad callback, which leaves only this
            // instance subscribed.
            Destroy(instance.gameObject);
        }
        instance = this;

        //For this script to function, we need to register
        //for ad manager callbacks so it can be set from instance
        AdManager.OnIncentivizedCallBack += AdManager_OnIncentivizedCallBack;
    }
    // Use this for initialization
    void Start ()
    {
	    // The key is written only when absent, so a stored value survives later launches; a
	    // missing key would also read as 0 through GetInt's default.
	    if (!PlayerPrefs.HasKey(firstInteractionKey))
        {
            PlayerPrefs.SetInt(firstInteractionKey, 0);
        }
    }

    void OnDestroy()
    {
        // Without this the static event would keep a reference to a destroyed object and call it,
        // and each replaced instance would leave another subscription behind.
        AdManager.OnIncentivizedCallBack -= AdManager_OnIncentivizedCallBack;
    }

    public void TutorialChecks(string _name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Sent as LevelStart with only the name, while EnterALevel sends the same event name with
        // a LevelID as well.
        parameters.Add("LevelName", _name);
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("LevelStart", parameters);
    }

    public void EnterALevel(int _levelID, string _name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("LevelName", _name);
        // The empty-string concatenation turns the number into text, so level 7 becomes "7",
        // because every value in this dictionary is a string.
        parameters.Add("LevelID", "" + _levelID);
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("LevelStart", parameters);
    }

    public void ExitALevel(int _levelID, string _name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("LevelName", _name);
        parameters.Add("LevelID", "" + _levelID);
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("LevelExit", parameters);
    }


    public void LogHeight(float _height)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Mathf.RoundToInt rounds halves to the even integer, so 12.5 is sent as "12" and 13.5 as
        // "14".
        parameters.Add("Height", Mathf.RoundToInt(_height).ToString());
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("HeightReached", parameters);

        Dictionary<string, object> t = new Dictionary<string, object> {
                { "Height", _height }
            };
    }

    public void CosmeticsPurchased(string _cosmeticBodyPart)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("CosmeticPart", _cosmeticBodyPart);
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("CosmeticsPurchased", parameters);
    }

    /// <summary>
    /// For when you begin a tutorial, but havn't started drawing yet
    /// </summary>
    public void FirstInteraction(string _name)
    {
        //we only want to check this on tutorial, otherwise there will never be any "first interactions" as the rest will be drawing, not screen taps
        if (GeneralGameController.instance.gameMode == GeneralGameController.GameMode.tutorial)
        {
            // The event goes out only while the stored flag is 0, and this method does not write
            // the flag itself.
            if (PlayerPrefs.GetInt(firstInteractionKey) == 0)
            {
                Dictionary<string, string> parameters = new Dictionary<string, string> { { "Name", _name } };
                Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("FirstInteraction", parameters);
            }
        }        
    }

    public void EndGameResults(int _height)
    {
        // Each band includes its lower bound: 60 maps to "60+", 45 to "45-60", 44 to "30-45", 15
        // to "15-30", and anything below 15, negative heights included, maps to "0-15".
        string _heightBand = string.Empty;

        //Get Result
        if (_height >= 60)
        {
            _heightBand = "60+";
        }
        else if (_height >= 45)
        {
            _heightBand = "45-60";
        }
        else if (_height >= 30)
        {
            _heightBand = "30-45";
        }
        else if (_height >= 15)
        {
            _heightBand = "15-30";
        }
        else
        {
            _heightBand = "0-15";
        }
        Dictionary<string, string> parameters = new Dictionary<string, string>
                {
                    { "TimeElapsed", _heightBand }
                };
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("EndGameResults", parameters);
    }

    public void MoreGamesButtonTapped()
    {
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEvent("MoreGamesButtonTapped");

        float time = PlayTimeTracker.instance.timePlaying;
        Dictionary<string, object> parameters = new Dictionary<string, object> {
                { "TimeElapsed", time }
            };
    }

    public void LeaderBoardsButtonTapped()
    {
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEvent("LeaderBoardsButtonTapped");

        float time = PlayTimeTracker.instance.timePlaying;
        Dictionary<string, object> parameters = new Dictionary<string, object> {
                { "TimeElapsed", time }
            };
    }

    public void PromptRewardAd(RewardAdType type)
    {
        // Enum.GetName gives the member's name as text, or null when the value is not a defined
        // RewardAdType member, and then the parameter value is null.
        string typeString = Enum.GetName(typeof(RewardAdType), type);
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "RewardType", typeString } };
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("PromptRewardAd", parameters);
    }

    public void RejectRewardAd(RewardAdType type)
    {
        string typeString = Enum.GetName(typeof(RewardAdType), type);
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "RewardType", typeString } };
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("RejectRewardAd", parameters);
    }

    public void AcceptRewardAd(RewardAdType type)
    {
        string typeString = Enum.GetName(typeof(RewardAdType), type);
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "RewardType", typeString } };
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("AcceptRewardAd", parameters);
    }

    /// <summary>
    /// Static, so ad and purchase code can log without a scene instance; these methods do not use
    /// the instance field at all.
    /// </summary>
    public static void InterstitialShown()
    {
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEvent("InterstitialShown");
    }

    public static void NoodleNewsCreativeShown()
    {
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEvent("NoodleNewsCreativeShown");
    }

    public static void NoodleCreativeClick()
    {
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEvent("NoodleCreativeClick");
    }

    public static void NoodleCreativeCloseWithoutClick()
    {
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEvent("NoodleCreativeCloseWithoutClick");
    }

    public static void ShareButton()
    {
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEvent("ShareButtonPressed");
    }

    public static void StartIAP(string IAPname)
    {
        // StartIAP, SuccessIAP and FailIAP all use this same key, which contains a space.
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "IAP name", IAPname } };
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("StartIAP", parameters);
    }

    public static void SuccessIAP(string IAPname)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "IAP name", IAPname } };
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("SuccessIAP", parameters);
    }

    public static void FailIAP(string IAPname)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "IAP name", IAPname } };
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("FailIAP", parameters);
    }

    /// <summary>
    /// Runs for each incentivized ad result while this instance is subscribed; the flag is sent as
    /// bool.ToString text, "True" or "False".
    /// </summary>
    private void AdManager_OnIncentivizedCallBack(bool wasSuccessful, GameObject arg2)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "Arg", wasSuccessful.ToString() } };
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEventWithParameters("Ad_OnIncentivizedCallBack", parameters);
    }

    public void PirateDetected()
    {
        Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.SubmitNoodleEvent("PirateDetected");
    }
}
