using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules challenge and level mode rest on: each goal type's completed and successful
    /// rules, the revive offer (CanContinue), death as success, and the level carry-over.
    /// </summary>
    public class GoalRuleTests
    {
        private const string ToRetry = "wait 6;tap GameOverMenuUIRoot.Restart;wait 2";
        private const string Invincible = "toggle GameMenuUIRoot.InvincibleToggle;";
        private const string Left = "touch 540;move 419;wait 0.2;release;";
        private const string Right = "touch 540;move 661;wait 0.2;release;";

        /// <summary>
        /// Each row of the challenge table is played to failure, then the retry the list offers
        /// again is played to success. The failure shows the goal's progress on the game-over
        /// screen with the revive offer; a goal whose clock runs out shows "Time Run Out"; after
        /// the one revive a failure goes through the finish menu instead.
        /// </summary>
        [Theory]
        [InlineData(1, "wait 12;" + ToRetry, "ChallengeLabel=\"[01]/2\"", Invincible + "wait 9", "2/2")]
        [InlineData(2, "wait 3;" + Right + "wait 10;" + ToRetry, "ChallengeLabel=\"\\d+/15\" CompleteLabel=\"\\d+%\"", "wait 9", "1[5-9]/15")]
        [InlineData(3, "wait 14;" + ToRetry, "ChallengeLabel=\"1?\\d/20\" CompleteLabel=\"\\d+%\"", Invincible + "wait 15", "\\d\\d/20")]
        [InlineData(4, "wait 17;" + ToRetry, "ChallengeLabel=\"00:\\d\\d\" CompleteLabel=\"\\d+%\"", Invincible + "wait 17", "00:00")]
        // Dying is the goal: the clock running out (the test tool keeps the snake alive) is the failure.
        [InlineData(5, Invincible + "wait 11;wait 2;" + ToRetry, "InfoLabel=\"Time Run Out\" CompletedInfoLabel=\"00:00\"", "wait 9", "00:0\\d")]
        [InlineData(6, "wait 3;" + Left + "wait 7.5;wait 1.5;" + ToRetry, "InfoLabel=\"Time Run Out\" CompletedInfoLabel=\"[0-3]?\\d/40 00:00\"", "wait 3;" + Left + "wait 8", "\\d\\d/40 00:0\\d")]
        [InlineData(7, "wait 10;" + ToRetry, "ChallengeLabel=\"[0-3]?\\dm/40m 00:\\d\\d\" CompleteLabel=\"\\d+%\"", Invincible + "wait 12", "40m/40m 00:\\d\\d")]
        [InlineData(8, "wait 8;" + ToRetry, "ChallengeLabel=\"[12]?\\dm/30m\" CompleteLabel=\"\\d+%\"", Invincible + "wait 11", "30m/30m")]
        // Steering is reversed here: a drag to the left moves right.
        [InlineData(9, "wait 3;" + Left + "wait 10;" + ToRetry, "ChallengeLabel=\"\\d+/15\"", "wait 9", "15/15")]
        [InlineData(10, "wait 16;tap GameOverMenuUIRoot.ContinueGame;wait 18;tap FinishMenuUIRoot.Continue;wait 2",
            "InfoLabel=\"challenge failure\" CompletedInfoLabel=\"[0-7]/8\"\n\\[FinishMenuUIRoot\\] FinishHint=off", "wait 3;" + Right + "wait 5;" + Right + "wait 7", "8/8")]
        [InlineData(11, "wait 12;" + ToRetry, "ChallengeLabel=\"[0-4]?\\dm/50m\" CompleteLabel=\"\\d+%\"", Invincible + "wait 16", "50m/50m")]
        public void EachGoalFailsThenWinsTheRetryTheListOffers(int id, string failure, string failureShows, string success, string progress)
        {
            using (var run = new PlayerRun())
            {
                const string start = "tap ChallengeConfirmPop.Confirm;tap ChallengeConfirmDialog.StartGame;";
                string output = run.Play("tap MainMenuUIRoot.ToChallengeMenu;tap ChallengeMenuUIRoot.ChooseChallengeWithIndex " + id + ";"
                    + start + failure + ";" + start + success + ";wait 1;tap FinishMenuUIRoot.Continue;wait 2", "--fortest");
                string[] runs = output.Split("> tap ChallengeConfirmPop.Confirm\n");
                Assert.Equal(3, runs.Length);
                Assert.Matches(failureShows, runs[1]);
                Assert.Matches(@"\[GameOverMenuUIRoot\] ChallengeLabel=.*WaitRevive=", runs[1]);
                Assert.DoesNotContain("challenge success", runs[1]);
                Assert.Contains("[ChallengeConfirmPop]", runs[1].Substring(runs[1].LastIndexOf("\n> ")));

                Assert.Matches(@"\[ChallengeInfoDialog\] InfoLabel=""challenge success"" CompletedInfoLabel=""" + progress + "\"", runs[2]);
                string[] steps = output.Split("\n> ");
                // The list after the finish menu (the last step is the quit).
                Assert.Equal(LevelChallengeTests.OnlyTicked(id), LevelChallengeTests.Ticks(steps[steps.Length - 2]));
                Assert.Equal(1, MenuJobTests.Stored(run, "ChallengeLevel" + id));
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        /// <summary>
        /// A level starts with the score and length carried from the last win; a death clears the
        /// carry-over, shows how far the level got, and keeps the higher level best.
        /// </summary>
        [Fact]
        public void LevelDeathClearsTheCarryOverAndKeepsTheBest()
        {
            using (var run = new PlayerRun())
            {
                MenuJobTests.Store(run, "\"IsFisrtLoginIn\": 1, \"Level_CurrentLevel\": 3, \"Level_GameScore\": 40, \"Level_SnakeLength\": 25, "
                    + "\"Level_BestScore\": 500");
                string output = run.Play("tap MainMenuUIRoot.TouchStartGame;wait 1;wait 20;tap GameOverMenuUIRoot.Restart;wait 2");
                Assert.Contains("LevelInfo=\"[89FFD1]LEVEL[-] 3 ([fefe6e]40[-])\" LevelBestScore=\"500\"", output.Split("\n> ")[0]);
                Assert.Matches("CurLevelLabel=\"Level 3\".*\nrun: mode=Level state=Running score=40 length=25", MenuJobTests.After(output, "wait 1"));
                Assert.Matches(@"\[GameOverMenuUIRoot\] YourScoreText=""\d+"" BestPrefixText=""BEST"" BestScoreText=""500"".* CompleteLabel=""\d+%""",
                    MenuJobTests.After(output, "wait 20"));
                Assert.Contains("LevelInfo=\"[89FFD1]LEVEL[-] 3\" LevelBestScore=\"500\"", MenuJobTests.After(output, "wait 2"));
                Assert.Equal(new[] { 3, 0, 0, 500 }, new[] { MenuJobTests.Stored(run, "Level_CurrentLevel"), MenuJobTests.Stored(run, "Level_GameScore"),
                    MenuJobTests.Stored(run, "Level_SnakeLength"), MenuJobTests.Stored(run, "Level_BestScore") });
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }
    }

    /// <summary>
    /// The level length rule, read straight from the game's LevelManager.
    /// </summary>
    [Collection("Engine")]
    public class LevelLengthRuleTests
    {
        [Theory]
        [InlineData(1, 35)]
        [InlineData(3, 45)]
        [InlineData(9, 75)]
        [InlineData(10, 80)]
        [InlineData(25, 80)]
        public void LevelGrowsFiveRowsALevelUpToEighty(int level, int rows)
        {
            EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
            LevelManager.CurrentLevel = level;
            Assert.Equal(rows, LevelManager.LevelMaxLine);
        }
    }

    /// <summary>
    /// The challenge goal components on the ChallengeManager object, in this process.
    /// </summary>
    [Collection("Engine")]
    public class GoalComponentRuleTests
    {
        [Fact]
        public void ACopiedGoalKeepsTheTargetOfItsSource()
        {
            var go = new GameObject("Goals");
            try
            {
                var convene = go.AddComponent<ChallengeGoal_Convene>();
                convene.NeedConvene = 8;
                var row = go.AddComponent<ChallengeGoal_FormARow>();
                row.GoalLength = 15;
                var conveneCopy = go.AddComponent<ChallengeGoal_Convene>();
                conveneCopy.Clone(convene);
                var rowCopy = go.AddComponent<ChallengeGoal_FormARow>();
                rowCopy.Clone(row);
                Assert.Equal(new[] { 8, 15 }, new[] { conveneCopy.NeedConvene, rowCopy.GoalLength });
            }
            finally
            {
                UnityEngine.Object.Destroy(go);
                EngineHost.Step();
            }
        }

        [Fact]
        public void PickingAnotherChallengeReplacesTheGoalPickedBefore()
        {
            using (var game = new InProcessGame())
            {
                game.Play("tap MainMenuUIRoot.ToChallengeMenu;tap ChallengeMenuUIRoot.ChooseChallengeWithIndex 8;" +
                    "tap ChallengeConfirmPop.Cancel;tap ChallengeMenuUIRoot.ChooseChallengeWithIndex 9;wait 0.1");
                ChallengeGoal_Base[] goals = ChallengeManager.Instance.GetComponents<ChallengeGoal_Base>();
                Assert.Equal(new ChallengeGoal_Base[] { ChallengeManager.Instance.goal }, goals);
                Assert.Equal("Reverse Row", goals[0].ChallengeName);
            }
        }
    }
}
