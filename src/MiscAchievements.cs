using UnityEngine;



/// <summary>
/// Simply one off achievements that are achieved by doing these things a singular time
/// </summary>
public class MiscAchievements : AchievementScript
{
    #region Variables

    /// <summary>
    /// First achievement for finsihing the in game tutorial
    /// </summary>
    public AchievementInfo m_completedTheTutorial;

    /// <summary>
    /// A achievement given for dieing for the first time
    /// </summary>
    public AchievementInfo m_diedForTheFirstTime;

    /// <summary>
    /// Achievement fgiven for opening the cosmetics screen
    /// </summary>
    public AchievementInfo m_openedCosmeticsScreen;

    /// <summary>
    /// Achievement given when the player opens the poses screen
    /// </summary>
    public AchievementInfo m_openedPoseScreen;

    /// <summary>
    /// Achievement given when the player equips a cosmetic on all body parts
    /// </summary>
    public AchievementInfo m_haveACosmeticEquippedOnAllBodyParts;

    /// <summary>
    /// An achievement given for buying a cosmetic with a discounted price
    /// </summary>
    public AchievementInfo m_buyADiscountedCosmetic;

    #endregion

    #region Monomethods

    /// <summary>
    /// Restores each one-off achievement's earned flag from PlayerPrefs when the component starts.
    /// </summary>
    private void Start()
    {
        CheckPlayerPrefs(m_completedTheTutorial);
        CheckPlayerPrefs(m_diedForTheFirstTime);
        CheckPlayerPrefs(m_openedCosmeticsScreen);
        CheckPlayerPrefs(m_openedPoseScreen);
        CheckPlayerPrefs(m_haveACosmeticEquippedOnAllBodyParts);
        CheckPlayerPrefs(m_buyADiscountedCosmetic);
    }

    /// <summary>
    /// A stored 1 marks the achievement earned. A missing key is created as 0 so later reads find
    /// it, and other values leave the flag as it was.
    /// </summary>
    private void CheckPlayerPrefs(AchievementInfo achievement)
    {
        if(PlayerPrefs.HasKey(achievement.m_achievementID))
        {
            if(PlayerPrefs.GetInt(achievement.m_achievementID) == 1)
            {
                achievement.m_hasBeenTriggered = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt(achievement.m_achievementID, 0);
        }
    }


    #endregion

    #region Methods

    /// <summary>
    /// Each one-off method fires its achievement at most once while the flag stays set. Repeat
    /// calls do nothing.
    /// </summary>
    public void CompletedTheTutorial()
    {
        // Skips when already earned, including when the flag was restored in Start.
        if (!m_completedTheTutorial.m_hasBeenTriggered)
        {
            TriggerAchievement(m_completedTheTutorial.m_achievementID);
            m_completedTheTutorial.m_hasBeenTriggered = true;
            PlayerPrefs.SetInt(m_completedTheTutorial.m_achievementID, 1);
        }
    }


    /// <summary>
    /// Same once-only guard, for the first death.
    /// </summary>
    public void DiedForTheFirstTime()
    {
        if (!m_diedForTheFirstTime.m_hasBeenTriggered)
        {
            TriggerAchievement(m_diedForTheFirstTime.m_achievementID);
            m_diedForTheFirstTime.m_hasBeenTriggered = true;
            PlayerPrefs.SetInt(m_diedForTheFirstTime.m_achievementID, 1);
        }
    }


    /// <summary>
    /// Same once-only guard, for opening the cosmetics screen.
    /// </summary>
    public void OpenedCosmeticsScreen()
    {
        if (!m_openedCosmeticsScreen.m_hasBeenTriggered)
        {
            TriggerAchievement(m_openedCosmeticsScreen.m_achievementID);
            m_openedCosmeticsScreen.m_hasBeenTriggered = true;
            PlayerPrefs.SetInt(m_openedCosmeticsScreen.m_achievementID, 1);
        }
    }


    /// <summary>
    /// Same once-only guard, for opening the pose screen.
    /// </summary>
    public void OpenedPoseScreen()
    {
        if(!m_openedPoseScreen.m_hasBeenTriggered)
        {
            TriggerAchievement(m_openedPoseScreen.m_achievementID);
            m_openedPoseScreen.m_hasBeenTriggered = true;
            PlayerPrefs.SetInt(m_openedPoseScreen.m_achievementID, 1);
        }
    }

    /// <summary>
    /// Same once-only guard. Whether every body part has a cosmetic is left to the caller.
    /// </summary>
    public void HaveACosmeticEquippedOnAllBodyParts()
    {
        if(!m_haveACosmeticEquippedOnAllBodyParts.m_hasBeenTriggered)
        {
            TriggerAchievement(m_haveACosmeticEquippedOnAllBodyParts.m_achievementID);
            m_haveACosmeticEquippedOnAllBodyParts.m_hasBeenTriggered = true;
            PlayerPrefs.SetInt(m_haveACosmeticEquippedOnAllBodyParts.m_achievementID, 1);
        }
    }

    /// <summary>
    /// Same once-only guard. Whether the price was discounted is left to the caller.
    /// </summary>
    public void BuyADiscountedCosmetic()
    {
        if(!m_buyADiscountedCosmetic.m_hasBeenTriggered)
        {
            TriggerAchievement(m_buyADiscountedCosmetic.m_achievementID);
            m_buyADiscountedCosmetic.m_hasBeenTriggered = true;
            PlayerPrefs.SetInt(m_buyADiscountedCosmetic.m_achievementID, 1);
        }
    }

    #endregion
}
