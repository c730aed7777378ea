/*
 * Keeps one achievement manager alive across scene loads and forwards each achievement ID to
 * GameCentre with a fixed value of 100.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour {

    public static AchievementManager instance;

    [Header("Achievement Scripts")]
    public AchievementScript m_miscAchievements;
    public AchievementScript m_poseAchievements;
    public AchievementScript m_heightAchievements;
    public AchievementScript m_cosmeticAchievements;
    public AchievementScript m_currencyAchievements;
    public AchievementScript m_comboAchievements;



    void Awake()
    {
        // The first copy to wake becomes the shared instance; any later copy destroys its whole
        // GameObject, so only one manager remains.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void ATriggerAchievement(string achievementId)
    {
        GameCentre.DoAchievement(achievementId, 100);
    }
}
