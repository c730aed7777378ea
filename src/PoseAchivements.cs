using UnityEngine;


/// <summary>
/// Achievements regarding posing
/// </summary>
public class PoseAchivements : AchievementScript
{
    #region Variables

    /// <summary>
    /// All the variable holding pose achievements
    /// </summary>
    public AchievementInfo[] m_poseAchievements;


    #endregion

    #region Monomethods

    // Start is called before the first frame update
    void Start()
    {
        // Loads earned flags: a stored 1 marks the achievement earned, and a missing key is
        // created as 0.
        for (int i = 0; i < m_poseAchievements.Length; i++)
        {
            if (PlayerPrefs.HasKey(m_poseAchievements[i].m_achievementID))
            {
                if (PlayerPrefs.GetInt(m_poseAchievements[i].m_achievementID) == 1)
                {
                    m_poseAchievements[i].m_hasBeenTriggered = true;
                }
            }
            else
            {
                PlayerPrefs.SetInt(m_poseAchievements[i].m_achievementID, 0);
            }
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Checks if the tile manager has matches the value you need to get the achievement
    /// </summary>
    public void CheckPoseAchievements()
    {
        // Looked up on every call, so no reference is kept. In a scene without a PoseTileManager
        // this is null and nothing is checked.
        PoseTileManager poseTileManager = FindObjectOfType<PoseTileManager>();

        if(poseTileManager != null)
        {
            for (int i = 0; i < m_poseAchievements.Length; i++)
            {
                // currentCount must equal a threshold exactly, e.g. a count of 5 unlocks only the
                // entry needing 5.
                if (poseTileManager.currentCount == m_poseAchievements[i].m_amountNeededToTriggerAchievement && !m_poseAchievements[i].m_hasBeenTriggered)
                {
                    TriggerAchievement(m_poseAchievements[i].m_achievementID);
                    m_poseAchievements[i].m_hasBeenTriggered = true;
                    PlayerPrefs.SetInt(m_poseAchievements[i].m_achievementID, 1);
                }
            }
        }
    }

    #endregion
}
