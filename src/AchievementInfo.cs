using System;

/// <summary>
/// One achievement: its ID (also its PlayerPrefs key), whether it has been earned, and the amount
/// that earns it.
/// </summary>
[Serializable]
public class AchievementInfo
{
    public string m_achievementID;
    public bool m_hasBeenTriggered;
    public int m_amountNeededToTriggerAchievement;
}
