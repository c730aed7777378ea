/*
 * Keeps one persistent tracker that adds unscaled frame time to timePlaying every frame, so time
 * paused through timeScale still counts; any later copy destroys its GameObject.
 */
using Sirenix.OdinInspector;
using Noodle;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class PlayTimeTracker : MonoBehaviour
{

    public static PlayTimeTracker instance;

    public float timePlaying;

    void Awake()
    {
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

    public void Update()
    {
        timePlaying += Time.unscaledDeltaTime;
    }
}
