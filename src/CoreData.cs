using System;
using UnityEngine;

[Serializable]
public partial class SaveDataBase
{
    //Put Common variables or function here for all SaveData(e.g. Time played)   
}
/// <summary>
/// Core Save Data such as First time player, Audio Setting, and Quality Setting
/// </summary>
[Serializable]
public partial class CoreData : SaveDataBase
{
    private bool debugMode = false;
    public  string gameVersion = String.Empty;
    public  bool doneTutorial;
    public  bool soundMute;
    public  bool unlockedFreeCosmetics;
    /// <summary>
    /// Defaults to quality level 1 for a new save.
    /// </summary>
    public  int quality = 1;
    /// <summary>
    /// Kept as a string so it can be compared against a version text; defaults to "0".
    /// </summary>
    public  string forceResetVersion = "0";
    public  float timePlayed;
    public  bool noAds;
    public  int getGearSeenCount;
}

/// <summary>
/// Name of the player
/// </summary>
[Serializable]
public partial class NameSaveData : SaveDataBase
{
    public string username = string.Empty;
}

/// <summary>
/// High Score of the player
/// </summary>
[Serializable]
public partial class HighScoreSaveData : SaveDataBase
{
    public int gamesPlayed;
    public int highScoreFreeClimb;
    public int highScorePoseReached;
    public int highScoreStarCollected;
    public int highScorelongestChain;
}

/// <summary>
/// Current Currency in-game
/// </summary>
[Serializable]
public partial class CurrencySaveData : SaveDataBase
{
    public int currencyPoint = 0;
}

/// <summary>
/// Cosmetic unlocked of the player (via purchased or completed requirements)
/// </summary>
[Serializable]
public partial class CosmeticSaveData : SaveDataBase
{
    /// <summary>
    /// Each unlocked array is indexed by item position in its category, so reordering items shifts
    /// which ones read as unlocked.
    /// </summary>
    public GeneralGameController.CosmeticSetUp cosmeticSetUp;
    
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
/// <summary>
/// Per-item flags indexed like the cosmetic arrays; no left thigh or right shoulder arrays are kept
/// here.
/// </summary>
[Serializable]
public partial class NotificationSaveData : SaveDataBase
{
    public bool[] skinsNotification;
    public bool[] hairNotification;
    public bool[] buttNotification;
    public bool[] wraistNotification;
    public bool[] ankleNotification;
    public bool[] leftShoulderNotification;
    public bool[] rightThighNotification;
    public bool[] poseNotification;
}

/// <summary>
/// To identify the player's current login streak and time until next reward
/// </summary>
[Serializable]
public partial class LoginSaveData : SaveDataBase
{
    public int LoginStreak;
    /// <summary>
    /// Stored as int, while the server tracker in RewardsManager sends NextEligibleGrant as a
    /// string.
    /// </summary>
    public int NextEligibleGrant;
}

/// <summary>
/// One hash string per save type, kept next to the data it stands for; a new save type needs a new
/// field here.
/// </summary>
[Serializable]
public partial class HashSaveData : SaveDataBase
{
    public string coreSaveHash;
    public string nameSaveHash;
    public string highScoreSaveHash;
    public string currencySaveHash;
    public string cosmeticSaveHash;
    public string poseDexSaveHash;
    public string notificationSaveHash;
}

/// <summary>
///Pose Dex Saved Data
/// </summary>
[Serializable]
public partial class PoseDexSaveData : SaveDataBase
{
    public int saveCurCount;
    public int savePoseMilestoneCount;
    /// <summary>
    /// Starts as an empty array rather than null, so a fresh save can be iterated without a null
    /// check.
    /// </summary>
    public int[] saveUnlockedPoseID = new int[]{};
}
