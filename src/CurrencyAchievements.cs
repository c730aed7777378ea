/*
 * Awards achievements when the currency value read through rfs equals an entry's threshold. Start
 * restores and seeds per-entry flags from PlayerPrefs in the same way as the other achievement
 * scripts.
 */
using UnityEngine;

public class CurrencyAchievements : AchievementScript
{
    public AchievementInfo[] m_currencyAchievements;

    public ReadFromScriptable rfs;


    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < m_currencyAchievements.Length; i++)
        {
            if (PlayerPrefs.HasKey(m_currencyAchievements[i].m_achievementID))
            {
                if (PlayerPrefs.GetInt(m_currencyAchievements[i].m_achievementID) == 1)
                {
                    m_currencyAchievements[i].m_hasBeenTriggered = true;
                }
            }
            else
            {
                PlayerPrefs.SetInt(m_currencyAchievements[i].m_achievementID, 0);
            }
        }

    }

    public void CheckCurrencyAchievements()
    {
        for (int i = 0; i < m_currencyAchievements.Length; i++)
        {
            // This is an exact match on rfs.value.value. A value of 500 awards only entries
            // needing 500, so an amount that skips past a threshold between calls never awards
            // that entry.
            if (!m_currencyAchievements[i].m_hasBeenTriggered && rfs.value.value == m_currencyAchievements[i].m_amountNeededToTriggerAchievement)
            {
                TriggerAchievement(m_currencyAchievements[i].m_achievementID);
                m_currencyAchievements[i].m_hasBeenTriggered = true;
                PlayerPrefs.SetInt(m_currencyAchievements[i].m_achievementID, 1);
            }
        }
    }
}
