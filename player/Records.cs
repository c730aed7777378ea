/*
 * Turns what was recorded by analytics, achievements, leaderboards, the rate prompt, ads and news
 * into one text report, a labelled line per service. Analytics gets an indented line per event,
 * with its parameters as key=value pairs.
 */
using System.Linq;
using System.Text;
using GooglePlayGames;
using Noodle;
using PaperPlaneTools;
using UnityEngine.SocialPlatforms;

/// <summary>What the outside services' stand-ins were asked, as a device's service dashboards would show it.</summary>
public static class Records
{
    public static string Text()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("analytics:");
        foreach (NoodleAnalytics.AnalyticsEvent e in NoodleAnalytics.Events)
        {
            s.Append("  ").Append(e.name).AppendLine(string.Concat(e.parameters.Select(p => " " + p.Key + "=" + p.Value)));
        }
        s.Append("achievements:").AppendLine(string.Concat(PlayGamesPlatform.AchievementSteps.Select(a => " " + a.Key + "=" + a.Value)));
        s.Append("scores:").AppendLine(string.Concat(Local.ReportedScores.Select(r => " " + r.leaderboardID + "=" + r.value)));
        s.Append("rate prompt: ").Append(RateBox.Instance.ShowCount).Append(", forced ").AppendLine(RateBox.Instance.ForceShowCount.ToString());
        s.Append("ads: rewarded ").Append(NoodleAds.RewardedAdsShown).Append(", interstitial ").AppendLine(NoodleAds.InterstitialAdsShown.ToString());
        // This last line uses Append rather than AppendLine, so the text ends without a newline.
        s.Append("news: creatives ").Append(NoodleNewsClient.CreativesShown).Append(", more games ").Append(NoodleNewsClient.MoreGamesShown);
        return s.ToString();
    }
}
