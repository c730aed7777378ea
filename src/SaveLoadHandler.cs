/*
 * Writes seven save objects as JSON to their own files under Application.persistentDataPath, and
 * after each write stores a SHA-256 of that text in the shared hash object and rewrites
 * HashData.json. LoadAll makes sure HashData.json exists, then runs each per-type loader, which
 * rereads the hash file, reads its data file and accepts the text only when its hash matches the
 * stored one. On a mismatch, a missing file or any exception, the loader builds a default object
 * and saves it at once, so the file and its hash agree from then on. Each save raises its own
 * event after writing, and OnGameLoaded is raised after all seven loaders finish. The cosmetic and
 * notification loaders read array sizes from GeneralGameController.instance, which must exist when
 * they run.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Keeps every save slot as static state with a SHA-256 hash per file in HashData.json, so a file
/// whose hash no longer matches is rejected on load and replaced with defaults. Save and load call
/// instance.ComputeHash, so Awake must have run first.
/// </summary>
public class SaveLoadHandler : MonoBehaviour
{
    /// <summary>
    /// Gates the Debug.Log traces in the save and load methods; it is set to true here and nothing
    /// in this class changes it.
    /// </summary>
    private static bool debugMode = true;
    /// <summary>
    /// Singleton set by the first Awake. Hashing goes through it, so a save before Awake throws,
    /// and a loader's fallback save then throws too, letting the exception leave the loader.
    /// </summary>
    public static SaveLoadHandler instance;
    /// <summary>
    /// Signature shared by the per-type save events; the argument is the static object that was
    /// just written.
    /// </summary>
    public delegate void GameSaved(SaveDataBase data);
    public static event GameSaved OnCoreDataSaved;
    public static event GameSaved OnNameDataSaved;
    public static event GameSaved OnHighScoreSaved;
    public static event GameSaved OnCurrencySaved;
    public static event GameSaved OnCosmeticSaved;
    public static event GameSaved OnPoseDexSaved;
    public static event GameSaved OnNotificationSaved;

    public delegate void NoArg();
    /// <summary>
    /// Raised at the end of LoadAll, including when some loaders fell back to defaults.
    /// </summary>
    public static event NoArg OnGameLoaded;

    /// <summary>
    /// Live save state shared across scenes. Loaders assign new objects rather than filling
    /// existing ones, so anything that cached an earlier reference keeps the old object.
    /// </summary>
    public static CoreData coreData;
    public static NameSaveData nameData;
    public static HighScoreSaveData highScoreData;
    public static CurrencySaveData currencyData;
    public static CosmeticSaveData cosmeticData;
    /// <summary>
    /// Holds one hash per data file. It is replaced by a fresh parse of HashData.json at the start
    /// of each loader, and it must be non-null before any save, because each save writes a hash
    /// into one of its fields.
    /// </summary>
    public static HashSaveData hashData;
    public static PoseDexSaveData poseDexData;
    public static NotificationSaveData notificationData;
    public CoreData view;
    public NameSaveData nameView;
    public HighScoreSaveData highScoreView;
    public CurrencySaveData currencyView;
    public CosmeticSaveData cosmeticView;
    public PoseDexSaveData poseDexView;
    public NotificationSaveData notificationView;

    /// <summary>
    /// The first instance becomes the singleton and survives scene loads; any later one destroys
    /// its whole GameObject, not just this component.
    /// </summary>
    private void Awake()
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

    /// <summary>
    /// Each per-type save rewrites HashData.json, so a full save writes it seven times; once the
    /// last call returns, it holds current hashes for all seven files. An exception in one save
    /// stops the saves after it.
    /// </summary>
    [Button(ButtonSizes.Small)]
    public static void Save()
    {
        SaveCoreData();

        SaveNameData();

        SaveHighScoreData();

        SaveCurrencyData();

        SaveCosmeticData();
        SavePoseDexData();
        SaveNotificationData();
    }

    /// <summary>
    /// Inspector button entry point; the static method below does the work.
    /// </summary>
    [Button(ButtonSizes.Small)]
    public void DeleteSave()
    {
        DeleteAllData();
    }

    /// <summary>
    /// Removes the files only; the static objects stay in memory. A later LoadAll then finds no
    /// hash file, writes a new one, and every loader fails to read its data file and saves
    /// defaults.
    /// </summary>
    public static void DeleteAllData()
    {
        File.Delete(Path.Combine(Application.persistentDataPath, "CoreData.json"));
        File.Delete(Path.Combine(Application.persistentDataPath, "NameData.json"));
        File.Delete(Path.Combine(Application.persistentDataPath, "HighScoreData.json"));
        File.Delete(Path.Combine(Application.persistentDataPath, "CurrencyData.json"));
        File.Delete(Path.Combine(Application.persistentDataPath, "CosmeticData.json"));
        File.Delete(Path.Combine(Application.persistentDataPath, "PoseDexData.json"));
        File.Delete(Path.Combine(Application.persistentDataPath, "NotificationData.json"));

        File.Delete(Path.Combine(Application.persistentDataPath, "HashData.json"));
    }

    public static void SaveCoreData()
    {
        try
        {
            if (debugMode)
            {
                Debug.Log("SaveCoreData");
            }

            // The data file is written and its hash stored in hashData before HashData.json is
            // written; reversing the two would save the old hash, and the next load would reject
            // the new data.
            SaveData(coreData, "CoreData.json", ref hashData.coreSaveHash);
            // The hash of HashData.json itself goes to dummyRef, because no loader checks that
            // file against a hash.
            SaveData(hashData, "HashData.json", ref dummyRef);

            // The event is null when nothing has subscribed; the check avoids a
            // NullReferenceException from Invoke.
            if (OnCoreDataSaved != null)
            {
                OnCoreDataSaved.Invoke(coreData);
            }
        }
        catch (System.Exception)
        {
            // Rethrows unchanged; the saved event is then not raised and the caller sees the
            // original exception.
            throw;
        }
    }

    public static void SaveNameData()
    {
        try
        {
            if (debugMode)
            {
                Debug.Log("SaveNameData");
            }

            SaveData(nameData, "NameData.json", ref hashData.nameSaveHash);
            SaveData(hashData, "HashData.json", ref dummyRef);

            if (OnNameDataSaved != null)
            {
                OnNameDataSaved.Invoke(nameData);
            }
        }
        catch (System.Exception)
        {
            throw;
        }
    }

    public static void SaveHighScoreData()
    {
        try
        {
            if (debugMode)
            {
                Debug.Log("SaveHighScoreData");
            }

            SaveData(highScoreData, "HighScoreData.json", ref hashData.highScoreSaveHash);
            // Logs the high-score field on every save, outside the debugMode check.
            Debug.Log(highScoreData.highScoreFreeClimb);
            SaveData(hashData, "HashData.json", ref dummyRef);

            if (OnHighScoreSaved != null)
            {
                OnHighScoreSaved.Invoke(highScoreData);
            }
        }
        catch (System.Exception)
        {
            throw;
        }
    }

    public static void SaveCurrencyData()
    {
        try
        {
            if (debugMode)
            {
                Debug.Log("SaveCurrencyData");
            }

            SaveData(currencyData, "CurrencyData.json", ref hashData.currencySaveHash);
            SaveData(hashData, "HashData.json", ref dummyRef);

            if (OnCurrencySaved != null)
            {
                OnCurrencySaved.Invoke(currencyData);
            }
        }
        catch (System.Exception)
        {
            throw;
        }
    }

    public static void SaveCosmeticData()
    {
        try
        {
            if (debugMode)
            {
                Debug.Log("SaveCosmeticData");
            }

            SaveData(cosmeticData, "CosmeticData.json", ref hashData.cosmeticSaveHash);
            SaveData(hashData, "HashData.json", ref dummyRef);

            if (OnCosmeticSaved != null)
            {
                OnCosmeticSaved.Invoke(cosmeticData);
            }
        }
        catch (System.Exception)
        {
            throw;
        }
    }

    public static void SavePoseDexData()
    {
        try
        {
            if (debugMode)
            {
                Debug.Log("SavePoseDexData");
            }

            // Follows the same write-then-hash-file order as SaveCoreData.
            SaveData(poseDexData, "PoseDexData.json", ref hashData.poseDexSaveHash);
            SaveData(hashData, "HashData.json", ref dummyRef);

            if (OnPoseDexSaved != null)
            {
                OnPoseDexSaved.Invoke(poseDexData);
            }
        }
        catch (System.Exception)
        {
            throw;
        }
    }

    public static void SaveNotificationData()
    {
        try
        {
            if (debugMode)
            {
                Debug.Log("SaveNotificationData");
            }

            SaveData(notificationData, "NotificationData.json", ref hashData.notificationSaveHash);
            SaveData(hashData, "HashData.json", ref dummyRef);

            if (OnNotificationSaved != null)
            {
                OnNotificationSaved.Invoke(notificationData);
            }
        }
        catch (System.Exception)
        {
            throw;
        }
    }

    [Button(ButtonSizes.Small)]
    public static void LoadAll()
    {
        if (debugMode)
        {
            Debug.Log("LoadAllData");
        }

        string hashPath = Path.Combine(Application.persistentDataPath, "HashData.json");

        //load the hash data
        if (!File.Exists(hashPath))
        {
            HashSaveData hashData = new HashSaveData();

            // The hash object is written to disk at once because every loader below reads
            // HashData.json from disk before touching its own data file.
            File.WriteAllText(hashPath, JsonUtility.ToJson(hashData, true));

            SaveLoadHandler.hashData = hashData;
        }
        else
        {
            string hashDataString = File.ReadAllText(hashPath);
            // Each loader below parses the file again and replaces this object.
            SaveLoadHandler.hashData = JsonUtility.FromJson<HashSaveData>(hashDataString);
        }

        // When one loader falls back, its save rewrites HashData.json before the next loader
        // rereads it, so the hash it recorded is carried forward. LoadCosmeticData and
        // LoadNotificationData need GeneralGameController.instance set by this point.
        LoadCoreData();
        LoadNameData();
        LoadHighScoreData();
        LoadCurrencyData();
        LoadCosmeticData();
        LoadPoseDexData();
        LoadNotificationData();

        // Subscribers run after every static object has been assigned, whether loaded or
        // defaulted.
        if (OnGameLoaded != null)
        {
            OnGameLoaded.Invoke();
        }
    }

    /// <summary>
    /// Each loader follows the same steps: reread HashData.json into hashData, read and verify its
    /// own file, then either deserialize the text or save a default.
    /// </summary>
    public static void LoadCoreData()
    {
        try
        {
            // Because the hash file is reread here, this loader sees hashes saved since LoadAll
            // ran. If the file is missing, ReadAllText throws and the catch saves a default, which
            // needs hashData to be non-null already.
            string coreDataHashPath = Path.Combine(Application.persistentDataPath, "HashData.json");
            string coreDataHashString = File.ReadAllText(coreDataHashPath);
            hashData = JsonUtility.FromJson<HashSaveData>(coreDataHashString);

            // An empty result means the hash check failed; a missing or unreadable file throws
            // instead and reaches the catch, so both paths end with a default object saved over
            // the old file.
            var savedJson = GetSavedJsonData("CoreData.json", ref hashData.coreSaveHash);

            if (savedJson != string.Empty)
            {
                coreData = JsonUtility.FromJson<CoreData>(savedJson);
            }
            else
            {
                coreData = new CoreData();
                // Saving the default right away records its hash, so the next load accepts it.
                SaveCoreData();
            }
        }
        catch
        {
            coreData = new CoreData();
            SaveCoreData();
        }
    }

    public static void LoadNameData()
    {
        try
        {
            string nameDataHashPath = Path.Combine(Application.persistentDataPath, "HashData.json");
            string nameDataHashString = File.ReadAllText(nameDataHashPath);
            hashData = JsonUtility.FromJson<HashSaveData>(nameDataHashString);


            var savedJson = GetSavedJsonData("NameData.json", ref hashData.nameSaveHash);
            if (savedJson != string.Empty)
            {
                nameData = JsonUtility.FromJson<NameSaveData>(savedJson);
            }
            else
            {
                nameData = new NameSaveData();
                SaveNameData();
            }
        }
        catch
        {
            nameData = new NameSaveData();
            SaveNameData();
        }
    }

    public static void LoadHighScoreData()
    {
        try
        {
            string highScoreHashPath = Path.Combine(Application.persistentDataPath, "HashData.json");
            string highScoreHashString = File.ReadAllText(highScoreHashPath);
            hashData = JsonUtility.FromJson<HashSaveData>(highScoreHashString);


            var savedJson = GetSavedJsonData("HighScoreData.json", ref hashData.highScoreSaveHash);
            if (savedJson != string.Empty)
            {
                highScoreData = JsonUtility.FromJson<HighScoreSaveData>(savedJson);
            }
            else
            {
                highScoreData = new HighScoreSaveData();
                SaveHighScoreData();
            }
        }
        catch
        {
            highScoreData = new HighScoreSaveData();
            SaveHighScoreData();
        }
    }

    public static void LoadCurrencyData()
    {
        try
        {
            string currencyHashPath = Path.Combine(Application.persistentDataPath, "HashData.json");
            string currencyHashString = File.ReadAllText(currencyHashPath);
            hashData = JsonUtility.FromJson<HashSaveData>(currencyHashString);

            // For example, editing a number in CurrencyData.json by hand changes its text, so the
            // recomputed hash differs from the stored one and all currency fields reset to a new
            // default object.
            var savedJson = GetSavedJsonData("CurrencyData.json", ref hashData.currencySaveHash);
            if (savedJson != string.Empty)
            {
                currencyData = JsonUtility.FromJson<CurrencySaveData>(savedJson);
            }
            else
            {
                currencyData = new CurrencySaveData();
                SaveCurrencyData();
            }
        }
        catch
        {
            currencyData = new CurrencySaveData();
            SaveCurrencyData();
        }
    }

    public static void LoadCosmeticData()
    {
        try
        {
            string cosmeticHashPath = Path.Combine(Application.persistentDataPath, "HashData.json");
            string cosmeticHashString = File.ReadAllText(cosmeticHashPath);
            hashData = JsonUtility.FromJson<HashSaveData>(cosmeticHashString);

            var savedJson = GetSavedJsonData("CosmeticData.json", ref hashData.cosmeticSaveHash);
            if (savedJson != string.Empty)
            {
                cosmeticData = JsonUtility.FromJson<CosmeticSaveData>(savedJson);

                // Arrays that come back null are sized from the matching cosDB list, with every
                // entry false; an array already present keeps its stored length even if its list
                // now has a different length.
                if (cosmeticData.skinsUnlocked == null)
                {
                    cosmeticData.skinsUnlocked = new bool[GeneralGameController.instance.cosDB.skinLists.list.Length];
                }

                if (cosmeticData.hairUnlocked == null)
                {
                    cosmeticData.hairUnlocked = new bool[GeneralGameController.instance.cosDB.hairLists.list.Length];
                }

                if (cosmeticData.buttAccesariesUnlocked == null)
                {
                    cosmeticData.buttAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.buttLists.list.Length];
                }

                if (cosmeticData.wraistAccesariesUnlocked == null)
                {
                    cosmeticData.wraistAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.wraistLists.list.Length];
                }

                if (cosmeticData.ankleAccesariesUnlocked == null)
                {
                    cosmeticData.ankleAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.ankleLists.list.Length];
                }

                if (cosmeticData.leftShoulderAccesariesUnlocked == null)
                {
                    cosmeticData.leftShoulderAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.leftShoulderLists.list.Length];
                }

                if (cosmeticData.rightShoulderAccesariesUnlocked == null)
                {
                    cosmeticData.rightShoulderAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.rightShoulderLists.list.Length];
                }
                if (cosmeticData.leftThighAccesariesUnlocked == null)
                {
                    cosmeticData.leftThighAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.leftThighLists.list.Length];
                }

                if (cosmeticData.rightThighAccesariesUnlocked == null)
                {
                    cosmeticData.rightThighAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.rightThighLists.list.Length];
                }
            }
            else
            {
                // A failed hash check discards all unlocks: every array is allocated fresh, all
                // false, before saving.
                cosmeticData = new CosmeticSaveData();
                cosmeticData.skinsUnlocked = new bool[GeneralGameController.instance.cosDB.skinLists.list.Length];
                cosmeticData.hairUnlocked = new bool[GeneralGameController.instance.cosDB.hairLists.list.Length];
                cosmeticData.buttAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.buttLists.list.Length];
                cosmeticData.wraistAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.wraistLists.list.Length];
                cosmeticData.ankleAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.ankleLists.list.Length];
                cosmeticData.leftShoulderAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.leftShoulderLists.list.Length];
                cosmeticData.rightShoulderAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.rightShoulderLists.list.Length];
                cosmeticData.leftThighAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.leftThighLists.list.Length];
                cosmeticData.rightThighAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.rightThighLists.list.Length];
                SaveCosmeticData();
            }
        }
        catch
        {
            // This fallback reads GeneralGameController.instance again, so if that is what failed
            // in the try, this block throws too and the exception leaves the loader.
            cosmeticData = new CosmeticSaveData();
            cosmeticData.skinsUnlocked = new bool[GeneralGameController.instance.cosDB.skinLists.list.Length];
            cosmeticData.hairUnlocked = new bool[GeneralGameController.instance.cosDB.hairLists.list.Length];
            cosmeticData.buttAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.buttLists.list.Length];
            cosmeticData.wraistAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.wraistLists.list.Length];
            cosmeticData.ankleAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.ankleLists.list.Length];
            cosmeticData.leftShoulderAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.leftShoulderLists.list.Length];
            cosmeticData.rightShoulderAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.rightShoulderLists.list.Length];
            cosmeticData.leftThighAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.leftThighLists.list.Length];
            cosmeticData.rightThighAccesariesUnlocked = new bool[GeneralGameController.instance.cosDB.rightThighLists.list.Length];
            SaveCosmeticData();
        }
    }

    public static void LoadPoseDexData()
    {
        try
        {
            string poseDexHashPath = Path.Combine(Application.persistentDataPath, "HashData.json");
            string poseDexHashString = File.ReadAllText(poseDexHashPath);
            hashData = JsonUtility.FromJson<HashSaveData>(poseDexHashString);

            var savedJson = GetSavedJsonData("PoseDexData.json", ref hashData.poseDexSaveHash);
            if (savedJson != string.Empty)
            {
                poseDexData = JsonUtility.FromJson<PoseDexSaveData>(savedJson);
                // Only data read from a verified file triggers PoseTileManager.LoadPoseDex, and
                // only when a manager exists; the default paths do not call it.
                if (PoseTileManager.instance != null)
                {
                    PoseTileManager.instance.LoadPoseDex();
                }
            }
            else
            {
                poseDexData = new PoseDexSaveData();
                SavePoseDexData();
            }
        }
        catch
        {
            poseDexData = new PoseDexSaveData();
            SavePoseDexData();
        }
    }

    public static void LoadNotificationData()
    {
        // Same flow as LoadCosmeticData, with a guard against a null object and a backfill of the
        // notification arrays.
        try
        {
            string notificationHashPath = Path.Combine(Application.persistentDataPath, "HashData.json");
            string notificationHashString = File.ReadAllText(notificationHashPath);
            hashData = JsonUtility.FromJson<HashSaveData>(notificationHashString);

            var savedJson = GetSavedJsonData("NotificationData.json", ref hashData.notificationSaveHash);
            if (savedJson != string.Empty)
            {
                notificationData = JsonUtility.FromJson<NotificationSaveData>(savedJson);

                // Substitutes a fresh object if deserialization produced null, before its arrays
                // are read.
                if (notificationData == null)
                {
                    notificationData = new NotificationSaveData();
                }

                if (notificationData.skinsNotification == null)
                {
                    notificationData.skinsNotification = new bool[GeneralGameController.instance.cosDB.skinLists.list.Length];
                }

                if (notificationData.hairNotification == null)
                {
                    notificationData.hairNotification = new bool[GeneralGameController.instance.cosDB.hairLists.list.Length];
                }

                if (notificationData.buttNotification == null)
                {
                    notificationData.buttNotification = new bool[GeneralGameController.instance.cosDB.buttLists.list.Length];
                }

                if (notificationData.wraistNotification == null)
                {
                    notificationData.wraistNotification = new bool[GeneralGameController.instance.cosDB.wraistLists.list.Length];
                }

                if (notificationData.ankleNotification == null)
                {
                    notificationData.ankleNotification = new bool[GeneralGameController.instance.cosDB.ankleLists.list.Length];
                }

                if (notificationData.leftShoulderNotification == null)
                {
                    notificationData.leftShoulderNotification = new bool[GeneralGameController.instance.cosDB.leftShoulderLists.list.Length];
                }

                if (notificationData.rightThighNotification == null)
                {
                    notificationData.rightThighNotification = new bool[GeneralGameController.instance.cosDB.rightThighLists.list.Length];
                }

                // The pose array is sized from GeneralGameController.instance.poses; the other
                // backfilled arrays use the cosDB list lengths.
                if (notificationData.poseNotification == null)
                {
                    notificationData.poseNotification = new bool[GeneralGameController.instance.poses.Length];
                }
            }
            else
            {
                notificationData = new NotificationSaveData();

                notificationData.skinsNotification = new bool[GeneralGameController.instance.cosDB.skinLists.list.Length];
                notificationData.hairNotification = new bool[GeneralGameController.instance.cosDB.hairLists.list.Length];
                notificationData.buttNotification = new bool[GeneralGameController.instance.cosDB.buttLists.list.Length];
                notificationData.wraistNotification = new bool[GeneralGameController.instance.cosDB.wraistLists.list.Length];
                notificationData.ankleNotification = new bool[GeneralGameController.instance.cosDB.ankleLists.list.Length];
                notificationData.leftShoulderNotification = new bool[GeneralGameController.instance.cosDB.leftShoulderLists.list.Length];
                notificationData.rightThighNotification = new bool[GeneralGameController.instance.cosDB.rightThighLists.list.Length];
                notificationData.poseNotification = new bool[GeneralGameController.instance.poses.Length];
                SaveNotificationData();
            }
        }
        catch (System.Exception)
        {
            // As in LoadCosmeticData, this fallback needs GeneralGameController.instance and
            // throws if it is missing.
            notificationData = new NotificationSaveData();

            notificationData.skinsNotification = new bool[GeneralGameController.instance.cosDB.skinLists.list.Length];
            notificationData.hairNotification = new bool[GeneralGameController.instance.cosDB.hairLists.list.Length];
            notificationData.buttNotification = new bool[GeneralGameController.instance.cosDB.buttLists.list.Length];
            notificationData.wraistNotification = new bool[GeneralGameController.instance.cosDB.wraistLists.list.Length];
            notificationData.ankleNotification = new bool[GeneralGameController.instance.cosDB.ankleLists.list.Length];
            notificationData.leftShoulderNotification = new bool[GeneralGameController.instance.cosDB.leftShoulderLists.list.Length];
            notificationData.rightThighNotification = new bool[GeneralGameController.instance.cosDB.rightThighLists.list.Length];
            notificationData.poseNotification = new bool[GeneralGameController.instance.poses.Length];
            SaveNotificationData();
        }
    }

    /// <summary>
    /// Writes default objects straight to disk without hashing them, so the new hash object holds
    /// none of their hashes. The closing Save rewrites every file and records its hash, and the
    /// files and the hash file agree only after it runs.
    /// </summary>
    public static void CreateSaveFiles()
    {
        CoreData newCoreData = new CoreData();
        NameSaveData newNameData = new NameSaveData();
        HighScoreSaveData newHighScoreData = new HighScoreSaveData();
        CurrencySaveData newCurrencyData = new CurrencySaveData();
        CosmeticSaveData newCosmeticData = new CosmeticSaveData();
        PoseDexSaveData newPoseDexData = new PoseDexSaveData();
        NotificationSaveData newNotificationData = new NotificationSaveData();
        HashSaveData newHashData = new HashSaveData();

        string coreDataPath = Path.Combine(Application.persistentDataPath, "CoreData.json");
        File.WriteAllText(coreDataPath, JsonUtility.ToJson(newCoreData, true));
        coreData = newCoreData;


        string highScorePath = Path.Combine(Application.persistentDataPath, "HighScoreData.json");
        File.WriteAllText(highScorePath, JsonUtility.ToJson(newHighScoreData, true));
        highScoreData = newHighScoreData;

        string currencyPath = Path.Combine(Application.persistentDataPath, "CurrencyData.json");
        File.WriteAllText(currencyPath, JsonUtility.ToJson(newCurrencyData, true));
        currencyData = newCurrencyData;

        string cosmeticPath = Path.Combine(Application.persistentDataPath, "CosmeticData.json");
        File.WriteAllText(cosmeticPath, JsonUtility.ToJson(newCosmeticData, true));

        string namePath = Path.Combine(Application.persistentDataPath, "NameData.json");
        File.WriteAllText(namePath, JsonUtility.ToJson(newNameData, true));
        nameData = newNameData;

        string poseDexPath = Path.Combine(Application.persistentDataPath, "PoseDexData.json");
        File.WriteAllText(poseDexPath, JsonUtility.ToJson(newPoseDexData, true));
        poseDexData = newPoseDexData;

        string notificationPath = Path.Combine(Application.persistentDataPath, "NotificationData.json");
        File.WriteAllText(notificationPath, JsonUtility.ToJson(newNotificationData, true));
        notificationData = newNotificationData;
        cosmeticData = newCosmeticData;

        string hashPath = Path.Combine(Application.persistentDataPath, "HashData.json");
        File.WriteAllText(hashPath, JsonUtility.ToJson(newHashData, true));
        hashData = newHashData;

        // Save serializes the static fields, so each of them must already point at the new
        // objects, as assigned above.
        Save();
    }
    #region
    /// <summary>
    /// hashString is a ref to a field of hashData, so the computed hash lands there directly. The
    /// file is written before hashing, so if hashing throws, the new file is on disk with its old
    /// hash and fails the next load's check.
    /// </summary>
    private static void SaveData(SaveDataBase dataObj, string jsonName, ref string hashString)
    {
        string path = Path.Combine(Application.persistentDataPath, jsonName);
        string json = JsonUtility.ToJson(dataObj, true);
        File.WriteAllText(path, json);

        hashString = instance.ComputeHash(json);
    }

    /// <summary>
    /// The SHA-256 of the UTF-8 text is returned as 64 uppercase
    /// hex characters (32 bytes, "X2" each), so it can be compared by plain string equality.
    /// </summary>
    string ComputeHash(string jsonData)
    {
        SHA256Managed sha256 = new SHA256Managed();
        string hash = string.Empty;
        byte[] hashValue = sha256.ComputeHash(
            Encoding.UTF8.GetBytes(jsonData),
            0, Encoding.UTF8.GetByteCount(jsonData)
            );

        foreach (byte x in hashValue)
        {
            // X2 gives two uppercase digits per byte, so byte 10 becomes 0A and every byte adds
            // exactly two characters.
            hash += x.ToString("X2");
        }

        return hash;
    }

    /// <summary>
    /// The hash is taken of the text read back, which matches the text SaveData hashed when the
    /// file is unchanged. A null or empty stored hash can never equal the 64-character result, so a
    /// file with no recorded hash always fails.
    /// </summary>
    private static string GetSavedJsonData(string saveFileName, ref string saveHash)
    {
        string json;

        //Retrieving the saved json
        string path = Path.Combine(Application.persistentDataPath, saveFileName);
        json = File.ReadAllText(path);

        string generatedHash = instance.ComputeHash(json);
        if (generatedHash == saveHash)
        {
            return json;
        }
        else
        {
            HashError(generatedHash, saveHash);
            return string.Empty;
        }
    }

    /// <summary>
    /// Logs only; the caller returns string.Empty and the loader replaces the data with defaults.
    /// </summary>
    private static void HashError(string generatedHash, string savedHash)
    {
        Debug.LogError(
            "Incorrect Hash! restore to previous user save. " +
            "Generated hash: " + generatedHash +
            "Saved Core Hash: " + savedHash);
    }
    #endregion

    /// <summary>
    /// Target for the ref argument when HashData.json itself is saved; after each save it holds
    /// that file's latest hash.
    /// </summary>
    public static string dummyRef;
}
