/*
 * Shows a pause screen and stops time when the app loses focus or is paused. This happens only
 * while the game is in the Playing state and none of the listed UI objects are open, and Update
 * recomputes that listenPause flag every frame. Audio is always paused when focus is lost. On
 * return, audio is restored from the saved mute setting unless the pause screen is up, in which
 * case OnUnPause later restores both the time scale and the audio.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;

public class AppPaused : MonoBehaviour
{
    private bool isPaused = false;
    public GameObject pauseScreen;
    public GameObject[] UI_toIgnore;
    public bool listenPause = true;

    float originalTimeScale = 1.7f;

    void Awake()
    {
        // The inspector default is replaced by the time scale at load, and OnUnPause restores that
        // value.
        originalTimeScale = Time.timeScale;
    }
    void Update()
    {
        if (GameController.instance != null && GameController.instance.gameState == GameController.GameState.Playing && allUIClosed())
        {
            listenPause = true;
        }
        else
            listenPause = false;
        
    }
    /// <summary>
    /// Null entries are skipped, and an empty or null array counts as all closed.
    /// </summary>
    bool allUIClosed()
    {
        if (UI_toIgnore != null)
        {
            for (int i = 0; i < UI_toIgnore.Length; i++)
            {
                if (UI_toIgnore[i] != null)
                    if (UI_toIgnore[i].activeInHierarchy)
                    {
                        return false;
                    }
            }
        }
        return true;
    }
    // for android 
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            if (listenPause)
                OnPause();
            AudioListener.pause = true;
        }
        else
        {
            // While the pause screen is up, audio stays paused until OnUnPause runs.
            if (!isPaused)
            {
                if (SaveLoadHandler.coreData != null)
                    AudioListener.pause = SaveLoadHandler.coreData.soundMute;
            }
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if(listenPause)
                OnPause();

            AudioListener.pause = true;
        }
        else
        {
            if (!isPaused)
            {
                if (SaveLoadHandler.coreData != null)
                    AudioListener.pause = SaveLoadHandler.coreData.soundMute;
            }
        }
    }
    [Button(ButtonSizes.Small)]
    public void OnPause()
    {
        // This guard stops repeated focus and pause callbacks from pausing a second time.
        if (!isPaused)
        {
            pauseScreen.SetActive(true);
            Time.timeScale = 0;
            isPaused = true;
        }
    }
    public void OnUnPause()
    {
        pauseScreen.SetActive(false);
        Time.timeScale = originalTimeScale;

        isPaused = false;

        AudioListener.pause = SaveLoadHandler.coreData.soundMute;
    }
}
