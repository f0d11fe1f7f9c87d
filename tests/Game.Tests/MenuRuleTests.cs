/*
 * Checks menu rules by driving the game's own classes directly in this test process, in the serial
 * Engine collection because EngineHost and the singletons are static. Each test instance points
 * EngineHost at its own temporary data folder. Live creates missing singletons on fresh
 * GameObjects, and Dispose destroys them, steps the engine, and deletes the folder. The skin-flag
 * theory instead plays a full endless game through PlayerRun and reads the saved flags back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rules the menu jobs rest on: which skins a round's points flag, which stored counter drives
    /// each achievement, and at which game counts the rating popup may come.
    /// </summary>
    [Collection("Engine")]
    public class MenuRuleTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test case, so every case gets its own folder.
        /// </summary>
        private readonly string mDataPath = Path.Combine(Path.GetTempPath(), "menu-rules-" + Guid.NewGuid().ToString("N"));
        private readonly List<GameObject> mCreated = new List<GameObject>();

        public MenuRuleTests()
        {
            Directory.CreateDirectory(mDataPath);
            EngineHost.DataPath = mDataPath;
        }

        /// <summary>
        /// The singletons made here are removed, so a later boot in this process makes its own.
        /// </summary>
        public void Dispose()
        {
            mCreated.ForEach(UnityEngine.Object.Destroy);
            // Object.Destroy takes effect only at the end of a frame, so one engine step is needed
            // before the next test can create new singletons.
            EngineHost.Step();
            Directory.Delete(mDataPath, true);
        }

        /// <summary>
        /// Reuses an instance that already exists in the process. Otherwise it adds the component
        /// to a new GameObject named after the type and relies on the component setting Instance
        /// itself.
        /// </summary>
        private T Live<T>() where T : SingletonUnity<T>
        {
            if (SingletonUnity<T>.Instance == null)
            {
                mCreated.Add(new GameObject(typeof(T).Name));
                mCreated[mCreated.Count - 1].AddComponent<T>();
            }
            return SingletonUnity<T>.Instance;
        }

        /// <summary>
        /// Points are preset just below a skin's cost. From 10 points the round passes 20 and flags
        /// skin 1 but not skin 2. From 295 it reaches 300 and flags skin 2, while skin 1 is not
        /// flagged because its 20 was already passed before the round.
        /// </summary>
        [Theory]
        [InlineData(10, 1, 20, 2)]
        [InlineData(295, 2, 300, 1)]
        public void GameOverFlagsOnlyTheSkinsWhoseCostTheRoundReached(int pointsBefore, int reached, int cost, int other)
        {
            using (var run = new PlayerRun())
            {
                MenuJobTests.Store(run, "\"IsFisrtLoginIn\": 1, \"GamePoint\": " + pointsBefore);
                run.Play(MenuJobTests.EndlessRun);
                Assert.True(MenuJobTests.Stored(run, "GamePoint") >= cost);
                Assert.Equal(1, MenuJobTests.Stored(run, "SkinNeedNotice_" + reached));
                Assert.Equal(0, MenuJobTests.Stored(run, "SkinNeedNotice_" + other));
            }
        }

        [Theory]
        [InlineData(1, "FinishChallengeCount", 1, "1 / 1", true)]
        [InlineData(2, "Level_CurrentLevel", 1, "0 / 1", false)]
        [InlineData(3, "TotalReviveCount", 1, "1 / 1", true)]
        [InlineData(4, "BestScore", 49, "49 / 50", false)]
        [InlineData(5, "TotalNumberOfGame", 3, "3 / 3", true)]
        [InlineData(6, "GamePointConsume", 40, "40 / 100", false)]
        public void AchievementProgressComesFromItsStoredCounter(int id, string counter, int value, string text, bool finished)
        {
            // Each achievement reads one counter. For example, BestScore 49 against a goal of 50
            // shows "49 / 50" and is not finished.
            PlayerPrefs.SetInt(counter, value);
            Live<GameStatistics>();
            Achievement.AchievementBase achievement = Live<AchievementManager>().GetAchievementByID(id);
            Assert.Equal(text, achievement.GetProgressText());
            Assert.Equal(finished, achievement.IsFinish());
        }

        [Theory]
        [InlineData(4, 0, false, false)]
        [InlineData(5, 0, false, true)]
        [InlineData(24, 1, false, false)]
        [InlineData(25, 1, false, true)]
        [InlineData(100, 1, true, false)]
        [InlineData(1000, 5, false, false)]
        public void RatingPopupMayComeFromEachGameCountThreshold(int games, int shownBefore, bool rated, bool canAppear)
        {
            // Counts and past popups pair up: 5 games with none shown and 25 with one shown may
            // ask, while 4 and 24 may not. Having rated (at 100) and having reached a fifth
            // showing (at 1000) both block the popup.
            GameStatistics statistics = Live<GameStatistics>();
            statistics.TotalNumberOfGame = games;
            statistics.CurrentNumberOfRateIndex = shownBefore;
            statistics.ChangeRateState(rated);
            Assert.Equal(canAppear, statistics.RateUsCanAppear);
        }
    }
}
