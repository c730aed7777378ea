/*
 * Holds scene references to account, login streak reward and leaderboard UI so other code can
 * reach them through the static instance. Each Awake overwrites that instance.
 */
using Sirenix.OdinInspector;
using Noodle;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI;
using TMPro;

public class PlayFabReferenceUI : MonoBehaviour
{

    public static PlayFabReferenceUI instance;

    [Header("Account")]
    public Button accountSettingsButton;
    public InputField usernameInput;

    public Text usernameInputPlaceholder;

    [Header("Daily Reward Panel")]

    [Header("Login Streak Reward Panel")]
    public CoinReward loginStreakReward;

    [Header("Leaderboard")]
    public GameObject leaderboardEntries;

    void Awake()
    {
        instance = this;
    }
}
