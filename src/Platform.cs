/*
 * Bridges the game to an Android activity through AndroidJavaObject calls for billing, ads,
 * sharing, toasts, notifications and device queries, and keeps a daily-bonus streak in
 * PlayerPrefs. A single Platform component is kept alive across scenes. Awake runs Init, which
 * loads the bonus state and, outside debug builds, fetches the current activity from UnityPlayer.
 * Every Java call is guarded by a null check on currentActivity, so with no activity the wrappers
 * do nothing or return a fixed fallback. Instance methods taking a string handle purchase and
 * ad-event results, notify listeners or game controllers, and reset AdsController's current ad
 * type to None.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DG.Tweening;
using UnityEngine;
using Ads;

public class Platform : MonoBehaviour
{
    /// <summary>
    /// Length of one day bucket. GetBonusCount and SetBonusCount divide both timestamps by it, so a
    /// new day counts only when a bucket boundary is crossed, not after 86400 elapsed units.
    /// </summary>
    const long XDAY = 24 * 3600L;


    /// <summary>
    /// purchase success listener
    /// </summary>
	private OnPurcasePackageSuccess onPurcasePackageSuccess;
    

    private static Platform _instance;

    /// <summary>
    /// android platform karma
    /// </summary>
    public static AndroidJavaClass jc;
    /// <summary>
    /// Stays null in debug builds because Init returns before fetching it. Every wrapper below
    /// treats null as having no native side and falls back.
    /// </summary>
    public static AndroidJavaObject currentActivity;
    /// <summary>
    /// coinSkus, coinCount and adsFree are parallel arrays: entry i of each describes the same
    /// product, so all three must keep the same length and order. CreateBilling sends this list to
    /// Java.
    /// </summary>
    public static string[] coinSkus ={
        "coin_199", "coin_499","coin_999", "coin_1999", "coin_4999","coin_9999",
        "gold_199","gold_499","gold_999", "gold_1999", "gold_4999","gold_9999",
    };

    public static int[] coinCount = {
        5000, 13000, 30000, 65000, 170000, 350000,
        5000, 13000, 30000, 65000, 170000, 350000
    };
    /// <summary>
    /// For example, a purchase of "coin_499" matches index 1, where adsFree is true, so
    /// OnPurchaseSuccess calls SetAdsFree. "coin_199" and "gold_199" (indices 0 and 6) grant no ad
    /// removal.
    /// </summary>
    public static bool[] adsFree = { 
        false, true,true,true, true, true, 
        false, true,true, true, true, true
    };
    public void RegisterOnPurchaseListener(OnPurcasePackageSuccess listener)
	{
		onPurcasePackageSuccess += listener;
	}
    public void UnRegisterOnPurchaseListener(OnPurcasePackageSuccess listener)
    {
        onPurcasePackageSuccess -= listener;
    }

    /// <summary>
    /// Listeners run before the ad-free check and receive any non-null SKU, including ones not in
    /// coinSkus. The loop stops at the first match, and an unknown SKU falls through without
    /// calling SetAdsFree.
    /// </summary>
    public void OnPurchaseSuccess(string skuId)
    {
        Debug.Log("on purchase success: " + skuId);
        if(skuId == null) return;
        if (this.onPurcasePackageSuccess != null) 
		{
            this.onPurcasePackageSuccess(skuId);
        }

        for(int i = 0; i < coinSkus.Length; ++i)
        {
            if(skuId.Equals(coinSkus[i]))
            {
                if(adsFree[i])
                {
                    SetAdsFree();
                }
                break;
            }
        }
    }
   

    /// <summary>
    /// platform instance
    /// </summary>
    public static Platform Instance
    {
        // Lazily finds an existing Platform in the scene or creates one on a new GameObject.
        // AddComponent runs Awake immediately, which registers the new component and runs Init, so
        // the later assignment stores the same object.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Platform)) as Platform;
                if (_instance == null)
                {
                    _instance = new GameObject("Platform").AddComponent<Platform>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Keeps the first Platform and destroys any later duplicate GameObject before Init. Bonus
    /// loading and the activity lookup therefore happen only on the surviving instance.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (_instance != this)
        {
            Debug.LogWarning("There is already an instance created (" + _instance.name + "). Destroying new one.");
            Destroy(gameObject);
            return;
        }
       
        Init();
    }

    public void Test()
    {
        Debug.Log("platform shit!");
    }

    private void Init()
    {
        InitDailyBonus();
        // In debug builds currentActivity is forced to null, so ads, billing and device queries
        // all return their fallbacks. The daily bonus still loads first.
        if (Debug.isDebugBuild)
        {
            currentActivity = null;
            return;
        }

        // The activity is fetched only when the static field is still null, so it is looked up
        // once and shared by later instances.
        if (currentActivity == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    public void CreateBilling()
    {
        Debug.Log("Platform creteBilling");
		if (currentActivity != null) {
			// The SKUs are sent as one '#'-separated string, e.g.
			// "coin_199#coin_499#...#gold_9999".
			currentActivity.Call("internalCreateBilling", String.Join ("#", Platform.coinSkus));
		}
    }

    public static void Billing(string skuid)
    {
        Debug.Log("Platform Billing >_< id:[" + skuid + "]");
        if (currentActivity != null) {
			currentActivity.Call ("internalBilling", skuid);
		}
	}

    /// <summary>
    /// show ads banner on the top
    /// </summary>
	public static void ShowAdsBanner()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalShowAdsBanner");
        }
    }
    /// <summary>
    /// is the banner[320*50 px] ready
    /// </summary>
    /// <returns>returns the status</returns>
    public static bool IsBannerAdsReady()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalBannerAdsReady");
        }
        return false;
    }
    /// <summary>
    /// hide ads banner
    /// </summary>
	public static void HideAdsBanner()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalHideAdsBanner");
        }
    }

    /// <summary>
    /// show fullscreen ads
    /// </summary>
	public static void ShowAdsInterstitial()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalShowAdsInterstitial");
        }
    }

    /// <summary>
    /// is the fullscreen ads is ready
    /// </summary>
    /// <returns>the status</returns>
    public static bool IsInterstitialAdsReady()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsInterstitialAdsReady");
        }
        return false;
    }
    /// <summary>
    /// show the video ads
    /// </summary>
    public static void ShowVideoAds()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalShowVideoAds");
        }
    }

    /// <summary>
    /// is the video ads ready
    /// </summary>
    /// <returns>true if ready</returns>
    public static bool IsVideoAdsReady()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsVideoAdsReady");
        }
        return false;
    }
   
	public void VideoAdsReadyCallBack(string adsType)
	{
	}
	public void VideoAdsClosedCallBack(string adsType) 
	{
        // Only a closed rewarded video continues the game and records the show; other ad types
        // fall through. The type is then cleared to None so a later callback does not act on a
        // stale type.
        switch (SingletonUnity<AdsController>.Instance.CurrentPlayAdsType)
        {
            case AdsType.RewardsAds:
                SingletonUnity<GameController>.Instance.Continue();
                FlurryManager.RecordFlurry(Event_Ads.Ads_Show_Success, "AwardVideo");
                break;
        }
        SingletonUnity<AdsController>.Instance.CurrentPlayAdsType = AdsType.None;
    }
	public void VideoAdsSkippedCallBack(string content)
	{
        // A skipped rewarded video broadcasts OnAdsVideoSkip instead of continuing the game. The
        // type is cleared afterwards, as in the close callback.
        switch (SingletonUnity<AdsController>.Instance.CurrentPlayAdsType)
        {
            case AdsType.RewardsAds:
                Messenger.Broadcast(MsgType.OnAdsVideoSkip);
                break;
        }
        SingletonUnity<AdsController>.Instance.CurrentPlayAdsType = AdsType.None;
    }
    public void InterstitialClosedCallBack(string s)
    {
        // Only the Intersitial type triggers the CutTo transition and clears IsPlayIntersitial.
        switch (SingletonUnity<AdsController>.Instance.CurrentPlayAdsType)
        {
            case AdsType.Intersitial:
                Debug.Log("unitytest call cut to");
                SingletonUnity<UIFXManager>.Instance.CutTo();
                SingletonUnity<AdsController>.Instance.IsPlayIntersitial = false;
                break;
        }
        SingletonUnity<AdsController>.Instance.CurrentPlayAdsType = AdsType.None;
    }
    /// <summary>
    /// is the game ads free[means: is paid by this player]
    /// </summary>
	public static bool IsAdsFree()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsAdsFree");
        }
        return false;
    }
    /// <summary>
    /// set the game to ads free[all three kind of ads will be no longer shown]
    /// </summary>
	public static void SetAdsFree()
    {
        Debug.Log("Platform SetAdsFree >_<" + currentActivity);
        if (currentActivity != null)
        {
            currentActivity.Call("setAdsFree", true);
        }
    }

    /// <summary>
    /// get the ads cool down time[means: it can not make ads evry time!]
    /// </summary>
    /// <returns>is less or equal to zero if can display ads[fullscreen, video]</returns>
    public static long GetTimeLeft()
    {
        if(currentActivity != null)
        {
            // Under the contract above, a result of zero or less means fullscreen or video ads may
            // show. The -1 fallback used without an activity therefore reports ads as allowed.
            return currentActivity.Call<long>("internalGetTimeLeft");
        }
        return -1;
    }

    public static void HideFakeLoading()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalHideFakeLoading");
        }
    }

    /// <summary>
    /// get the networktime of the current network[internal and international is ok]
    /// </summary>
    /// <returns>the time corresponds utc+0</returns>
    public static long GetServerTime()
    {
        Debug.Log("Platform GetServerTime >_<");
        if (currentActivity != null)
        {
            return currentActivity.Call<long>("internalGetServerTime");
        }
        // GetBonusCount and SetBonusCount treat any value of zero or less, including this -1, as
        // time being unavailable and stop early.
        return -1;
    }
    /// <summary>
    /// if the user likes the game, he can rate the app[positive is better]
    /// </summary>
    public static void Rating()
    {
        MakeSureInstance();
        if (currentActivity != null)
        {
            currentActivity.Call("internalRating");
        }
    }

    private static void MakeSureInstance()
    {
        if (_instance != null)
            return;
    }

    /// <summary>
    /// Check whether the device is currently online.
    /// </summary>
    public static bool CheckNetworkAccess()
    {
        Debug.Log("platform CheckNetworkAccess");
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("CheckNetworkAccess");
        }
        // Reports online when there is no activity, so callers never see an offline state in that
        // case.
        return true;
    }

    public static void FlurryLogEvent(string eventName)
    {
        if(currentActivity != null)
        {
            currentActivity.Call("flurryLogEvent", eventName);
        }
    }

    public static void FlurryLogEventMap(string title, string name, string value)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("flurryLogEventMap", title, name, value);
        }
    }

    /// <summary>
    /// init bonus count from file
    /// </summary>
    private static void InitDailyBonus()
    {
        // -1 is the never-claimed marker that GetBonusCount and SetBonusCount test for. The
        // timestamp is stored as a string because PlayerPrefs has no long setter.
        bonusCount = PlayerPrefs.GetInt("BonusCount", -1);
        bonusTime = PlayerPrefs.GetString("BonusTime", "0");
    }
    /// <summary>
    /// The 0 default holds only until InitDailyBonus runs from Awake. Bonus methods called before
    /// any Platform wakes see 0 rather than the -1 marker.
    /// </summary>
    static int bonusCount = 0;
    static string bonusTime = "0";

    public static int GetBonusAlreadyGot()
    {
        return bonusCount;
    }

    /// <summary>
    /// get the bonus[the count of days continuous playing bonus]
    /// </summary>
    /// <returns>the bonus count[if today is the first time]or -1[anyother case]</returns>
    public static int GetBonusCount()
    {
        // Trace: with bonusCount 2, a stored time of 100000 and now 200000, days is 200000/86400 -
        // 100000/86400 = 2 - 1 = 1, so the result is 3. With now 150000 both divisions give 1,
        // days is 0 and the result is -1.
        long now = GetServerTime();

        if(now <= 0)
        {
            return -1;
        }

        long lastGetBonusTimeStamp = 0;
        // An unparsable stored time is replaced with now, which makes days 0.
        if (!long.TryParse(bonusTime, out lastGetBonusTimeStamp))
        {
            lastGetBonusTimeStamp = now;
        }

        long days = now / XDAY - lastGetBonusTimeStamp / XDAY;

        Debug.Log("days: " + lastGetBonusTimeStamp + "  " + now + "  " + days + "   " + bonusCount);
        // A player who never claimed gets 0 regardless of days. GetBonusCount only reads the state
        // and never writes it.
        if (bonusCount == -1)
        {
            //this is the first time[the player never plays the game]
            return 0;
        }
        else
        {
            return days < 1 ? -1 : bonusCount + 1;
        }
    }

    /// <summary>
    /// Persists a claim. The first claim stores count 0, a claim in a later day bucket increments
    /// the count and stores now, and a second claim in the same bucket changes nothing. A gap of
    /// several buckets still increments by one.
    /// </summary>
    public static void SetBonusCount()
    {
        long now = GetServerTime();
        if (now <= 0)
        {
            return;
        }

        long lastGetBonusTimeStamp = 0;
        if (!long.TryParse(bonusTime, out lastGetBonusTimeStamp))
        {
            lastGetBonusTimeStamp = now;
        }

        long days = now / XDAY - lastGetBonusTimeStamp / XDAY;
        Debug.Log("days: " + lastGetBonusTimeStamp + "  " + now + "  " + days);
        if (bonusCount == -1)
        {
            bonusCount = 0;
            bonusTime = now.ToString();
            PlayerPrefs.SetInt("BonusCount", bonusCount);
            PlayerPrefs.SetString("BonusTime", bonusTime);
        }
        else if (days > 0)
        {
            bonusCount++;
            bonusTime = now.ToString();
            PlayerPrefs.SetInt("BonusCount", bonusCount);
            PlayerPrefs.SetString("BonusTime", bonusTime);
        }
    }

    public static string GetPhoneModel()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<string>("getModel");
        }
        return string.Empty;
    }

    /// <summary>
    /// Shares the image.
    /// </summary>
    /// <param name="imagePath">Image path.</param>
    /// <param name="text">Text.</param>
    public static void ShareImage(string imagePath, string text, int extraData)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("shareImage", imagePath, text, extraData);
        }
    }

    public static void ToastLong(string toastString)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("showToastLong", toastString);
        }
    }
    public static void ToastShort(string toastString)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("showToastShort", toastString);
        }
    }

	/// <summary>
	/// A coroutine, so it must be started with StartCoroutine. Waiting for the end of the frame
	/// lets ReadPixels copy the fully rendered frame.
	/// </summary>
	public IEnumerator TakeScreenshot(Action onStart, Action<string> onFinish)
	{
		if(onStart != null)
		{
			onStart ();
		}

		yield return new WaitForEndOfFrame();

		ToastLong("Wait a moment, we are taking a photo..");

		int width = Screen.width;
		int height = Screen.height;
		// RGB24 without mipmaps. The texture is destroyed right after encoding, so only the PNG
		// bytes remain.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] screenshot = tex.EncodeToPNG();
		Destroy(tex);

		// The file name is the local time as a file-time tick count, so shots taken at different
		// ticks get distinct names in the app's persistent folder.
		string imagePath = Application.persistentDataPath + "/" + DateTime.Now.ToFileTime().ToString() + ".png";
		File.WriteAllBytes(imagePath, screenshot);

		if(onFinish != null)
		{
			onFinish (imagePath);
		}
	}

	/// <summary>
	/// 获取手机可用容量
	/// </summary>
	/// <returns>The phone memory.</returns>
	public static long GetPhoneMemory()
	{
        Debug.Log("Platform GetPhoneMemory >_<");
        if (currentActivity != null)
		{
			return currentActivity.Call<long> ("getPhoneMemory");
		}
		// Fallback values used when there is no activity: 400 here, API level 20 below, and
		// notifications reported as on.
		return 400;
	}
    /// <summary>
    /// get the android API level[android4.4 = 19]
    /// </summary>
	public static int GetAPILevel()
    {
        Debug.Log("Platform GetAPILevel >_<");
        if(currentActivity != null)
        {
            return currentActivity.Call<int>("getAPILevel");
        }
        return 20;
    }

    /// <summary>
    /// 设置推送通知是打开还是关闭
    /// </summary>
    public static void SetNotificationStatus(bool isNotificationOn)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("setNotificationStatus", isNotificationOn);
        }
    }
    /// <summary>
    /// 客户端通知通知服务是否是推送通知
    /// </summary>
    public static bool IsNotificationOn()
    {
        if(currentActivity != null)
        {
            return currentActivity.Call<bool>("isNotificationOn");
        }
        return true;
    }
    /// <summary>
    /// 客户端通知服务设置推送通知的闹钟
    /// </summary>
    public static void SetNotificationAlarm()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("setNotificationAlarm");
        }
    }

    /// <summary>
    /// Schedules the notification alarm before quitting and clears the static instance, so Instance
    /// would build a new one.
    /// </summary>
    public void OnApplicationQuit()
    {
        SetNotificationAlarm();
        Destroy(this.gameObject);
        _instance = null;
    }
    /// <summary>
    /// Only losing focus schedules the alarm; regaining focus returns early.
    /// </summary>
    public void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
            return;

        SetNotificationAlarm();
    }
    public static void Vibrate(long time)
    {
        if(currentActivity != null)
        {
            currentActivity.Call("vibrate", time);
        }
    }
    /// <summary>
    /// 保存游戏过程的游戏时间和总时间
    /// </summary>
    public static void SaveGamePlayTime(long gamePlay, long totalPlay)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("saveGamePlayTime", gamePlay, totalPlay);
        }
    }
    /// <summary>
    /// 保存退出游戏时的场景名称
    /// </summary>
    public static void SaveGameExitPage(string exitPageName)
    {
        if(currentActivity != null)
        {
            currentActivity.Call("saveGameExitPage", exitPageName);
        }
    }

    public static void PlatformTest()
    {
        Debug.Log("platform test");
        if(currentActivity != null)
        {
            currentActivity.Call("platformTest");
        }
    }
}
