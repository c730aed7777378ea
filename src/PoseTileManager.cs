using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pose dex: which poses the player has found, and how many, kept in
/// SaveLoadHandler.poseDexData.
/// </summary>
public class PoseTileManager : MonoBehaviour
{
    public static PoseTileManager instance;

    public int currentCount;

    List<int> unlockedPoseID = new List<int>();

    void Awake()
    {
        instance = this;

        // On the first launch the save data is loaded later, and LoadPoseDexData calls LoadPoseDex
        // then.
        if (SaveLoadHandler.poseDexData != null)
        {
            LoadPoseDex();
        }
    }

    public void LoadPoseDex()
    {
        unlockedPoseID = new List<int>(SaveLoadHandler.poseDexData.saveUnlockedPoseID);
        currentCount = SaveLoadHandler.poseDexData.saveCurCount;
    }

    public bool ListContainsTileID(int id)
    {
        return unlockedPoseID.Contains(id);
    }

    /// <summary>
    /// Adds a newly found pose to the dex and saves it; a pose already found changes nothing.
    /// </summary>
    public void UnlockPose(int id)
    {
        if (!unlockedPoseID.Contains(id))
        {
            unlockedPoseID.Add(id);
            currentCount++;

            SaveLoadHandler.poseDexData.saveUnlockedPoseID = unlockedPoseID.ToArray();
            SaveLoadHandler.poseDexData.saveCurCount = currentCount;
            SaveLoadHandler.SavePoseDexData();
        }
    }
}
