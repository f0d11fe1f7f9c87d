/*
 * Checks the service rules inside the test process: daily bonus counting against a shifted server
 * clock, the quality level picked from device and graphics memory, and the interstitial count kept
 * by AdsController. xUnit makes a new instance per test, so each test gets a fresh data folder and
 * a cleared activity log, and Dispose removes the folder. Tests that change the clock or the
 * memory restore them in finally, because other Engine tests run in the same process.
 */
using System;
using System.IO;
using System.Linq;
using Ads;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules the service jobs rest on: the daily bonus day count, the quality levels picked
    /// from device memory, and when an interstitial may show.
    /// </summary>
    [Collection("Engine")]
    public class ServiceRuleTests : IDisposable
    {
        /// <summary>
        /// Seconds in a day, 86 400.
        /// </summary>
        private const long Day = 24 * 3600L;

        private readonly string mDataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));

        public ServiceRuleTests()
        {
            EngineHost.DataPath = mDataPath;
            StandInActivity.ResetForTest();
        }

        public void Dispose()
        {
            if (Directory.Exists(mDataPath))
            {
                Directory.Delete(mDataPath, true);
            }
        }

        [Fact]
        public void DailyBonusCountsOneClaimPerServerDayAndKeepsTheStreakOverMissedDays()
        {
            // Server time set to 01:00 UTC of today, then moved by whole hours and days.
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // now % Day is the number of seconds past midnight UTC, so this offset moves the clock
            // back to midnight and on one hour. At 10:30 UTC, 37 800 s, the offset is -37 800 + 3
            // 600 = -34 200, giving 01:00. Adding 22 hours then stays within the day, and adding
            // Day crosses into the next one.
            long start = -(now % Day) + 3600;
            StandInActivity.ClockOffsetSeconds = start;
            Platform platform = new GameObject("Platform").AddComponent<Platform>();
            try
            {
                Assert.Equal(0, Platform.GetBonusCount());          // never claimed
                Platform.SetBonusCount();
                StandInActivity.ClockOffsetSeconds = start + 22 * 3600;
                Assert.Equal(-1, Platform.GetBonusCount());         // later the same day
                StandInActivity.ClockOffsetSeconds = start + Day;
                Assert.Equal(1, Platform.GetBonusCount());          // next day
                Platform.SetBonusCount();
                Platform.SetBonusCount();
                Assert.Equal(1, PlayerPrefs.GetInt("BonusCount"));  // one claim a day
                StandInActivity.ClockOffsetSeconds = start + 4 * Day;
                Assert.Equal(2, Platform.GetBonusCount());          // missed days keep the streak

                // A new start reads the claims back from the saved data.
                UnityEngine.Object.Destroy(platform.gameObject);
                EngineHost.Step();
                platform = new GameObject("Platform").AddComponent<Platform>();
                // This is 02:00 on the second day, a day already claimed above, so the new
                // Platform must read that claim back and offer nothing.
                StandInActivity.ClockOffsetSeconds = start + Day + 3600;
                Assert.Equal(-1, Platform.GetBonusCount());
            }
            finally
            {
                UnityEngine.Object.Destroy(platform.gameObject);
                EngineHost.Step();
                StandInActivity.ResetForTest();
            }
        }

        /// <summary>
        /// Device memory decides the level unless graphics memory is low: 3072 with 300 graphics
        /// drops to Medium, and with 200 to Low. Each step down bans more effects (0, 3, 9, 14) and
        /// caps the snake at fewer segments (25, 20, 16, 13).
        /// </summary>
        [Theory]
        [InlineData(900, 1024, Quality.Worst, 13, 14)]
        [InlineData(1200, 1024, Quality.Low, 16, 9)]
        [InlineData(2000, 1024, Quality.Medium, 20, 3)]
        [InlineData(3072, 300, Quality.Medium, 20, 3)]
        [InlineData(3072, 200, Quality.Low, 16, 9)]
        [InlineData(3072, 1024, Quality.High, 25, 0)]
        public void QualityLevelFromMemoryBansEffectsAndLimitsSnakeBodies(int memory, int graphics, Quality expected, int maxLength, int banned)
        {
            EngineHost.SetMemory(memory, graphics);
            // Cleared so that the level is worked out again from the memory just set.
            QualityManager.hasInit = false;
            try
            {
                Assert.Equal(expected, QualityManager.CurrentQuality);
                var setting = Resources.Load<GameObject>("Prefab/Setting").GetComponentsInChildren<SnakeSetting>(true)[0];
                Assert.Equal(maxLength, setting.SnakeMaxLength);
                EffectType[] bannedEffects = Enum.GetValues(typeof(EffectType)).Cast<EffectType>().Where(QualityManager.IsBannedEffect).ToArray();
                Assert.Equal(banned, bannedEffects.Length);
            }
            finally
            {
                // 3072 and 1024 put the High level back.
                EngineHost.SetMemory(3072, 1024);
                QualityManager.hasInit = false;
            }
        }

        [Fact]
        public void InterstitialNeedsEnoughSessionEndsAndAShownOneStartsTheCountAgain()
        {
            GameObject go = new GameObject("AdsController");
            AdsController ads = go.AddComponent<AdsController>();
            try
            {
                // Three ends of any kind are needed: a game over, a level over and a challenge
                // over each count once.
                Assert.False(ads.CanIntersitial);
                Messenger.Broadcast(MsgType.OnGameOver);
                Messenger.Broadcast(MsgType.OnLevelOver);
                Assert.False(ads.CanIntersitial);
                Messenger.Broadcast(MsgType.OnChallengeOver);
                Assert.True(ads.CanIntersitial);

                // A shown interstitial clears the count and the clock.
                ads.ClearCount();
                Assert.False(ads.CanIntersitial);
                Assert.True(ads.GetTimeAfterLastIntersitial() < 30f);

                // Right after ClearCount, with under 30 seconds since the last interstitial, one
                // game over against a threshold of 1 already allows one, so this property rests on
                // the count alone.
                ads.breakOffCountThreshold = 1;
                Messenger.Broadcast(MsgType.OnGameOver);
                Assert.True(ads.CanIntersitial);
            }
            finally
            {
                UnityEngine.Object.Destroy(go);
                EngineHost.Step();
            }
        }
    }
}
