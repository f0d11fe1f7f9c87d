/// <summary>
/// Ad kinds to choose among: none, rewarded video, Intersitial and banner.
/// </summary>
public enum AdsType
{
    None,
    RewardsAds,
    Intersitial,
    Banner,
}
