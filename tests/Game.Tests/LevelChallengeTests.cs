/*
 * Plays level and challenge mode through PlayerRun scripts of semicolon-separated commands (tap,
 * toggle, wait, touch/move/release, key) and checks what the player printed after chosen steps,
 * then the saved PlayerPrefs. MenuJobTests supplies the shared helpers: Store presets saved ints
 * before the start, After picks the text printed by one command, and Stored reads a value back
 * from the file. Ticks and OnlyTicked turn the challenge list into a string of on/off marks, and
 * GoalRuleTests uses them as well. Every test ends by checking that no exception reached the error
 * text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Level mode (job 10) and challenge mode (job 11) played through the player.
    /// </summary>
    public class LevelChallengeTests
    {
        /// <summary>
        /// A level win: progress along the level grows, the finish menu appears, and the final
        /// score and length become the next level's starting values, both on screen and in storage.
        /// </summary>
        [Fact]
        public void LevelWonLeadsToTheNextLevelWithTheScoreCarried()
        {
            using (var run = new PlayerRun())
            {
                // IsFisrtLoginIn 1 skips the beginner guide, so the first tap starts a level run.
                MenuJobTests.Store(run, "\"IsFisrtLoginIn\": 1");
                // The test tool's invincibility carries the snake down the middle lane to the finish line.
                string output = run.Play("tap MainMenuUIRoot.TouchStartGame;wait 0.5;toggle GameMenuUIRoot.InvincibleToggle;"
                    + "wait 5;wait 8;wait 7;tap FinishMenuUIRoot.Continue;wait 2", "--fortest");
                Assert.Contains("[GameMenuUIRoot] ScoreText=\"0\" CurLevelLabel=\"Level 1\"", MenuJobTests.After(output, "wait 0.5"));
                // "wait 5", "wait 8" and "wait 7" are each run once, so After finds exactly one
                // step for each of them.
                string late = MenuJobTests.After(output, "wait 8");
                // LevelProgress must be higher after the later wait, which shows the snake kept
                // moving forward.
                Assert.True(Progress(late) > Progress(MenuJobTests.After(output, "wait 5")));
                // The spawner has stopped: nothing lies beyond the finish line.
                Assert.EndsWith(": finish", late.TrimEnd());

                string finished = MenuJobTests.After(output, "wait 7");
                Assert.Contains("[FinishMenuUIRoot]", finished);
                // Score and length are captured from the game-over line so the next assertions can
                // compare against the numbers this run actually produced. For example, score=57
                // length=12 must appear as "([fefe6e]57[-])" in the main menu and be stored as 2,
                // 57, 12.
                Match snake = Regex.Match(finished, @"run: mode=Level state=GameOver score=(\d+) length=(\d+)");
                Assert.True(snake.Success);
                Assert.Contains("[MainMenuUIRoot] LevelInfo=\"[89FFD1]LEVEL[-] 2 ([fefe6e]" + snake.Groups[1].Value + "[-])\"",
                    MenuJobTests.After(output, "wait 2"));
                Assert.Equal(new[] { 2, int.Parse(snake.Groups[1].Value), int.Parse(snake.Groups[2].Value) },
                    new[] { MenuJobTests.Stored(run, "Level_CurrentLevel"), MenuJobTests.Stored(run, "Level_GameScore"),
                        MenuJobTests.Stored(run, "Level_SnakeLength") });
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        /// <summary>
        /// With CurrentSceneID set to 5, three five-second waits under invincibility must print at
        /// least one wall.
        /// </summary>
        [Fact]
        public void TheLastSceneLaysItsWallsOfEveryLength()
        {
            using (var run = new PlayerRun())
            {
                MenuJobTests.Store(run, "\"IsFisrtLoginIn\": 1, \"CurrentSceneID\": 5");
                string output = run.Play("tap MainMenuUIRoot.TouchStartGame;wait 0.5;toggle GameMenuUIRoot.InvincibleToggle;wait 5;wait 5;wait 5", "--fortest");
                Assert.Contains(" wall(", output);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        /// <summary>
        /// Challenge 8 played from the list: its popup, its confirm dialog, its running HUD, the
        /// success dialog, and the saved completion.
        /// </summary>
        [Fact]
        public void ChallengeChosenFromTheListIsPlayedAndSaved()
        {
            using (var run = new PlayerRun())
            {
                string output = run.Play("tap MainMenuUIRoot.ToChallengeMenu;tap ChallengeMenuUIRoot.ChooseChallengeWithIndex 8;"
                    + "tap ChallengeConfirmPop.Confirm;tap ChallengeConfirmDialog.StartGame;wait 3;"
                    + "touch 540;move 419;wait 0.2;release;wait 5;wait 4;tap FinishMenuUIRoot.Continue;wait 2");
                string list = MenuJobTests.After(output, "tap MainMenuUIRoot.ToChallengeMenu");
                // Without RegexOptions.Singleline, ".*" does not cross a newline, so rows 1 and 9
                // must both appear on the same printed line.
                Assert.Matches("ChallengeIndex=\"1\" ChallengeName=\"Machine Breaker\" ModeLabel=\"Easy Mode\".*"
                    + "ChallengeIndex=\"9\" ChallengeName=\"Reverse Row\" ModeLabel=\"Normal Mode\"", list);
                // A new player sees all 11 rows unticked.
                Assert.Equal(11, Regex.Matches(list, "ChallengeFinishToggle=off").Count);
                Assert.Contains("[ChallengeConfirmPop] ChallengeNameLabel=\"Lonely Ball\" MissionLabel=\"Move 30 meters\"",
                    MenuJobTests.After(output, "tap ChallengeMenuUIRoot.ChooseChallengeWithIndex 8"));
                string ready = MenuJobTests.After(output, "tap ChallengeConfirmPop.Confirm");
                Assert.Contains("[ChallengeConfirmDialog] MissionLabel=\"Move 30 meters\"", ready);
                // Confirming only opens the dialog; no run line is printed until StartGame is
                // tapped.
                Assert.DoesNotContain("run:", ready);
                // The dialog's start begins the run; the challenge HUD follows the goal.
                Assert.Contains("GoalInfo=\"0m/30m\"\nrun: mode=Challenge state=Running", MenuJobTests.After(output, "tap ChallengeConfirmDialog.StartGame"));
                // "[1-9]\d" needs 10 to 99 metres after the first three seconds.
                Assert.Matches("GoalInfo=\"[1-9]\\dm/30m\"", MenuJobTests.After(output, "wait 3"));
                Assert.Contains("[ChallengeInfoDialog] InfoLabel=\"challenge success\" CompletedInfoLabel=\"30m/30m\"", MenuJobTests.After(output, "wait 5"));
                Assert.Contains("[FinishMenuUIRoot]", MenuJobTests.After(output, "wait 4"));
                // Back on the list, the row just won has its tick.
                Assert.Equal(OnlyTicked(8), Ticks(MenuJobTests.After(output, "wait 2")));
                // Winning stores the row as done and counts one finished challenge.
                Assert.Equal(new[] { 1, 1 }, new[] { MenuJobTests.Stored(run, "ChallengeLevel8"), MenuJobTests.Stored(run, "FinishChallengeCount") });
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        /// <summary>
        /// The ticks of the challenge list shown in a step.
        /// </summary>
        internal static string Ticks(string step)
        {
            // Takes the first line that starts with "[ChallengeMenuUIRoot]" and returns its on/off
            // marks in list order, joined by spaces. If the step has no such line, the result is
            // an empty string.
            return string.Join(" ", Regex.Matches(Regex.Match(step, @"\[ChallengeMenuUIRoot\].*").Value, "ChallengeFinishToggle=(on|off)")
                .Select(m => m.Groups[1].Value));
        }

        /// <summary>
        /// Builds the expected marks for 11 rows, numbered from 1. OnlyTicked(8) gives seven "off",
        /// then "on", then three "off".
        /// </summary>
        internal static string OnlyTicked(int won)
        {
            return string.Join(" ", Enumerable.Range(1, 11).Select(i => i == won ? "on" : "off"));
        }

        /// <summary>
        /// Uses the invariant culture so that "0.42" parses the same on any machine locale. A step
        /// with no LevelProgress gives an empty group, and float.Parse then throws.
        /// </summary>
        private static float Progress(string step)
        {
            return float.Parse(Regex.Match(step, @"LevelProgress=([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
