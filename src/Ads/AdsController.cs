/*
 * Schedules the banner ad and decides when an interstitial may play, passing display calls to
 * Platform only when GameController reports HasAds. Each game-over, challenge-over or level-over
 * message adds one to a break-off count. An interstitial is allowed once that count reaches
 * breakOffCountThreshold, or once more than interstitialGameThreshold seconds have passed since
 * the last reset. A successful interstitial resets both. The banner is first tried after a delay
 * and retried on the same delay until the platform reports it ready.
 */
using System;

namespace Ads {
    public class AdsController : SingletonUnity<AdsController> {
        /// <summary>
        /// Seconds, used both for the first banner attempt and for every retry.
        /// </summary>
        float showAdsBannerTime = 18;
        /// <summary>
        /// Seconds since the last reset after which an interstitial is allowed whatever the
        /// break-off count.
        /// </summary>
        float interstitialGameThreshold = 30;
        bool isAdsBannerIn;
        DateTime lastShowInterstitialTime;//最后一次播放间隔视频的时间

        public AdsType CurrentPlayAdsType;
        public bool IsPlayIntersitial;      //是否正在播放间隔视频
        int breakOffCount;                  //中断次数
        public int breakOffCountThreshold = 3;



        public bool CanIntersitial
        {
            get
            {
                // With the defaults, three finished rounds, or 31 seconds since the last reset,
                // make this true.
                return breakOffCount >= breakOffCountThreshold || GetTimeAfterLastIntersitial() > interstitialGameThreshold;
            }
        }

        protected override void Awake() {
            base.Awake();
            ClearCount();
        }

        void OnEnable() {
            isAdsBannerIn = false;

            Messenger.AddListener(MsgType.OnGameOver, OnGameOver);
            Messenger.AddListener(MsgType.OnChallengeOver, OnChallengeOver);
            Messenger.AddListener(MsgType.OnLevelOver, OnLevelOver);

            // Re-enabling restarts the time window but keeps the break-off count.
            lastShowInterstitialTime = DateTime.Now;
        }

        void Start() {
            // Invoke finds the method by name, so renaming ShowAdsBanner silently stops the banner
            // schedule.
            Invoke("ShowAdsBanner", showAdsBannerTime);
        }

        void OnDisable() {
            Messenger.RemoveListener(MsgType.OnGameOver, OnGameOver);
            Messenger.RemoveListener(MsgType.OnChallengeOver, OnChallengeOver);
            Messenger.RemoveListener(MsgType.OnLevelOver, OnLevelOver);
        }

        void OnGameOver() {
            AddBreakOffCount();
        }

        void OnChallengeOver() {
            AddBreakOffCount();
        }

        void OnLevelOver() {
            AddBreakOffCount();
        }

        void AddBreakOffCount() {
            breakOffCount++;
        }

        public void ClearCount() {
            breakOffCount = 0;
            lastShowInterstitialTime = DateTime.Now;
        }

        public bool IsBannerOK() {
            return Platform.IsBannerAdsReady();
        }

        public bool IsVideoAdsOK() {
            return Platform.IsVideoAdsReady();
        }

        public bool IsInterstitialAdsOK() {
            return Platform.IsInterstitialAdsReady();
        }

        public float GetTimeAfterLastIntersitial() {
            return (float)DateTime.Now.Subtract(lastShowInterstitialTime).TotalSeconds;
        }


        public void ShowAdsBanner() {
            if(isAdsBannerIn) {
                return;
            }

            FlurryManager.RecordFlurry(Event_Ads.Ads_Show, "Banner");

            if(IsBannerOK()) {
                // This flag is set once the platform is ready even when HasAds is false. Later
                // calls then return early and no retry is scheduled.
                isAdsBannerIn = true;
                if(SingletonUnity<GameController>.Instance.HasAds) {
                    Platform.ShowAdsBanner();
                    FlurryManager.RecordFlurry(Event_Ads.Ads_Show_Success, "Banner");
                }
            } else {
                Invoke("ShowAdsBanner", showAdsBannerTime);
            }
        }

        public void PlayVideoAds() {
            if(SingletonUnity<GameController>.Instance.HasAds) {
                CurrentPlayAdsType = AdsType.RewardsAds;
                Platform.ShowVideoAds();
            }
        }

        public void PlayInterstitial() {
            // Cleared first, so it stays false whenever this call does not actually show an ad.
            IsPlayIntersitial = false;

            if(CanIntersitial) {
                FlurryManager.RecordFlurry(Event_Ads.Ads_Show, "Interstitial");

                if(SingletonUnity<GameController>.Instance.HasAds) {
                    if(IsInterstitialAdsOK()) {
                        SingletonUnity<UIManager>.Instance.CurrentInterface = InterfaceName.InterstitialAds;
                        IsPlayIntersitial = true;
                        CurrentPlayAdsType = AdsType.Intersitial;
                        Platform.ShowAdsInterstitial();

                        FlurryManager.RecordFlurry(Event_Ads.Ads_Show_Success, "Interstitial");
                        // The count and clock reset only after a successful show. A blocked or
                        // unready ad leaves the gate open for the next call.
                        ClearCount();
                    }
                }
            }
        }
    }
}
