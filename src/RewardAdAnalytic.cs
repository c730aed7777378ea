/*
 * Sends one of three reward-ad analytics events for the configured AdType, chosen by triggerType.
 * It sends either when the object is enabled or when TriggerAnalytic is called directly.
 */
using UnityEngine;

public class RewardAdAnalytic : MonoBehaviour
{
    public bool triggerOnEnabled;
    public RewardAdType AdType;
    public AnalyticType triggerType;

    public enum AnalyticType
    {
        PromptAd,
        RejectAd,
        AcceptAd
    }

    private void OnEnable()
    {
        // With triggerOnEnabled set, each enable, later re-enables included, sends another event.
        if(triggerOnEnabled)
        {
            TriggerAnalytic();
        }
    }

    public void TriggerAnalytic()
    {
        // Without an AnalyticsTrigger instance nothing is sent.
        if (AnalyticsTrigger.instance != null)
        {
            switch (triggerType)
            {
                case AnalyticType.PromptAd:
                    AnalyticsTrigger.instance.PromptRewardAd(AdType);
                    break;
                case AnalyticType.RejectAd:
                    AnalyticsTrigger.instance.RejectRewardAd(AdType);
                    break;
                case AnalyticType.AcceptAd:
                    AnalyticsTrigger.instance.AcceptRewardAd(AdType);
                    break;
                default:
                    break;
            }
        }
    }

}
