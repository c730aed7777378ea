/*
 * Stores the chosen mode's scene index and fires OnGameModeSelected. LoadScene later loads
 * whichever index was stored last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class StartSceneManager : MonoBehaviour
{
    [HideInInspector]
    public int nextSceneID;
    public int ChallengeModeSceneID;
    public int FreeClimbModeSceneID;
    public UnityEvent OnGameModeSelected;

    public void EnterChallengeMode()
    {
        nextSceneID = ChallengeModeSceneID;
        OnGameModeSelected.Invoke();
    }
    public void EnterFreeClimbMode()
    {
        nextSceneID = FreeClimbModeSceneID;
        OnGameModeSelected.Invoke();
    }

    public void LoadScene()
    {
        SceneManager.LoadScene(nextSceneID);
    }
}
