using System;
using UnityEngine;

#region CoreData

[System.Serializable]
public class CoreData : SaveDataBase
{
}

[System.Serializable]
public class NameSaveData : SaveDataBase
{
}

/// <summary>
/// Shared base so SaveData and the GameSaved events can take any slot. Fields of subclasses are
/// serialized along with failInit.
/// </summary>
[System.Serializable]
public class SaveDataBase
{
    public bool failInit = false;
}

#endregion

#region HighscoreData

/// <summary>
/// JsonUtility writes only public or [SerializeField] fields of [Serializable] types. Renaming a
/// field makes an old file load that field as default, and the data is then re-hashed on the next
/// save.
/// </summary>
[System.Serializable]
public class HighScoreSaveData : SaveDataBase
{
    public long highScoreFreeClimb;
    public int highestTier;
    public int highestModule;
    public int level;
    public int highScoreHold;
    public int most24hMints;
    public int mostClimbClean;
    public int mostHoldClean;
}

#endregion

#region CurrencyData

[System.Serializable]
public class CurrencySaveData : SaveDataBase
{
    public int feesMask;
    public int climbCollectables;
    public int holdCollectables;
    public int cosmeticGachaCount = 0;
}

#endregion

#region CosmeticData

/// <summary>
/// Each array is indexed in parallel with the matching list in the cosmetic database. When a list
/// grows, existing arrays are not resized here.
/// </summary>
[System.Serializable]
public class CosmeticSaveData : SaveDataBase
{
    public bool[] skinsUnlocked;
    public bool[] hairUnlocked;
    public bool[] buttAccesariesUnlocked;
    public bool[] wraistAccesariesUnlocked;
    public bool[] ankleAccesariesUnlocked;
    public bool[] leftShoulderAccesariesUnlocked;
    public bool[] rightShoulderAccesariesUnlocked;
    public bool[] leftThighAccesariesUnlocked;
    public bool[] rightThighAccesariesUnlocked;
}

#endregion

#region Hash Data
/// <summary>
/// Holds one hash per slot file. The file itself is written without its own hash being checked.
/// </summary>
[System.Serializable]
public class HashSaveData : SaveDataBase
{
    public string nameSaveHash;
    public string coreSaveHash;
    public string highScoreSaveHash;
    public string currencySaveHash;
    public string cosmeticSaveHash;
    public string poseDexSaveHash;
    public string notificationSaveHash;
    public string hashSaveHash;
}

#endregion

[System.Serializable]
public class PoseDexSaveData : SaveDataBase
{
    public int[] poseUnlocked;
}

/// <summary>
/// Unread-item flags, with arrays laid out like CosmeticSaveData plus one flag per pose.
/// </summary>
[System.Serializable]
public class NotificationSaveData : SaveDataBase
{
    public bool[] skinsNotification;
    public bool[] hairNotification;
    public bool[] buttNotification;
    public bool[] wraistNotification;
    public bool[] eyesNotification;
    public bool[] ankleNotification;
    public bool[] leftShoulderNotification;
    public bool[] rightShoulderNotification;
    public bool[] leftThighNotification;
    public bool[] rightThighNotification;
    public bool[] poseNotification;
}
