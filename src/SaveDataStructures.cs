/*
 * Save payload classes, each deriving from SaveDataBase, whose public fields SaveLoadHandler
 * serializes to one JSON file per class. All are partial, so one class's fields can be declared in
 * more than one place.
 */
using System;
using UnityEngine;

#region CoreData

public partial class CoreData : SaveDataBase
{
}

public partial class NameSaveData : SaveDataBase
{
}

public partial class SaveDataBase
{
    /// <summary>
    /// Declared on the base class, so the JSON written for every save class carries this flag along
    /// with that subclass's own fields.
    /// </summary>
    public bool failInit = false;
}

#endregion

#region HighscoreData

public partial class HighScoreSaveData : SaveDataBase
{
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

public partial class CurrencySaveData : SaveDataBase
{
    public int feesMask;
    public int climbCollectables;
    public int holdCollectables;
    public int cosmeticGachaCount = 0;
}

#endregion

#region CosmeticData

public partial class CosmeticSaveData : SaveDataBase
{
}

#endregion

#region Hash Data
public partial class HashSaveData : SaveDataBase
{
    public string hashSaveHash;
}

#endregion

public partial class PoseDexSaveData : SaveDataBase
{
    public int[] poseUnlocked;
}

public partial class NotificationSaveData : SaveDataBase
{
    public bool[] eyesNotification;
    public bool[] rightShoulderNotification;
    public bool[] leftThighNotification;
}
