/*
 * Asset holding the leaderboard and achievement id mappings that NoodleSocial reads.
 */
using Noodle;
using UnityEngine;

[CreateAssetMenu(menuName = "NoodleAssets/NoodleSocialIdentifiers")]
public class NoodleSocialIdentifiers : ScriptableObject
{
	public NoodleSocial.NoodleLeaderboard[]         leaderboards;
    public NoodleSocial.NoodleAchievement[]         achievements;
}
