using UnityEngine;
using UnityEngine.UI;

public class AccountSettings : MonoBehaviour
{
    public GameObject blurShadowFilter;
    public Toggle[] QualityToggles;
    public Toggle soundToggle;
    public InputField inputField;
    public GameObject reloadSceneFade;

    /// <summary>
    /// DEBUG ONLY
    /// </summary>
    public bool debugMode = true;

    #region saveloadcode

    private void Awake()
    {
        SaveLoadHandler.OnGameLoaded += SaveLoadHandler_OnGameLoaded;
    }

    private void OnDestroy()
    {
        SaveLoadHandler.OnGameLoaded -= SaveLoadHandler_OnGameLoaded;
    }

    private void SaveLoadHandler_OnGameLoaded()
    {
        Init();
    }

    private void Init()
    {
        if (soundToggle != null)
            soundToggle.isOn = SaveLoadHandler.coreData.soundMute;
        else
            MuteSound(SaveLoadHandler.coreData.soundMute);
        SetQuality(SaveLoadHandler.coreData.quality, false);
    }

    private void Start()
    {
        // If saved data is not loaded yet, Init waits for the OnGameLoaded event instead.
        if (SaveLoadHandler.coreData != null)
            Init();
    }

    /// <summary>
    /// Set Graphic Quality.
    /// </summary>
    private void SetQuality(int quality, bool skipIfUnchanged)
    {
        // With skipIfUnchanged true this skips when the level is already set; passing false forces
        // save and apply.
        if (QualitySettings.GetQualityLevel() != quality || skipIfUnchanged == false)
        {
            SaveLoadHandler.coreData.quality = quality;
            SaveLoadHandler.SaveCoreData();
            QualitySettings.SetQualityLevel(quality);

            //extra changes
            if (blurShadowFilter != null)
            {
                // Blur shadow only on quality level 2 and above.
                if (quality < 2)
                {
                    blurShadowFilter.SetActive(false);
                }
                else
                {
                    blurShadowFilter.SetActive(true);
                }
            }

            // Marks the matching toggle; toggles are indexed by quality level.
            if (QualityToggles.Length > quality)
                if (QualityToggles[quality] != null)
                    QualityToggles[quality].isOn = true;
        }
    }
    #endregion

    #region buttoncode

    /// <summary>
    /// Button to Set Quality level to Low
    /// </summary>
    public void SetQualityLow()
    {
        SetQuality(0, true);
    }
    /// <summary>
    /// Button to Set Quality level to Mid
    /// </summary>
    public void SetQualityMid()
    {
        SetQuality(1, true);
    }
    /// <summary>
    /// Button to Set Quality level to High
    /// </summary>
    public void SetQualityHigh()
    {
        SetQuality(2, true);
    }

    /// <summary>
    /// Checks Whether User Has Muted or Not. and Set accordingly.
    /// </summary>
    public void MuteSound(bool mute)
    {
        if (mute == true)
        {
            SaveLoadHandler.coreData.soundMute = true;
            SaveLoadHandler.SaveCoreData();
            AudioListener.pause = true;
        }
        else
        {
            SaveLoadHandler.coreData.soundMute = false;
            SaveLoadHandler.SaveCoreData();
            AudioListener.pause = false;
        }
    }

    public void CheckNameOK()
    {
        // Empty names are ignored, so the saved name stays.
        if (inputField.text != string.Empty)
        {
            //change name
            UpdatePlayerUsername();
        }
    }

    /// <summary>
    /// Button to set playername
    /// </summary>
    public void UpdatePlayerUsername()
    {
        SaveLoadHandler.nameData.username = inputField.text;
        SaveLoadHandler.SaveNameData();
    }

    /// <summary>
    /// Button to Reset All accounts Progress.
    /// </summary>
    public void ResetProgress()
    {
        // Deletes saves, clears the in-memory cosmetics and destroys the controller, then the fade
        // object reloads the scene.
        SaveLoadHandler.DeleteAllData();
        GeneralGameController.instance.cosmetics = new GeneralGameController.CosmeticSetUp(); //RESET
        Destroy(GeneralGameController.instance.gameObject); //we destroy cos handle shops and clothings data
        reloadSceneFade.SetActive(true);
    }

    /// <summary>
    /// Called when IAP purchases are restored.
    /// </summary>
    public void RestoreSuccess()
    {
        //reset the noAds flag
        SaveLoadHandler.coreData.noAds = false;
        SaveLoadHandler.SaveCoreData();
    }
    #endregion
}
