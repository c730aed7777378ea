/// <summary>
/// The places that offer a rewarded ad; the member name is sent with the analytics events.
/// </summary>
public enum RewardAdType
{
    Revive,
    DoubleReward,
    FreeCoins,
    BonusGear
}
