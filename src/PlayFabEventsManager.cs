/*
 * Exposes inspector-assigned UnityEvents for first login, login success and the daily share
 * reward, reachable through the static instance that each Awake overwrites.
 */
using Sirenix.OdinInspector;
using Noodle;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class PlayFabEventsManager : MonoBehaviour
{

    public static PlayFabEventsManager instance;

    [FoldoutGroup("PlayFab Events")]
    public UnityEvent OnFirstLoginEvent;
    [FoldoutGroup("PlayFab Events")]
    public UnityEvent OnLoginSuccessEvent;

    [FoldoutGroup("PlayFab Events")]
    public UnityEvent OnDailyShareReward;

    public void Awake()
    {
        instance = this;
    }
}
