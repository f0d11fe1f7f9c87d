using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules the endless run rests on: forward speed by speed mode, the collide interval, the
    /// score buckets reported at game over, and the value bands of the block rows.
    /// </summary>
    [Collection("Engine")]
    public class RunRuleTests : IDisposable
    {
        private readonly GameObject mSettings;
        private readonly SnakeVerticalSpeedMode mSpeedMode;
        private readonly Snake mSnake;

        public RunRuleTests()
        {
            EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
            StandInActivity.ResetForTest();
            // The live settings as the Setting prefab brings them; a snake not yet in a run.
            mSettings = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Setting"));
            mSpeedMode = SnakeSetting.Instance.SnakeVerticalSpeedMode;
            var snake = new GameObject("Snake");
            snake.SetActive(false);
            mSnake = snake.AddComponent<Snake>();
        }

        public void Dispose()
        {
            SnakeSetting.Instance.SnakeVerticalSpeedMode = mSpeedMode;
            UnityEngine.Object.Destroy(mSettings);
            UnityEngine.Object.Destroy(mSnake.gameObject);
            EngineHost.Step();
        }

        /// <summary>
        /// A snake as a run leaves it: its length, score, distance run, hits on the current block and
        /// whether the expedite is on.
        /// </summary>
        private Snake SnakeAfter(int length, int score, float distance, int hits, bool expedite)
        {
            mSnake.Score = score;
            const BindingFlags field = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(Snake).GetField("mSnakeLength", field).SetValue(mSnake, length);
            typeof(Snake).GetField("mCurrentDistance", field).SetValue(mSnake, distance);
            typeof(Snake).GetField("mCurrentCollidedCount", field).SetValue(mSnake, hits);
            typeof(Snake).GetField("mIsExpedited", field).SetValue(mSnake, expedite);
            return mSnake;
        }

        [Theory]
        [InlineData(SnakeVerticalSpeedMode.ComputeByLength, 10, 0, 0f, false, 4f)]
        [InlineData(SnakeVerticalSpeedMode.ComputeByLength, 45, 0, 0f, false, 5.5f)]
        [InlineData(SnakeVerticalSpeedMode.ComputeByLength, 120, 0, 0f, false, 7f)]
        [InlineData(SnakeVerticalSpeedMode.ComputeByLength, 45, 0, 0f, true, 8.25f)]
        [InlineData(SnakeVerticalSpeedMode.ComputeByScore, 45, 149, 0f, false, 4.6f)]
        [InlineData(SnakeVerticalSpeedMode.ComputeByScore, 45, 600, 0f, false, 7f)]
        [InlineData(SnakeVerticalSpeedMode.ComputeByDistance, 45, 0, 40f, false, 4f)]
        [InlineData(SnakeVerticalSpeedMode.ComputeByDistance, 45, 0, 275f, false, 5.5f)]
        public void ForwardSpeedGoesFromMinToMaxByTheSpeedModeAndTheExpediteRate(SnakeVerticalSpeedMode mode, int length, int score,
            float distance, bool expedite, float speed)
        {
            // Speed 4 to 7: by length 10 to 80, by score in steps of 50 over 10 steps, by distance 50 to 500.
            SnakeSetting.Instance.SnakeVerticalSpeedMode = mode;
            Assert.Equal(speed, SnakeAfter(length, score, distance, 0, expedite).ForwardSpeed, 3);
        }

        [Theory]
        [InlineData(0, 0.1f)]
        [InlineData(1, 0.0955f)]
        [InlineData(10, 0.055f)]
        [InlineData(20, 0.01f)]
        [InlineData(45, 0.01f)]
        public void CollideIntervalShortensWithEachHitOnTheSameBlock(int hits, float interval)
        {
            Assert.Equal(interval, SnakeAfter(30, 0, 0f, hits, false).GetCollidedInterval(), 4);
        }

        [Fact]
        public void AnUnknownScreenDpiSteersAsTheBaselineDensity()
        {
            // A device that cannot tell its density reports 0 dpi.
            EngineHost.SetScreen(Screen.width, Screen.height, 0f);
            GameInput input = new GameObject("GameInput").AddComponent<GameInput>();
            try
            {
                EngineHost.Step();
                EasyTouch.HostTouchStart(540, 960);
                EasyTouch.HostTouchMove(700, 960);
                // 160 px at 160 dpi is one inch.
                Assert.Equal(2.54f, input.Horizontal, 3);
            }
            finally
            {
                EasyTouch.HostTouchEnd();
                EngineHost.SetScreen(Screen.width, Screen.height, 320f);
                UnityEngine.Object.Destroy(input.gameObject);
            }
        }

        [Theory]
        [InlineData(0, "0-49")]
        [InlineData(49, "0-49")]
        [InlineData(50, "50-99")]
        [InlineData(137, "100-149")]
        [InlineData(1000, "1000-1049")]
        [InlineData(1001, "1000+")]
        public void GameOverReportsTheScoreInFiftyPointBuckets(int score, string bucket)
        {
            AndroidJavaObject before = Platform.currentActivity;
            Platform.currentActivity = StandInActivity.Instance;
            try
            {
                FlurryManager.RecordFlurry(Event_Score.Score_Endless_Death, score);
                Assert.Equal(new[] { "flurryLogEventMap Score Score_Endless_Death " + bucket }, StandInActivity.Log);
            }
            finally
            {
                Platform.currentActivity = before;
            }
        }

        [Fact]
        public void BlockValuesStayWithinTheirBands()
        {
            using (PlayerRun run = EndlessRunTests.NewPlayer())
            {
                List<EndlessRunTests.Step> steps = EndlessRunTests.Steps(run.Play(EndlessRunTests.Start + string.Concat(Enumerable.Repeat("wait 0.5;", 30)), "--seed 5"));
                // Each block row as first seen, with the longest the snake had been by then.
                var rows = new List<(int longest, int[] values)>();
                var seen = new HashSet<string>();
                int longest = 0;
                foreach (EndlessRunTests.Step step in steps)
                {
                    longest = Math.Max(longest, step.Length);
                    foreach (Match row in Regex.Matches(step.Text, @"  (z=\d+): ([^\n]*block[^\n]*)"))
                    {
                        if (seen.Add(row.Groups[1].Value))
                        {
                            int[] values = Regex.Matches(row.Groups[2].Value, @"block\([-.\d]+\)=(\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
                            rows.Add((longest, values));
                        }
                    }
                }
                Assert.True(rows.Count >= 6);
                Assert.All(rows.SelectMany(r => r.values), v => Assert.InRange(v, 1, 50));
                // The warm-up ends with a full row worth at most half the snake a block.
                Assert.Equal(5, rows[0].values.Length);
                Assert.All(rows[0].values, v => Assert.InRange(v, 1, rows[0].longest / 2));
                // Every full row (a section) keeps one gift block of at most half the snake; blocks
                // elsewhere use the whole band.
                List<(int longest, int[] values)> sections = rows.Skip(1).Where(r => r.values.Length >= 4).ToList();
                Assert.NotEmpty(sections);
                Assert.All(sections, r => Assert.True(r.values.Min() <= r.longest / 2));
                Assert.Contains(rows, r => r.values.Max() > 25);
            }
        }
    }
}
