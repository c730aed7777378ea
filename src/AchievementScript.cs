/*
 * Finds the achievement manager by a scene search on every call and hands it the ID, or logs an
 * error if none exists.
 */
using UnityEngine;

public class AchievementScript : MonoBehaviour {
	

    public void TriggerAchievement(string achievementId)
    {
        AchievementManager achManager = FindObjectOfType<AchievementManager>();
        if(achManager != null)
        {
            achManager.ATriggerAchievement(achievementId);
        }
        else
        {
            Debug.LogError("No Achievement Manager!");
        }
    }
}
