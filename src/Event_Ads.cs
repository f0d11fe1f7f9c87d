/// <summary>
/// Ad events: a request to show an ad and a successful playback.
/// </summary>
public enum Event_Ads
{
	Ads_Show,
	Ads_Show_Success,// 广告播放成功
}
