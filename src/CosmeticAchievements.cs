/*
 * Awards count-based achievements for six cosmetic categories, each with its own AchievementInfo
 * array. Start restores every entry's triggered flag from PlayerPrefs through LoadTriggeredFlags,
 * so the Check methods should run after Start or they may award an entry that was already earned.
 * Each Check method counts the unlocked items in one or two lists of the shared customisation
 * database. It then awards every not-yet-triggered entry whose threshold equals that count,
 * setting the entry's flag and storing 1 under its ID.
 */
using UnityEngine;

/// <summary>
/// For achievements relating to cosmetics being bought
/// </summary>
public class CosmeticAchievements : AchievementScript
{
    #region Variables

    /// <summary>
    /// Shared source of the item lists; each Check method reads the locked flag of every item in
    /// its lists, so this must be assigned before any Check call.
    /// </summary>
    public CustomisationDataBase achievementDB;

    public AchievementInfo[] m_skinCosmeticAchievements;

    public AchievementInfo[] m_headCosmeticsAchievements;

    public AchievementInfo[] m_bodyCosmeticsAchievements;

    public AchievementInfo[] m_wristCosmeticsAchievements;

    public AchievementInfo[] m_ankleCosmeticsAchievements;

    /// <summary>
    /// Compared against the right-thigh and left-shoulder lists added together, not against a
    /// single list.
    /// </summary>
    public AchievementInfo[] m_tattooCosmeticsAchievements;

    #endregion

    #region Monomethods

    // Start is called before the first frame update
    void Start()
    {
        LoadTriggeredFlags(ref m_skinCosmeticAchievements);
        
        LoadTriggeredFlags(ref m_headCosmeticsAchievements);

        LoadTriggeredFlags(ref m_bodyCosmeticsAchievements);

        LoadTriggeredFlags(ref m_wristCosmeticsAchievements);

        LoadTriggeredFlags(ref m_ankleCosmeticsAchievements);

        LoadTriggeredFlags(ref m_tattooCosmeticsAchievements);
        
    }


    /// <summary>
    /// Used by every category in Start. For each entry, a stored 1 sets the triggered flag, any
    /// other stored value leaves the flag as it was, and a missing key is seeded with 0 so later
    /// runs find it. Writing through achievements[i] updates the element inside the field's own
    /// array.
    /// </summary>
    private void LoadTriggeredFlags(ref AchievementInfo[] achievements)
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            if (PlayerPrefs.HasKey(achievements[i].m_achievementID))
            {
                if (PlayerPrefs.GetInt(achievements[i].m_achievementID) == 1)
                {
                    achievements[i].m_hasBeenTriggered = true;
                }
            }
            else
            {
                PlayerPrefs.SetInt(achievements[i].m_achievementID, 0);
            }
        }
    }


    #endregion

    #region Methods


    /// <summary>
    /// Checks if the coutn matches the number of the amount to trigger the achievement
    /// </summary>
    public void CheckSkinCosmetics()
    {
        // Recounted from zero on every call, so the value is the current unlocked total rather
        // than a running tally.
        int unlockedCount = 0;

        for (int i =0; i < achievementDB.skinLists.list.Length; i ++) 
        {
            if(!achievementDB.skinLists.list[i].locked)
            {
                unlockedCount++;
            }
        }

        for(int i =0; i < m_skinCosmeticAchievements.Length;i++)
        {
            // The threshold must equal the count exactly. With 10 skins of which 3 are unlocked,
            // unlockedCount is 3 and only entries needing 3 fire. If the count goes from 2 to 4
            // between calls, an entry needing 3 is never awarded here. Several entries with the
            // same threshold all fire in one call.
            if (m_skinCosmeticAchievements[i].m_amountNeededToTriggerAchievement == unlockedCount && !m_skinCosmeticAchievements[i].m_hasBeenTriggered)
            {
                // Order matters: the achievement is raised first, then the in-memory flag blocks
                // repeats this session, then the stored 1 restores that flag on the next Start.
                TriggerAchievement(m_skinCosmeticAchievements[i].m_achievementID);
                m_skinCosmeticAchievements[i].m_hasBeenTriggered = true;
                PlayerPrefs.SetInt(m_skinCosmeticAchievements[i].m_achievementID, 1);
            }
        }

    }

    public void CheckHeadCosmetics()
    {
        int unlockedCount = 0;
        

        // Head achievements count the items in hairLists.
        for (int i = 0; i < achievementDB.hairLists.list.Length; i++) 
        {
            if (!achievementDB.hairLists.list[i].locked)
            {
                unlockedCount++;
            }
        }

        for(int i =0; i < m_headCosmeticsAchievements.Length; i++)
        {
            if(m_headCosmeticsAchievements[i].m_amountNeededToTriggerAchievement == unlockedCount && !m_headCosmeticsAchievements[i].m_hasBeenTriggered)
            {
                TriggerAchievement(m_headCosmeticsAchievements[i].m_achievementID);
                m_headCosmeticsAchievements[i].m_hasBeenTriggered = true;
                PlayerPrefs.SetInt(m_headCosmeticsAchievements[i].m_achievementID, 1);
            }
        }
    }

    public void CheckBodyCosmetics()
    {
        int unlockedCount = 0;


        // Body achievements count the items in buttLists.
        for(int i = 0; i < achievementDB.buttLists.list.Length; i++)
        {
            if(!achievementDB.buttLists.list[i].locked)
            {
                unlockedCount++;
            }
        }

        for(int i =0; i < m_bodyCosmeticsAchievements.Length; i ++)
        {
            if(m_bodyCosmeticsAchievements[i].m_amountNeededToTriggerAchievement == unlockedCount && !m_bodyCosmeticsAchievements[i].m_hasBeenTriggered)
            {
                TriggerAchievement(m_bodyCosmeticsAchievements[i].m_achievementID);
                m_bodyCosmeticsAchievements[i].m_hasBeenTriggered = true;
                PlayerPrefs.SetInt(m_bodyCosmeticsAchievements[i].m_achievementID, 1);
            }
        }
    }


    public void CheckWristsCosmetics()
    {
        int unlockedCount = 0;


        // Wrist achievements count the items in wraistLists.
        for(int i =0; i < achievementDB.wraistLists.list.Length; i++)
        {
            if(!achievementDB.wraistLists.list[i].locked)
            {
                unlockedCount++;
            }
        }


        for(int i =0; i < m_wristCosmeticsAchievements.Length; i++)
        {
            if (m_wristCosmeticsAchievements[i].m_amountNeededToTriggerAchievement == unlockedCount && !m_wristCosmeticsAchievements[i].m_hasBeenTriggered)
            {
                TriggerAchievement(m_wristCosmeticsAchievements[i].m_achievementID);
                m_wristCosmeticsAchievements[i].m_hasBeenTriggered = true;
                PlayerPrefs.SetInt(m_wristCosmeticsAchievements[i].m_achievementID, 1);
            }
        }
    }


    public void CheckAnkleCosmetics()
    {
        int unlockedCount = 0;


        for(int i =0; i < achievementDB.ankleLists.list.Length; i++)
        {
            if(!achievementDB.ankleLists.list[i].locked)
            {
                unlockedCount++;
            }
        }

        for(int i =0; i < m_ankleCosmeticsAchievements.Length; i++)
        {
            if(m_ankleCosmeticsAchievements[i].m_amountNeededToTriggerAchievement == unlockedCount && !m_ankleCosmeticsAchievements[i].m_hasBeenTriggered)
            {
                TriggerAchievement(m_ankleCosmeticsAchievements[i].m_achievementID);
                m_ankleCosmeticsAchievements[i].m_hasBeenTriggered = true;
                PlayerPrefs.SetInt(m_ankleCosmeticsAchievements[i].m_achievementID, 1);
            }
        }
    }

    public void CheckTattooCosmetics()
    {
        int unlockedCount = 0;


        for(int i =0; i <achievementDB.rightThighLists.list.Length; i++)
        {
            if(!achievementDB.rightThighLists.list[i].locked)
            {
                unlockedCount++;
            }
        }

        // Adds onto the same counter, so tattoo thresholds compare against both areas together: 2
        // unlocked right-thigh items plus 1 left-shoulder item give 3.
        for(int i =0; i <achievementDB.leftShoulderLists.list.Length; i++)
        {
            if(!achievementDB.leftShoulderLists.list[i].locked)
            {
                unlockedCount++;
            }
        }

        for(int i= 0; i < m_tattooCosmeticsAchievements.Length; i++)
        {
            if(m_tattooCosmeticsAchievements[i].m_amountNeededToTriggerAchievement == unlockedCount && !m_tattooCosmeticsAchievements[i].m_hasBeenTriggered)
            {
                TriggerAchievement(m_tattooCosmeticsAchievements[i].m_achievementID);
                m_tattooCosmeticsAchievements[i].m_hasBeenTriggered = true;
                PlayerPrefs.SetInt(m_tattooCosmeticsAchievements[i].m_achievementID, 1);
            }
        }
    }
    #endregion
}
