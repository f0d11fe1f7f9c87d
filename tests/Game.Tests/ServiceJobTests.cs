/*
 * Drives the game's service features through whole player sessions. Tests read three things a
 * PlayerRun leaves: the output split at the "> " prompt into one piece per command, the
 * standard-error log searched with Count and AssertInOrder, and PlayerPrefs.json in the run's data
 * folder. A second Play on the same PlayerRun reuses that folder, so it starts as a returning
 * player, and the test may edit the file in between. The in-process class boots the game or a
 * Platform object inside the test process, one test at a time with the rest of the Engine
 * collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The service jobs (ads, daily login, daily bonus, analytics, quality, test tools) played
    /// through the player program.
    /// </summary>
    public class ServiceJobTests
    {
        /// <summary>One endless run left to die, then Restart once the revive offer is over.</summary>
        private const string EndlessGame = ";tap MainMenuUIRoot.TouchStartGame;wait 25;tap GameOverMenuUIRoot.Restart;wait 3";

        /// <summary>
        /// EndlessGame begins with ';', so plain concatenation gives one command list: endless mode
        /// is chosen once, then three runs are started, left to die and restarted.
        /// </summary>
        private const string ThreeEndlessGames = "tap MainMenuUIRoot.EndlessModeCheck" + EndlessGame + EndlessGame + EndlessGame;

        /// <summary>
        /// The player keeps its prefs as JSON in the folder passed with --data, so each run's saved
        /// state can be read, or edited before the next Play.
        /// </summary>
        private static string PrefsPath(PlayerRun run)
        {
            return Path.Combine(run.DataPath, "PlayerPrefs.json");
        }

        /// <summary>
        /// Parsed anew at each call, so it shows the file as the last Play left it; changes to the
        /// returned node reach the player only once written back to PrefsPath.
        /// </summary>
        private static JsonNode Prefs(PlayerRun run)
        {
            return JsonNode.Parse(File.ReadAllText(PrefsPath(run)));
        }

        private static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        /// <summary>What the screen showed after the last command (before quit).</summary>
        private static string LastStep(string output)
        {
            // Piece 0 is the boot output and piece k is what the k-th command printed. Play adds
            // quit as the final command, so quit's piece is last and the one before it belongs to
            // the test's last command: for "a;b" the pieces are boot, a, b, quit, and index 2 is
            // b.
            string[] steps = output.Split("> ");
            return steps[steps.Length - 2];
        }

        private static void AssertInOrder(string text, params string[] parts)
        {
            // Each search starts just after the previous match, so the parts must appear in the
            // given order and may not overlap.
            int at = 0;
            foreach (string part in parts)
            {
                int found = text.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "missing in order: " + part);
                at = found + part.Length;
            }
        }

        [Fact]
        public void AdsBannerAndInterstitialFollowTheRulesAndNoneWithoutAds()
        {
            using (PlayerRun run = EndlessRunTests.NewPlayer())
            {
                string output = run.Play(ThreeEndlessGames);
                // Banner after 18 s; the third session end allows one interstitial, whose close
                // callback plays the cut-to, then the main menu comes back.
                AssertInOrder(run.Errors, "internalShowAdsBanner", "Ads_Show Interstitial", "internalShowAdsInterstitial",
                    "adClosed InterstitialClosedCallBack", "call cut to");
                // The 30-second rule runs on the wall clock, so a slow machine may allow more.
                Assert.True(Count(run.Errors, "internalShowAdsInterstitial") >= 1);
                Assert.Contains("[MainMenuUIRoot]", LastStep(output));
                Assert.DoesNotContain("Exception", run.Errors);
            }
            // With --noads the game still asks for each ad and logs Ads_Show, but the platform
            // call that would show it never happens, and the session still gets back to the main
            // menu.
            using (PlayerRun run = EndlessRunTests.NewPlayer())
            {
                string output = run.Play(ThreeEndlessGames, "--noads");
                Assert.Contains("Ads_Show Banner", run.Errors);
                Assert.Contains("Ads_Show Interstitial", run.Errors);
                Assert.DoesNotContain("internalShowAdsBanner", run.Errors);
                Assert.DoesNotContain("internalShowAdsInterstitial", run.Errors);
                Assert.Contains("[MainMenuUIRoot]", LastStep(output));
            }
        }

        [Fact]
        public void DailyLoginCountsEachNewDayOnTheMainMenu()
        {
            using (var run = new PlayerRun())
            {
                // Two visits to the skin menu show the main menu three times in one start (boot
                // and two returns), so a single Resource_Point event means the login is counted
                // once per day.
                const string twoReturns = "tap MainMenuUIRoot.ToSkinMenu;tap SkinMenuUIRoot.BackToMainMenu;wait 0.5;"
                    + "tap MainMenuUIRoot.ToSkinMenu;tap SkinMenuUIRoot.BackToMainMenu;wait 0.5";
                run.Play(twoReturns);
                Assert.Equal(1, Count(run.Errors, "Resource_Point"));
                // The saved points are reported in 25-point buckets; a new player has 0, hence
                // 0-24.
                Assert.Contains("Resource Resource_Point 0-24", run.Errors);
                Assert.Equal(1, (int)Prefs(run)["Ints"]["LoginDays"]);

                // The next start comes a day later, with 137 points saved.
                JsonNode prefs = Prefs(run);
                // Moving the last login back one day makes the next start a new login day; it is
                // written in the default DateTime string form.
                prefs["Strings"]["LastLoginTime"] = DateTime.Now.AddDays(-1).ToString();
                prefs["Ints"]["GamePoint"] = 137;
                File.WriteAllText(PrefsPath(run), prefs.ToJsonString());
                run.Play(twoReturns);
                // Errors holds only the latest Play's log, so this counts the second start alone.
                Assert.Equal(1, Count(run.Errors, "Resource_Point"));
                // 137 / 25 = 5, so 137 lies in the bucket starting at 5 × 25 = 125.
                Assert.Contains("Resource Resource_Point 125-149", run.Errors);
                Assert.Equal(2, (int)Prefs(run)["Ints"]["LoginDays"]);
            }
        }

        [Fact]
        public void DailyBonusIsOfferedOnceADayAndTheDoodleDialogsFollowTheKeys()
        {
            using (var run = new PlayerRun())
            {
                // With --testscene the boot screen already offers Day 1; piece 3 is the screen
                // after Claim and the wait that follows it.
                string output = run.Play("wait 0.5;tap DialogDailyBonus.Claim;wait 0.5", "--testscene");
                string[] steps = output.Split("> ");
                Assert.Contains("DayLabel=\"Day 1\"", steps[0]);
                Assert.DoesNotContain("DialogDailyBonus", steps[3]);
                AssertInOrder(run.Errors, "internalShowAdsInterstitial", "adClosed InterstitialClosedCallBack");
                // The stored count is zero-based: the rule tests show the first claim saving 0 and
                // a next-day claim saving 1.
                Assert.Equal(0, (int)Prefs(run)["Ints"]["BonusCount"]);

                // Started again the same day: the claimed bonus is read back, so nothing is offered.
                output = run.Play("key D;wait 0.5;key Escape;wait 0.5;key R;wait 0.5;key Escape;wait 0.5;key Escape;wait 0.5", "--testscene");
                steps = output.Split("> ");
                Assert.DoesNotContain("DialogDailyBonus", steps[0]);
                Assert.Contains("DayLabel=\"Come back tomorrow\"", steps[2]);
                Assert.DoesNotContain("DialogDailyBonus", steps[4]);
                Assert.Contains("[DialogRate", steps[6]);
                Assert.DoesNotContain("DialogRate", steps[8]);
                Assert.Contains("[DialogExit", steps[10]);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        [Fact]
        public void AnalyticsReachTheActivityAndFiveGamesSetTheChallengeNotice()
        {
            using (PlayerRun run = EndlessRunTests.NewPlayer())
            {
                run.Play(ThreeEndlessGames + EndlessGame + EndlessGame);
                Assert.Equal(5, Count(run.Errors, "flurryLogEventMap Score Score_Endless_Death"));
                Assert.Contains("flurryLogEventMap First First_Play_Endless_Time", run.Errors);
                JsonNode ints = Prefs(run)["Ints"];
                Assert.Equal(5, (int)ints["TotalNumberOfGame"]);
                // Five games since the last challenge are enough to set the challenge notice flag
                // to 1.
                Assert.Equal(5, (int)ints["NumberOfGameFromLastChallenge"]);
                Assert.Equal(1, (int)ints["ChallengeNeedNotice_Key"]);
                // Quitting saves on focus loss and again on quit; the total counts the session once.
                MatchCollection saves = Regex.Matches(run.Errors, @"saveGamePlayTime (\d+) (\d+)");
                // Groups 1 and 2 are the two numbers on one save line. They must match in both
                // saves, and the first is non-zero because the session ran several games.
                Assert.Equal(2, saves.Count);
                Assert.All(saves, save => Assert.Equal(save.Groups[1].Value, save.Groups[2].Value));
                Assert.NotEqual("0", saves[0].Groups[1].Value);
            }
        }

        [Fact]
        public void QualityFollowsDeviceMemoryAndARunPlaysOnTheWorstLevel()
        {
            using (PlayerRun run = EndlessRunTests.NewPlayer())
            {
                // --memory 900 gives the device 900 as its memory, which the rule tests map to the
                // worst level; with no input, the run dies within the 22 seconds of waiting.
                string output = run.Play("tap MainMenuUIRoot.EndlessModeCheck;tap MainMenuUIRoot.TouchStartGame;wait 22", "--memory 900");
                Assert.Contains("flurryLogEventMap Phone Phone_Quality_Level Worst", run.Errors);
                Assert.Contains("state=GameOver", output);
                Assert.Contains("[GameOverMenuUIRoot]", output);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        [Fact]
        public void TestToolsAddSegmentsToggleCheatsAndGrantPointsAndSkins()
        {
            using (PlayerRun run = EndlessRunTests.NewPlayer())
            {
                // With --fortest: piece 2 follows Test_GainPoint, 3 opening skin 4, 10 and 11 the
                // run before and after B, 12 Invincible on, 13 eight seconds later, 15 UnDeath on,
                // and 16 thirty seconds after that.
                string output = run.Play("tap MainMenuUIRoot.ToSkinMenu;tap SkinMenuUIRoot.Test_GainPoint;"
                    + "tap SkinMenuUIRoot.SkinItemButtonClick 4;tap AchievementProgressPop.Test_UnlockSkin;"
                    + "tap AchievementProgressPop.Confirm;tap SkinMenuUIRoot.BackToMainMenu;wait 0.5;"
                    + "tap MainMenuUIRoot.EndlessModeCheck;tap MainMenuUIRoot.TouchStartGame;wait 1;key B;"
                    + "toggle GameMenuUIRoot.InvincibleToggle;wait 8;toggle GameMenuUIRoot.InvincibleToggle;"
                    + "toggle GameMenuUIRoot.UnDeathToggle;wait 30", "--fortest");
                string[] steps = output.Split("> ");
                Assert.Contains("PointLabel=\"1000\"", steps[2]);
                Assert.Contains("AchievementLabel=\"0 / 1\"", steps[3]);
                Assert.Equal(1, (int)Prefs(run)["Ints"]["SkinLock_4"]);
                Assert.Contains("length=10", steps[10]);
                // B adds ten segments, taking the length from 10 to 20.
                Assert.Contains("length=20", steps[11]);
                Assert.Contains("InvincibleToggle=on", steps[12]);
                // Invincible: blocks broken for score without losing a segment.
                Match invincible = Regex.Match(steps[13], @"score=(\d+) length=(\d+)");
                Assert.True(int.Parse(invincible.Groups[1].Value) > 0);
                Assert.True(int.Parse(invincible.Groups[2].Value) >= 20);
                Assert.Contains("UnDeathToggle=on", steps[15]);
                // UnDeath: long past the time a plain run dies, the run goes on.
                Assert.Contains("state=Running", steps[16]);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }
    }

    /// <summary>
    /// The jobs only the game itself or the native side starts: a themed run inspected in this
    /// process, and the purchase callback sent to the Platform object.
    /// </summary>
    [Collection("Engine")]
    public class ServiceInProcessJobTests
    {
        [Fact]
        public void PenguinThemeLoadsItsPrefabSetAndARunPlaysToGameOver()
        {
            // Only exceptions raised from here on count, because the counter is shared by
            // everything that ran in this process.
            int exceptions = EngineHost.ExceptionCount;
            using (var game = new InProcessGame(GameTheme.Penguin))
            {
                game.Play("tap MainMenuUIRoot.EndlessModeCheck;tap MainMenuUIRoot.TouchStartGame;wait 3");
                GameObject[] live = EngineHost.AllObjects.Where(go => go.activeInHierarchy).ToArray();
                Assert.Contains(live, go => go.GetComponent<Weather>() != null && go.name.StartsWith("Snowing"));
                Assert.Contains(live, go => go.GetComponent<PenguinBodyAnimationController>() != null);
                Assert.Contains(live, go => go.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name.StartsWith("FoodPenguin")));
                Assert.Equal("Prefab/Penguin/", GameController.Instance.PrefabPathPrefix);

                game.Play("wait 20");
                // Output collects everything printed since boot, not only what followed the last
                // Play, so this also finds a game over reached during the second wait.
                Assert.Contains("state=GameOver", game.Output.ToString());
                Assert.Contains("[GameOverMenuUIRoot]", game.Output.ToString());
                Assert.Equal(exceptions, EngineHost.ExceptionCount);
            }
        }

        [Fact]
        public void PurchaseCallbackRunsListenersAndUnlocksAdsFreeForLargerPacks()
        {
            string data = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
            EngineHost.DataPath = data;
            StandInActivity.ResetForTest();
            // The Platform object as the loading scene makes it.
            Platform platform = new GameObject("Platform").AddComponent<Platform>();
            try
            {
                var bought = new System.Collections.Generic.List<string>();
                platform.RegisterOnPurchaseListener(sku => bought.Add(sku));

                // A purchase only starts billing; the stand-in never pays by itself.
                Platform.Billing("coin_499");
                EngineHost.Run(3f);
                Assert.Contains("internalBilling coin_499", StandInActivity.Log);
                Assert.Empty(bought);
                Assert.False(Platform.IsAdsFree());

                // The native side reports purchases by message to the object named Platform.
                GameObject.Find("Platform").SendMessage("OnPurchaseSuccess", "coin_199");
                // coin_199 reaches the listener but leaves ads on; gold_999 turns ads-free on and
                // sends setAdsFree to the activity log.
                Assert.False(Platform.IsAdsFree());
                GameObject.Find("Platform").SendMessage("OnPurchaseSuccess", "gold_999");
                Assert.Equal(new[] { "coin_199", "gold_999" }, bought);
                Assert.Contains("setAdsFree true", StandInActivity.Log);
                Assert.True(Platform.IsAdsFree());
            }
            finally
            {
                // Destroy takes effect at the end of a frame, so Step runs one before the log is
                // reset and the folder removed.
                UnityEngine.Object.Destroy(platform.gameObject);
                EngineHost.Step();
                StandInActivity.ResetForTest();
                if (Directory.Exists(data))
                {
                    Directory.Delete(data, true);
                }
            }
        }
    }
}
