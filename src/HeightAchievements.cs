using UnityEngine;

/// <summary>
/// For achievements tied to the height of the player
/// </summary>
public class HeightAchievements : AchievementScript
{
    #region Variables

    /// <summary>
    /// Each entry unlocks when the height count exactly equals its threshold.
    /// </summary>
    public AchievementInfo[] m_heightAchievements;

    /// <summary>
    /// A gamecontroller instance so that you don't have to reselect it all the time
    /// </summary>
    GameController gc;

    #endregion

    #region Monomethods
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < m_heightAchievements.Length; i++)
        {
            if (PlayerPrefs.HasKey(m_heightAchievements[i].m_achievementID))
            {
                if (PlayerPrefs.GetInt(m_heightAchievements[i].m_achievementID) == 1)
                {
                    m_heightAchievements[i].m_hasBeenTriggered = true;
                }
            }
            else
            {
                PlayerPrefs.SetInt(m_heightAchievements[i].m_achievementID, 0);
            }
        }

        // The instance may not exist yet when Start runs. The check below fetches it again.
        if(GameController.instance != null)
        {
            gc = GameController.instance;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Checks to see if a certain hight value is met
    /// </summary>
    public void CheckHeightAchievements()
    {
        // Fetched again here because GameController.instance can be set after this component's
        // Start has run.
        if(gc == null)
        {
            gc = GameController.instance;
        }

        for (int i = 0; i < m_heightAchievements.Length; i++)
        {
            // Because the match must be exact, this has to run as each new height count is
            // reached, not only at the end.
            if (!m_heightAchievements[i].m_hasBeenTriggered && gc.height.count == m_heightAchievements[i].m_amountNeededToTriggerAchievement)
            {
                TriggerAchievement(m_heightAchievements[i].m_achievementID);
                m_heightAchievements[i].m_hasBeenTriggered = true;
                PlayerPrefs.SetInt(m_heightAchievements[i].m_achievementID, 1);
            }
        }
    }

    #endregion
}
