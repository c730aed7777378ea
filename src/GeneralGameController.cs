/*
 * Keeps one copy of this object alive across scene loads and runs the save-data lifecycle at
 * startup and shutdown. Start loads all saved data, and wipes and reloads it when a reset is
 * forced or the stored reset marker differs. It then either builds a first-run profile or restores
 * the saved outfit. Free items in the cosDB lists are marked unlocked in the saved arrays, and
 * LoadCosmeticsLockState copies those saved flags onto each database entry's locked field. Pause
 * and quit add tracked play time to the core data and save it, and quit also saves the current
 * outfit.
 */
using System;
using UnityEngine;

public class GeneralGameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject in Awake.
    /// </summary>
    public static GeneralGameController instance;

    public float timePlaying;

    /// <summary>
    /// When true, Start deletes every saved file on each launch, whatever the stored reset marker
    /// holds.
    /// </summary>
    public bool AlwaysStartFresh;

    public CustomisationDataBase cosDB;

    public UnityEngine.UI.Text showScreenresolution;

    /// <summary>
    /// Applied to Application.targetFrameRate in Start, so a value changed later has no effect
    /// until the next Start.
    /// </summary>
    public int targetFps = 30;

    public bool touching;
    public PoseDetection[] poses;

    public enum Scene { freeClimb, tutorial, cosmetic }

    public Scene currentScene = Scene.tutorial;

    public enum GameMode { freeClimb, tutorial, timeChallenge }

    public GameMode gameMode = GameMode.tutorial;

    [Header("Variables")]
    public ScriptableInt bank;
    public int currentLevel;
    public CosmeticSetUp cosmetics;
    
    [Serializable]
    public class CosmeticSetUp
    {
        public int SkinColor, HairStyle;

        /// <summary>
        /// Accessory slots start at -1, which is outside any array index, while SkinColor and
        /// HairStyle start at index 0.
        /// </summary>
        public int Head = -1, Back = -1, Butt = -1
            , LeftShoulder = -1, RightShoulder = -1, LeftWrist = -1, RightWrist = -1, LeftThigh = -1, RightThigh = -1
            , LeftAnkle = -1, RightAnkle = -1;

        /// <summary>
        /// Copies the fields one by one, so this object stays a separate instance from c; a plain
        /// assignment of a CosmeticSetUp would share one object.
        /// </summary>
        public void Clone(CosmeticSetUp c)
        {
            SkinColor = c.SkinColor;
            HairStyle = c.HairStyle;
            Head = c.Head;
            Back = c.Back;
            Butt = c.Butt;
            LeftShoulder = c.LeftShoulder;
            RightShoulder = c.RightShoulder;
            LeftWrist = c.LeftWrist;
            RightWrist = c.RightWrist;
            LeftThigh = c.LeftThigh;
            RightThigh = c.RightThigh;
            LeftAnkle = c.LeftAnkle;
            RightAnkle = c.RightAnkle;
        }
    }

    private void Awake()
    {
        // DontDestroyOnLoad applies only to the first instance, so the static reference always
        // points at the surviving object.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this.gameObject);
        }

        // Turns off the default Unity logger, so the Debug.Log calls in this class print nothing.
        Debug.unityLogger.logEnabled = false;

        cosDB.UsePartPrice();

        // The events are static, so OnDestroy removes the same pair of handlers; otherwise the
        // events would keep a reference to a destroyed object.
        GameController.OnGameStartEvent += GameController_OnGameStartEvent;
        GameController.OnGameLostEvent += GameController_OnGameLostEvent;
    }

    private void OnDestroy()
    {
        GameController.OnGameStartEvent -= GameController_OnGameStartEvent;
        GameController.OnGameLostEvent -= GameController_OnGameLostEvent;
    }

    void Start()
    {
        Application.targetFrameRate = targetFps;

        SaveLoadHandler.LoadAll();
        // Any stored marker other than the one written during first-run setup, including an empty
        // one, triggers a full wipe.
        if (AlwaysStartFresh || SaveLoadHandler.coreData.forceResetVersion != "1.3")
        {
            SaveLoadHandler.DeleteAllData();
            // Loads again after the delete, so the static data objects no longer hold the old
            // values.
            SaveLoadHandler.LoadAll();
        }

        // An empty game version means no first-run setup has been saved yet, which is also the
        // state right after a wipe.
        if (SaveLoadHandler.coreData.gameVersion == string.Empty)
        {
            Debug.Log("Setting up player data");
            SaveLoadHandler.coreData.gameVersion = "v" + Application.version;
            // Stamps the marker that the reset check above compares against, so the next launch
            // keeps this data.
            SaveLoadHandler.coreData.forceResetVersion = "1.3";
            UnlockFreeCosmetcis();
            SaveLoadHandler.coreData.unlockedFreeCosmetics = true;
            SaveLoadHandler.SaveCoreData();
            // Writes the current cosmetics into the saved data and saves the cosmetic file, which
            // also stores the unlock flags set just above.
            SaveOutfit();
            SaveLoadHandler.nameData.username = "Nood Climbr";
            SaveLoadHandler.SaveNameData();
        }
        else
        {
            // After this call, the field and the saved data refer to the same CosmeticSetUp, so
            // later outfit changes also change the saved copy in memory.
            LoadOutfit();

            // Covers saves that already have a game version but were written before the free items
            // were unlocked.
            if (!SaveLoadHandler.coreData.unlockedFreeCosmetics)
            {
                UnlockFreeCosmetcis();
                SaveLoadHandler.SaveCosmeticData();
                SaveLoadHandler.coreData.unlockedFreeCosmetics = true;
                SaveLoadHandler.SaveCoreData();
            }
        }

        // Runs after the unlocks above, so free items show as unlocked in the database in this
        // same launch.
        LoadCosmeticsLockState();
        bank.Init();
    }

    /// <summary>
    /// Each loop runs over the database list's length and indexes the saved array, so each saved
    /// array must be at least as long as its list. It only ever sets flags to true, so calling it
    /// again changes nothing.
    /// </summary>
    private void UnlockFreeCosmetcis()
    {
        for (int i = 0; i < cosDB.skinLists.list.Length; i++)
        {
            if (cosDB.skinLists.list[i].free)
            {
                SaveLoadHandler.cosmeticData.skinsUnlocked[i] = true;
            }
        }

        for (int i = 0; i < cosDB.hairLists.list.Length; i++)
        {
            if (cosDB.hairLists.list[i].free)
            {
                SaveLoadHandler.cosmeticData.hairUnlocked[i] = true;
            }
        }

        for (int i = 0; i < cosDB.buttLists.list.Length; i++)
        {
            if (cosDB.buttLists.list[i].free)
            {
                SaveLoadHandler.cosmeticData.buttAccesariesUnlocked[i] = true;
            }
        }

        for (int i = 0; i < cosDB.wraistLists.list.Length; i++)
        {
            if (cosDB.wraistLists.list[i].free)
            {
                SaveLoadHandler.cosmeticData.wraistAccesariesUnlocked[i] = true;
            }
        }

        for (int i = 0; i < cosDB.ankleLists.list.Length; i++)
        {
            if (cosDB.ankleLists.list[i].free)
            {
                SaveLoadHandler.cosmeticData.ankleAccesariesUnlocked[i] = true;
            }
        }

        for (int i = 0; i < cosDB.leftShoulderLists.list.Length; i++)
        {
            if (cosDB.leftShoulderLists.list[i].free)
            {
                SaveLoadHandler.cosmeticData.leftShoulderAccesariesUnlocked[i] = true;
            }
        }

        for (int i = 0; i < cosDB.rightShoulderLists.list.Length; i++)
        {
            if (cosDB.rightShoulderLists.list[i].free)
            {
                SaveLoadHandler.cosmeticData.rightShoulderAccesariesUnlocked[i] = true;
            }
        }

        for (int i = 0; i < cosDB.leftThighLists.list.Length; i++)
        {
            if (cosDB.leftThighLists.list[i].free)
            {
                SaveLoadHandler.cosmeticData.leftThighAccesariesUnlocked[i] = true;
            }
        }

        for (int i = 0; i < cosDB.rightThighLists.list.Length; i++)
        {
            if (cosDB.rightThighLists.list[i].free)
            {
                SaveLoadHandler.cosmeticData.rightThighAccesariesUnlocked[i] = true;
            }
        }
    }

    private void GameController_OnGameStartEvent()
    {
        
    }

    private void GameController_OnGameLostEvent()
    {
        
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (PlayTimeTracker.instance != null)
            {
                // Adds this session's time to the total and resets the tracker, so each span is
                // added once, even when the app is quit while paused.
                SaveLoadHandler.coreData.timePlayed += PlayTimeTracker.instance.timePlaying;
                PlayTimeTracker.instance.timePlaying = 0;
                SaveLoadHandler.SaveCoreData();
            }
            SaveLoadHandler.SaveNotificationData();
        }
        else if (PlayTimeTracker.instance != null)
        {
            // On resume the tracker restarts from zero, so any time it counted while the app was
            // paused is dropped.
            PlayTimeTracker.instance.timePlaying = 0;
        }
    }

    void OnApplicationQuit()
    {
        SaveOutfit();

        if (PlayTimeTracker.instance != null)
        {
            SaveLoadHandler.coreData.timePlayed += PlayTimeTracker.instance.timePlaying;
            SaveLoadHandler.SaveCoreData();
        }
        SaveLoadHandler.SaveNotificationData();
    }

    internal void LoadOutfit()
    {
        cosmetics = SaveLoadHandler.cosmeticData.cosmeticSetUp;
    }

    internal void SaveOutfit()
    {
        // Skips the save when no cosmetic data has been loaded.
        if (SaveLoadHandler.cosmeticData != null)
        {
            SaveLoadHandler.cosmeticData.cosmeticSetUp = cosmetics;
            
            SaveLoadHandler.SaveCosmeticData();
        }
    }

    /// <summary>
    /// Each loop here runs over the saved array's length and indexes the database list, the reverse
    /// of UnlockFreeCosmetcis. For example, skinsUnlocked = {true, false} sets skin 0 to unlocked
    /// and skin 1 to locked.
    /// </summary>
    internal void LoadCosmeticsLockState()
    {
        //Skins
        for (int i = 0; i < SaveLoadHandler.cosmeticData.skinsUnlocked.Length; i++)
            cosDB.skinLists.list[i].locked = !SaveLoadHandler.cosmeticData.skinsUnlocked[i];

        for (int i = 0; i < SaveLoadHandler.cosmeticData.hairUnlocked.Length; i++)
            cosDB.hairLists.list[i].locked = !SaveLoadHandler.cosmeticData.hairUnlocked[i];

        for (int i = 0; i < SaveLoadHandler.cosmeticData.buttAccesariesUnlocked.Length; i++)
            cosDB.buttLists.list[i].locked = !SaveLoadHandler.cosmeticData.buttAccesariesUnlocked[i];

        for (int i = 0; i < SaveLoadHandler.cosmeticData.wraistAccesariesUnlocked.Length; i++)
            cosDB.wraistLists.list[i].locked = !SaveLoadHandler.cosmeticData.wraistAccesariesUnlocked[i];

        for (int i = 0; i < SaveLoadHandler.cosmeticData.ankleAccesariesUnlocked.Length; i++)
            cosDB.ankleLists.list[i].locked = !SaveLoadHandler.cosmeticData.ankleAccesariesUnlocked[i];

        for (int i = 0; i < SaveLoadHandler.cosmeticData.leftShoulderAccesariesUnlocked.Length; i++)
            cosDB.leftShoulderLists.list[i].locked = !SaveLoadHandler.cosmeticData.leftShoulderAccesariesUnlocked[i];

        for (int i = 0; i < SaveLoadHandler.cosmeticData.rightShoulderAccesariesUnlocked.Length; i++)
            cosDB.rightShoulderLists.list[i].locked = !SaveLoadHandler.cosmeticData.rightShoulderAccesariesUnlocked[i];

        for (int i = 0; i < SaveLoadHandler.cosmeticData.leftThighAccesariesUnlocked.Length; i++)
            cosDB.leftThighLists.list[i].locked = !SaveLoadHandler.cosmeticData.leftThighAccesariesUnlocked[i];

        for (int i = 0; i < SaveLoadHandler.cosmeticData.rightThighAccesariesUnlocked.Length; i++)
            cosDB.rightThighLists.list[i].locked = !SaveLoadHandler.cosmeticData.rightThighAccesariesUnlocked[i];
    }

    /// <summary>
    /// Sets only the mode field; nothing else in this class reads gameMode.
    /// </summary>
    public void EnterFreeClimbMode()
    {
        gameMode = GameMode.freeClimb;
    }

    public void EnterChallengeMode()
    {
        
    }

    public void BackToMenu()
    {
       
    }
}
