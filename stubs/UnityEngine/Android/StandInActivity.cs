// Stand-in for the game's Android activity (the Java side Platform.cs talks to) (engine and device not available here): answers every method Platform calls, logs them, and plays ads as a short wait followed by the close callback.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class StandInActivity : AndroidJavaObject
    {
        // Unscaled seconds an interstitial or video "plays" before its close callback.
        public static float AdPlaySeconds = 1f;

        // Seconds after an ad closes during which the activity reports a cooldown (internalGetTimeLeft).
        public static float AdCooldownSeconds = 30f;

        // Server time = real UTC seconds + this offset; a test may move it.
        public static long ClockOffsetSeconds;

        // Network state answered by CheckNetworkAccess.
        public static bool NetworkOnline = true;

        // Every call made to the activity, as "name arg1 arg2".
        public static List<string> Log = new List<string>();

        private static StandInActivity instance;

        private bool adsFree;
        private bool bannerShown;
        private bool notificationOn = true;
        private bool adPlaying;
        private float cooldownEnd = float.NaN;

        private StandInActivity() : base("com.unity3d.player.UnityPlayerActivity")
        {
        }

        public static StandInActivity Instance
        {
            get
            {
                if (instance == null) instance = new StandInActivity();
                return instance;
            }
        }

        // Billing here never pays; a test that wants a paid (ads-free) player says so itself.
        public static void SetAdsFreeForTest(bool value)
        {
            Instance.adsFree = value;
        }

        // Back to a fresh activity (the same object, which Platform keeps): flags cleared, log emptied, knobs at their defaults.
        public static void ResetForTest()
        {
            StandInActivity a = Instance;
            a.adsFree = false;
            a.bannerShown = false;
            a.notificationOn = true;
            a.adPlaying = false;
            a.cooldownEnd = float.NaN;
            Log.Clear();
            ClockOffsetSeconds = 0;
            NetworkOnline = true;
            AdPlaySeconds = 1f;
            AdCooldownSeconds = 30f;
        }

        public bool BannerShown { get { return bannerShown; } }
        public bool AdPlaying { get { return adPlaying; } }
        public bool AdsFree { get { return adsFree; } }

        protected override MethodInfo FindJavaMethod(string methodName, object[] args)
        {
            return MatchMethod(typeof(StandInActivity), methodName, args);
        }

        public override void Dispose()
        {
            // The activity outlives any proxy to it.
        }

        private static void Record(string name, params object[] args)
        {
            string line = name;
            for (int i = 0; i < args.Length; i++)
            {
                object a = args[i];
                string text = a == null ? "null" : a is bool ? ((bool)a ? "true" : "false") : Convert.ToString(a, CultureInfo.InvariantCulture);
                line += " " + text;
            }
            Log.Add(line);
            Console.Error.WriteLine("[android] " + line);
        }

        // The Android side reports an ad's end to the GameObject named "Platform" by message.
        private void PlayAd(string closeCallback, string callbackArg)
        {
            adPlaying = true;
            EngineHost.Schedule(AdPlaySeconds, delegate
            {
                adPlaying = false;
                cooldownEnd = Time.realtimeSinceStartup + AdCooldownSeconds;
                Record("adClosed", closeCallback, callbackArg);
                GameObject platform = GameObject.Find("Platform");
                if (platform != null)
                {
                    platform.SendMessage(closeCallback, callbackArg);
                }
            });
        }

        // ---- billing ----

        public void internalCreateBilling(string skus)
        {
            Record("internalCreateBilling", skus);
        }

        public void internalBilling(string skuId)
        {
            Record("internalBilling", skuId);
        }

        public bool internalIsAdsFree()
        {
            Record("internalIsAdsFree");
            return adsFree;
        }

        public void setAdsFree(bool value)
        {
            Record("setAdsFree", value);
            adsFree = value;
        }

        // ---- ads ----

        public void internalShowAdsBanner()
        {
            Record("internalShowAdsBanner");
            bannerShown = true;
        }

        public void internalHideAdsBanner()
        {
            Record("internalHideAdsBanner");
            bannerShown = false;
        }

        public bool internalBannerAdsReady()
        {
            Record("internalBannerAdsReady");
            return true;
        }

        public bool internalIsInterstitialAdsReady()
        {
            Record("internalIsInterstitialAdsReady");
            return true;
        }

        public bool internalIsVideoAdsReady()
        {
            Record("internalIsVideoAdsReady");
            return true;
        }

        public void internalShowAdsInterstitial()
        {
            Record("internalShowAdsInterstitial");
            PlayAd("InterstitialClosedCallBack", "interstitial");
        }

        public void internalShowVideoAds()
        {
            Record("internalShowVideoAds");
            PlayAd("VideoAdsClosedCallBack", "video");
        }

        // Seconds left of the ad cooldown: -1 before any ad, then counting down through zero to negative values.
        public long internalGetTimeLeft()
        {
            long left = float.IsNaN(cooldownEnd) ? -1 : (long)Math.Ceiling(cooldownEnd - Time.realtimeSinceStartup);
            Record("internalGetTimeLeft", left);
            return left;
        }

        public void internalHideFakeLoading()
        {
            Record("internalHideFakeLoading");
        }

        // ---- device and services ----

        // UTC seconds (Platform divides by 24*3600 to get a day index).
        public long internalGetServerTime()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockOffsetSeconds;
            Record("internalGetServerTime", now);
            return now;
        }

        public void internalRating()
        {
            Record("internalRating");
        }

        public bool CheckNetworkAccess()
        {
            Record("CheckNetworkAccess", NetworkOnline);
            return NetworkOnline;
        }

        public void flurryLogEvent(string eventName)
        {
            Record("flurryLogEvent", eventName);
        }

        public void flurryLogEventMap(string title, string name, string value)
        {
            Record("flurryLogEventMap", title, name, value);
        }

        public string getModel()
        {
            Record("getModel");
            return "StandIn Phone";
        }

        // Memory in MB, as the device reports it through SystemInfo.
        public long getPhoneMemory()
        {
            long mb = SystemInfo.systemMemorySize;
            Record("getPhoneMemory", mb);
            return mb;
        }

        public int getAPILevel()
        {
            Record("getAPILevel");
            return 28;
        }

        public void shareImage(string imagePath, string text, int extraData)
        {
            Record("shareImage", imagePath, text, extraData);
        }

        public void showToastLong(string text)
        {
            Record("showToastLong", text);
        }

        public void showToastShort(string text)
        {
            Record("showToastShort", text);
        }

        public void setNotificationStatus(bool on)
        {
            Record("setNotificationStatus", on);
            notificationOn = on;
        }

        public bool isNotificationOn()
        {
            Record("isNotificationOn");
            return notificationOn;
        }

        public void setNotificationAlarm()
        {
            Record("setNotificationAlarm");
        }

        public void vibrate(long milliseconds)
        {
            Record("vibrate", milliseconds);
        }

        public void saveGamePlayTime(long gamePlay, long totalPlay)
        {
            Record("saveGamePlayTime", gamePlay, totalPlay);
        }

        public void saveGameExitPage(string exitPageName)
        {
            Record("saveGameExitPage", exitPageName);
        }

        public void platformTest()
        {
            Record("platformTest");
        }
    }
}
