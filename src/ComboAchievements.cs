using UnityEngine;

/// <summary>
/// Unlocks combo achievements when a combo reaches an exact length. Earned ones are kept in
/// PlayerPrefs under each achievement ID.
/// </summary>
public class ComboAchievements : AchievementScript
{
    #region Variables

    public AchievementInfo[] m_comboAchievements;



    #endregion

    #region Monomethods

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < m_comboAchievements.Length; i++)
        {
            // A stored 1 restores the earned flag. A missing key is created as 0, and any other
            // value leaves the flag as set.
            if (PlayerPrefs.HasKey(m_comboAchievements[i].m_achievementID))
            {
                if (PlayerPrefs.GetInt(m_comboAchievements[i].m_achievementID) == 1)
                {
                    m_comboAchievements[i].m_hasBeenTriggered = true;
                }
            }
            else
            {
                PlayerPrefs.SetInt(m_comboAchievements[i].m_achievementID, 0);
            }
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// This checks to see if you've hit a combo number that would give you an achievement
    /// </summary>
    /// <param name="_comboLength"></param>
    public void CheckComboAchievements(int _comboLength)
    {
        for (int i = 0; i < m_comboAchievements.Length; i++)
        {
            // Only an exact match fires, so a combo of 12 does not unlock a threshold of 10 unless
            // 10 was also passed in.
            if (!m_comboAchievements[i].m_hasBeenTriggered && _comboLength == m_comboAchievements[i].m_amountNeededToTriggerAchievement)
            {
                // The flag and the stored 1 are set after triggering, so the same threshold never
                // fires twice, in this run or after a restart.
                TriggerAchievement(m_comboAchievements[i].m_achievementID);
                m_comboAchievements[i].m_hasBeenTriggered = true;
                PlayerPrefs.SetInt(m_comboAchievements[i].m_achievementID, 1);
            }
        }
    }

    #endregion
}
