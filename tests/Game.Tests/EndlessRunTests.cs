/*
 * Tests of the endless mode that play command scripts through a player and judge what it prints.
 * In the first class each test makes a player with NewPlayer and plays Start followed by waits and
 * finger commands (touch, move and release at pixel columns). Steps splits the output at each "\n>
 * " prompt into one Step per command and reads state, score, length and head position from the
 * step's run status line. Shown then picks a block's or food's value out of a row listing, and the
 * assertions compare steps before and after an event and check menu text, the error output and the
 * saved PlayerPrefs.json. The second class plays inside this process through InProcessGame and
 * EngineHost, so it can reach pools, models and SpawnSetting directly, and a shared setting it
 * changes is put back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The endless run (jobs 3-9 and 13) played through the player.
    /// </summary>
    public class EndlessRunTests
    {
        /// <summary>
        /// Selects endless mode, then presses start; because Steps keeps one entry per command,
        /// steps[0] and steps[1] are these two taps and the first command a test adds is steps[2].
        /// </summary>
        internal const string Start = "tap MainMenuUIRoot.EndlessModeCheck;tap MainMenuUIRoot.TouchStartGame;";

        /// <summary>
        /// What the player printed after one command, with the run's status line read out.
        /// </summary>
        internal sealed class Step
        {
            public string Command;
            public string Text;
            /// <summary>
            /// State stays null and the numbers stay 0 when a step printed no run status line; X
            /// and Z also stay 0 when the head is shown as none.
            /// </summary>
            public string State;
            public int Score;
            public int Length;
            public float X;
            public float Z;
        }

        /// <summary>
        /// A player past the first play, so the start tap begins a run rather than the beginner guide.
        /// </summary>
        internal static PlayerRun NewPlayer()
        {
            var run = new PlayerRun();
            // Written before any Play call so the value is there from the start; the same file is
            // read back later by the test on best scores.
            File.WriteAllText(Path.Combine(run.DataPath, "PlayerPrefs.json"), "{\"Ints\": {\"IsFisrtLoginIn\": 1}}");
            return run;
        }

        internal static List<Step> Steps(string output)
        {
            var steps = new List<Step>();
            // Skip(1) drops the text before the first prompt and steps starting with quit are left
            // out, so steps[i] belongs to the i-th command of the script; e.g. "boot\n> tap
            // X\nok\n> wait 1\nrun: ..." gives two steps, "tap X" and "wait 1".
            foreach (string text in output.Split("\n> ").Skip(1).Where(text => !text.StartsWith("quit")))
            {
                var step = new Step { Command = text.Substring(0, text.IndexOf('\n')), Text = text };
                // Groups are 1 state, 2 score, 3 length, 4 and 5 the head's x and z, which match
                // only when the head is a pair; e.g. "run: mode=Normal state=Running score=3
                // length=8 head=(1.0,42.5)" gives Running, 3, 8, 1.0 and 42.5, while "head=none"
                // leaves groups 4 and 5 unmatched.
                Match run = Regex.Match(text, @"run: mode=\w+ state=(\w+) score=(\d+) length=(\d+) head=(?:\(([-\d.]+),([-\d.]+)\)|none)");
                if (run.Success)
                {
                    step.State = run.Groups[1].Value;
                    step.Score = int.Parse(run.Groups[2].Value);
                    step.Length = int.Parse(run.Groups[3].Value);
                    if (run.Groups[4].Success)
                    {
                        // InvariantCulture reads "." as the decimal point whatever the machine's
                        // culture is.
                        step.X = float.Parse(run.Groups[4].Value, CultureInfo.InvariantCulture);
                        step.Z = float.Parse(run.Groups[5].Value, CultureInfo.InvariantCulture);
                    }
                }
                steps.Add(step);
            }
            return steps;
        }

        /// <summary>
        /// The value shown for the block or food at column x in the row ("z=26"), or -1.
        /// </summary>
        internal static int Shown(Step step, string row, string item, float x)
        {
            // Builds the literal tag, e.g. item "block" at x 0 gives "block(0.0)", escaped so its
            // brackets and dot match as plain characters.
            string column = Regex.Escape(item + "(" + x.ToString("0.0", CultureInfo.InvariantCulture) + ")");
            // Looks for the row's line ("  z=26: ...") holding that tag followed by = (blocks) or
            // + (food) and a number; e.g. "  z=26: block(0.0)=3 food(1.0)+2" with row "z=26", item
            // "food" and x 1 gives 2.
            Match match = Regex.Match(step.Text, "  " + row + @": [^\n]*" + column + @"[=+](\d+)");
            return match.Success ? int.Parse(match.Groups[1].Value) : -1;
        }

        private static string Repeat(string command, int times)
        {
            // Every copy ends in ";", so Repeat("wait 0.1", 2) is "wait 0.1;wait 0.1;" and a
            // caller can append the next command straight after it.
            return string.Concat(Enumerable.Repeat(command + ";", times));
        }

        [Fact]
        public void StartTapRunsTheSnakeForwardOverTheLaidTrack()
        {
            using (PlayerRun run = NewPlayer())
            {
                List<Step> steps = Steps(run.Play(Start + "wait 1;wait 3"));
                // steps[2] is the output after "wait 1" and steps[3] the output three seconds
                // later, after "wait 3".
                Step started = steps[2];
                Step later = steps[3];
                Assert.Contains("[GameMenuUIRoot] ScoreText=\"0\"", started.Text);
                Assert.DoesNotContain("[MainMenuUIRoot]", started.Text);
                Assert.Contains("run: mode=Normal state=Running score=0 length=10", started.Text);
                // Length 10 runs at the slowest speed of its mode, 4 a second.
                Assert.Equal(12f, later.Z - started.Z, 1);
                // In the row listing, blocks show "=value" and food "+value"; both patterns ask
                // for one of each on a whole-number column.
                Assert.Matches(@"z=\d+: .*block\(-?\d\.0\)=\d+", later.Text);
                Assert.Matches(@"z=\d+: .*food\(-?\d\.0\)\+\d", later.Text);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        [Fact]
        public void DraggingMovesTheHeadSidewaysUpToTheOuterColumns()
        {
            using (PlayerRun run = NewPlayer())
            {
                // Moved 60 px at a time, as a finger slides.
                string right = string.Concat(Enumerable.Range(1, 9).Select(i => "move " + (540 + 60 * i) + ";wait 0.05;"));
                string left = string.Concat(Enumerable.Range(1, 9).Select(i => "move " + (540 - 60 * i) + ";wait 0.05;"));
                // The first "wait 0.3" follows a single 60 px move. The right drag then ends 540
                // px from the touch, which would be 4.32 m, well past the edge. The second touch
                // at 540 drags 540 px the other way, which from about 2.07 would reach about
                // -2.25.
                List<Step> steps = Steps(run.Play(Start + "wait 1;touch 540;move 600;wait 0.3;" + right + "wait 0.5;release;wait 0.3;"
                    + "touch 540;" + left + "wait 0.5;release;wait 0.3"));
                // 60 px at 320 dpi is 0.48 cm, one centimetre of drag a metre of sideways move.
                Assert.Equal(0.48f, steps.First(s => s.Command == "wait 0.3").X, 1);
                // Columns -2..2: the head stops where its width meets the edge of the track.
                Assert.InRange(steps.First(s => s.Command == "release").X, 2.05f, 2.1f);
                // A new touch does not move the head: after the release it still sits at the right
                // edge.
                Assert.InRange(steps.Last(s => s.Command == "touch 540").X, 2.05f, 2.1f);
                Assert.InRange(steps.Last().X, -2.1f, -2.05f);
                // Skip(2) leaves out the two start taps; every later step must be Running, so the
                // edges stop the head rather than ending the run.
                Assert.All(steps.Skip(2), s => Assert.Equal("Running", s.State));
            }
        }

        [Fact]
        public void EatingFoodGrowsTheSnakeByTheFoodValue()
        {
            using (PlayerRun run = NewPlayer())
            {
                List<Step> steps = Steps(run.Play(Start + "wait 5;" + Repeat("wait 0.1", 10)));
                // eaten is the first step whose length passed the starting 10, and the step before
                // it still shows the food that was eaten.
                int eaten = steps.FindIndex(s => s.Length > 10);
                Step before = steps[eaten - 1];
                // The row is the z of the line holding food in column 0, the column the head runs
                // in when it has not been dragged.
                string row = Regex.Match(before.Text, @"z=\d+(?=: [^\n]*food\(0\.0\))").Value;
                int value = Shown(before, row, "food", 0f);
                Assert.InRange(value, 1, 5);
                // E.g. food "+3" makes the length 13 on the eating step; that food is gone from
                // its row there and the score is still 0.
                Assert.Equal(10 + value, steps[eaten].Length);
                Assert.Equal(-1, Shown(steps[eaten], row, "food", 0f));
                Assert.Equal(0, steps[eaten].Score);
            }
        }

        [Fact]
        public void HittingABlockCostsASegmentPerContactAndWallsHoldTheHeadSideways()
        {
            using (PlayerRun run = NewPlayer())
            {
                List<Step> steps = Steps(run.Play(Start + "wait 6.2;" + Repeat("wait 0.1", 6) + "wait 3.55;"
                    + "touch 540;move 440;move 340;move 240;" + Repeat("wait 0.1", 6)));
                // Only the first six "wait 0.1" steps, before the drag, are used for the contact
                // check.
                List<Step> hits = steps.Where(s => s.Command == "wait 0.1").Take(6).ToList();
                // hits[first - 1] is the last step before contact; its row listing gives the
                // block's row and starting value.
                int first = hits.FindIndex(s => s.Score > 0);
                string row = Regex.Match(hits[first - 1].Text, @"z=\d+: [^\n]*block\(0\.0\)").Value;
                // The match runs from "z=" to the block, e.g. "z=26: block(0.0)", so cutting at
                // the colon leaves "z=26".
                row = row.Substring(0, row.IndexOf(':'));
                int value = Shown(hits[first - 1], row, "block", 0f);
                // At least 2 so there are several contact steps to follow, and below the length so
                // the block breaks before the snake runs out; e.g. value 3 at length 10 gives
                // scores 1, 2, 3, lengths 9, 8, 7 and block values 2, 1, then -1.
                Assert.InRange(value, 2, hits[first - 1].Length - 1);
                for (int i = 1; i <= value; i++)
                {
                    // One contact step each: score +1, length -1, block value -1; at 0 the block breaks.
                    Step hit = hits[first - 1 + i];
                    Assert.Equal(i, hit.Score);
                    Assert.Equal(hits[first - 1].Length - i, hit.Length);
                    Assert.Equal(i < value ? value - i : -1, Shown(hit, row, "block", 0f));
                }

                // Dragged left beside the wall between columns -1 and 0: the head stays against it.
                List<Step> beside = steps.Skip(steps.FindIndex(s => s.Command == "move 240")).Where(s => s.Text.Contains("wall(-0.5)")).ToList();
                Assert.True(beside.Count >= 2);
                Assert.All(beside, s => Assert.InRange(s.X, -0.25f, -0.2f));
            }
        }

        /// <summary>
        /// The steering of a run with seed 9 that grows past the first award block's value and breaks
        /// it: one letter a quarter second, the finger at 540 + 20 * (n - 26) px, n = 0..25 for A..Z
        /// and 26..51 for a..z.
        /// </summary>
        private const string AwardSteering = "aaaaaaaaaaaaaaUOMMMMSTTTNTZflooooihhhbVPMMMMSTTZfhhhhhhhhhnnnhhhhbaaaaaaaaaagaUZZTNMMMMST"
            + "TTTTNMMMMMMMMMMSQQWXXXdjeYYekqsmgagkqlfaUUaaghhhhhbWRSSYZZZZ";

        [Fact]
        public void BreakingTheAwardBlockMakesTheSnakeFastAndInvincibleForAWhile()
        {
            var commands = new StringBuilder(Start + "wait 1;touch 540;");
            char finger = 'a';
            foreach (char letter in AwardSteering)
            {
                // A move is sent only when the letter changes, so repeated letters hold the finger
                // still a quarter second each; finger starts as 'a', n 26, which is the 540 px of
                // the touch.
                if (letter != finger)
                {
                    int n = char.IsUpper(letter) ? letter - 'A' : letter - 'a' + 26;
                    commands.Append("move " + (540 + 20 * (n - 26)) + ";");
                    finger = letter;
                }
                commands.Append("wait 0.25;");
            }
            using (PlayerRun run = NewPlayer())
            {
                // The steering only fits the rows laid with seed 9.
                List<Step> steps = Steps(run.Play(commands.ToString(), "--seed 9"));
                int laid = steps.FindIndex(s => s.Text.Contains("award("));
                // The pattern matches values 1 to 24, so the first step showing one follows the
                // first contact, and hit is the last step before it, still at full value.
                int hit = steps.FindIndex(s => Regex.IsMatch(s.Text, @"award\([-.\d]+\)=([1-9]|1\d|2[0-4])\b")) - 1;
                int broken = steps.FindLastIndex(s => s.Text.Contains("award(")) + 1;
                // broken is the step after the last one that still lists an award block, so the
                // three indexes must come in this order.
                Assert.True(laid > 0 && hit > laid && broken > hit);
                // Its value is the first award's 25, taken the usual way: one point and one segment a contact.
                Assert.Matches(@"award\([-.\d]+\)=25\b", steps[hit].Text);
                Assert.Equal(25, steps[broken].Score - steps[hit].Score);
                Assert.Equal(25, steps[hit].Length - steps[broken].Length);

                // For ExpediteDuration (8 s) blocks break at once for their whole value with no segment
                // lost, and the head runs faster (ExpediteRate 1.5) than in the 3 s after, though the
                // snake is longer by then and so faster by its own speed mode.
                List<Step> quarters = steps.Skip(broken + 1).Where(s => s.Command == "wait 0.25").ToList();
                List<Step> expedite = quarters.Take(30).ToList();
                List<Step> after = quarters.Skip(34).ToList();
                // During the effect some quarter gains more than 5 points without losing length;
                // afterwards some quarter gains points while losing length.
                Assert.Contains(expedite.Zip(expedite.Skip(1)), p => p.Second.Score - p.First.Score > 5 && p.Second.Length >= p.First.Length);
                Assert.Contains(after.Zip(after.Skip(1)), p => p.Second.Score > p.First.Score && p.Second.Length < p.First.Length);
                Assert.True(after.Average(s => s.Length) > expedite.Average(s => s.Length));
                // Medians of the z gained per quarter, so single odd steps do not move the ratio
                // that must lie near the expected 1.5.
                float fast = Median(expedite.Zip(expedite.Skip(1), (a, b) => b.Z - a.Z));
                float normal = Median(after.Zip(after.Skip(1), (a, b) => b.Z - a.Z));
                Assert.InRange(fast / normal, 1.2f, 1.6f);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        private static float Median(IEnumerable<float> values)
        {
            List<float> sorted = values.OrderBy(v => v).ToList();
            // For an even count this takes the higher of the two middle values, e.g. index 2 of
            // four; an empty list throws.
            return sorted[sorted.Count / 2];
        }

        [Fact]
        public void LosingTheLastSegmentEndsTheRunWithScoreBestAndPoints()
        {
            using (PlayerRun run = NewPlayer())
            {
                List<Step> steps = Steps(run.Play(Start + "wait 11.5;" + Repeat("wait 0.5", 5) + "wait 3.5;tap GameOverMenuUIRoot.Restart;wait 1.5"));
                // death is the first step in GameOver state, and the following steps show the game
                // over screen come up later.
                int death = steps.FindIndex(s => s.State == "GameOver");
                Assert.Contains("head=none", steps[death].Text);
                int score = steps[death].Score;
                // The game over screen waits SnakeDeathTime (2 s) after the death.
                Assert.DoesNotContain("[GameOverMenuUIRoot]", steps[death + 2].Text);
                Assert.Contains("[GameOverMenuUIRoot] YourScoreText=\"" + score + "\" BestPrefixText=\"BEST\" BestScoreText=\"" + score + "\"",
                    steps[death + 4].Text);
                // steps.Count - 3 is the "wait 3.5" step before Restart, and the last step is the
                // menu 1.5 s after it; both show points equal to the run's score, the new player
                // having none before.
                Assert.Contains("PointCount=\"" + score + "\"", steps[steps.Count - 3].Text);
                Assert.Contains("EndlessBestScore=\"" + score + "\" PointCount=\"" + score + "\"", steps.Last().Text);
                Assert.Matches("\"BestScore\": " + score + "\\b", File.ReadAllText(Path.Combine(run.DataPath, "PlayerPrefs.json")));
                Assert.Contains("flurryLogEventMap Score Score_Endless_Death 0-49", run.Errors);
            }
        }

        [Fact]
        public void ContinueGameRevivesOnceFromTheDeathColumnWithTheDefaultLength()
        {
            using (PlayerRun run = NewPlayer())
            {
                // The drag of 126 px puts the head near 1.008 m right; "wait 25" then ends the
                // run, the three "wait 1" and "wait 2.5" reach the revive offer, and "wait 20"
                // after the revive ends it again.
                List<Step> steps = Steps(run.Play(Start + "wait 1;touch 540;move 600;move 666;wait 0.5;release;wait 25;wait 1;wait 1;wait 1;wait 2.5;"
                    + "tap GameOverMenuUIRoot.ContinueGame;wait 1.1;wait 20;tap GameOverMenuUIRoot.ContinueGame"));
                int death = steps.FindIndex(s => s.State == "GameOver");
                Step alive = steps[death - 1];
                Step offer = steps[steps.FindIndex(s => s.Command == "wait 2.5")];
                Assert.Matches(@"\[GameOverMenuUIRoot\].* TimerCount=""\d"" WaitRevive=", offer.Text);

                // The rewarded video closes and the run goes on where the snake died: in the column
                // of the block that killed it, with the default length.
                Step revived = steps[steps.FindIndex(s => s.Command == "wait 1.1")];
                Assert.Contains("[GameMenuUIRoot] ScoreText=\"" + steps[death].Score + "\"", revived.Text);
                Assert.Equal("Running", revived.State);
                Assert.Equal(10, revived.Length);
                // The revived head sits exactly on column 1, while the dragged head near 1.008
                // rounds to 1.01 at two places and so differs from it.
                Assert.Equal(1f, revived.X, 2);
                Assert.NotEqual(1f, alive.X, 2);
                // The revive puts the head back no more than 5 ahead of its last live position.
                Assert.InRange(revived.Z, alive.Z, alive.Z + 5f);
                Assert.Contains("[android] adClosed VideoAdsClosedCallBack", run.Errors);

                // Dead again: no second revive.
                Assert.Equal("GameOver", steps[steps.Count - 2].State);
                // steps.Count - 2 is the "wait 20" step: over again, with no revive timer offered.
                Assert.DoesNotContain("TimerCount", steps[steps.Count - 2].Text);
                Assert.Contains("no button wired to GameOverMenuUIRoot.ContinueGame", steps.Last().Text);
                // The video ad is asked for only once over both deaths.
                Assert.Single(Regex.Matches(run.Errors, "internalShowVideoAds"));
            }
        }

        [Fact]
        public void PointsOfEachGameAddUpOnTheMenusAndAreKept()
        {
            const string game = "tap MainMenuUIRoot.TouchStartGame;wait 25;tap GameOverMenuUIRoot.Restart;wait 1.5";
            using (PlayerRun run = NewPlayer())
            {
                List<Step> first = Steps(run.Play("tap MainMenuUIRoot.EndlessModeCheck;" + game));
                // first[2] is the "wait 25" step, whose game over screen shows the run's score.
                int points = int.Parse(Regex.Match(first[2].Text, @"YourScoreText=""(\d+)""").Groups[1].Value);
                Assert.True(points > 0);
                Assert.Contains("PointCount=\"" + points + "\"", first.Last().Text);

                string output = run.Play("show;tap MainMenuUIRoot.EndlessModeCheck;" + game);
                // The text printed before the show command, at the start of the second Play,
                // already carries the first game's points, so they were kept between the two Play
                // calls.
                Assert.Contains("PointCount=\"" + points + "\"", output.Substring(0, output.IndexOf("\n> show")));
                List<Step> second = Steps(output);
                // second[3] is the second game's "wait 25", since "show" adds a step in front of
                // the taps.
                int gained = int.Parse(Regex.Match(second[3].Text, @"YourScoreText=""(\d+)""").Groups[1].Value);
                Assert.True(gained > 0);
                Assert.Contains("PointCount=\"" + (points + gained) + "\"", second[3].Text);
                Assert.Contains("PointCount=\"" + (points + gained) + "\"", second.Last().Text);
            }
        }
    }

    /// <summary>
    /// The endless run played in this process, where the game's objects and settings can be reached.
    /// </summary>
    [Collection("Engine")]
    public class EndlessRunInProcessTests
    {
        [Fact]
        public void DeathEffectsComeForEveryGradeAndModelsSetToGoOnDeathAllGo()
        {
            using (var game = new InProcessGame())
            {
                // The rock of a death on a plain block is grade 5, past the five skins; a grade no
                // skin has and a skin past the table give none.
                SausageFeatureCreator features = Pools<SausageFeature, SausageFeatureCreator>.Instance;
                Assert.NotNull(features.CreateFeature((int) SausageFeatureType.RandomRock, 0));
                Assert.NotNull(features.CreateFeature((int) SausageFeatureType.RandomRock, 4));
                Assert.Null(features.CreateFeature((int) SausageFeatureType.Cut, 5));
                Assert.Null(features.CreateFeature(6, 1));

                game.Play("tap MainMenuUIRoot.EndlessModeCheck;tap MainMenuUIRoot.TouchStartGame;wait 1");
                // Three cut-effect models are taken from the pool while the run goes on.
                // AutoDestroy is turned off on each, so if all three end up inactive after the
                // death, their death flags did it.
                var models = Enumerable.Range(0, 3).Select(i => Pool<SausageCutFXModel, SausageCutFXModelCreator>.Instance.CreateModel()).ToList();
                foreach (SausageCutFXModel model in models)
                {
                    model.AutoDestroy = false;
                    model.needDoActionAfterSnakeDeath = true;
                    model.disableAfterSnakeDeath = true;
                }
                game.Play("wait 25");
                Assert.Contains("state=GameOver", game.Output.ToString());
                Assert.All(models, model => Assert.False(model.gameObject.activeSelf));
            }
        }

        [Fact]
        public void ALaterRunLaysRowsAcrossAWiderTrack()
        {
            // Read before the game starts, so the final check counts only the exceptions raised by
            // these two plays.
            int exceptions = EngineHost.ExceptionCount;
            using (var game = new InProcessGame())
            {
                try
                {
                    game.Play("tap MainMenuUIRoot.EndlessModeCheck;tap MainMenuUIRoot.TouchStartGame;wait 25;tap GameOverMenuUIRoot.Restart;wait 3");
                    // The track is set seven columns wide before the next run.
                    SpawnSetting.Instance.PColumn = 7;
                    game.Play("tap MainMenuUIRoot.TouchStartGame;wait 10");
                    // Column 3 exists only on a seven-column track (-3..3); the usual five columns
                    // end at 2.
                    Assert.Matches(@"block\(3\.0\)=\d+", game.Output.ToString());
                    Assert.Equal(exceptions, EngineHost.ExceptionCount);
                }
                finally
                {
                    // Put back to 5 even when an assertion fails, since SpawnSetting.Instance is
                    // shared with the other tests run in this process.
                    SpawnSetting.Instance.PColumn = 5;
                }
            }
        }

        [Fact]
        public void FoodFloatsAboveItsOwnPlace()
        {
            var parent = new GameObject("Row");
            parent.transform.position = new Vector3(2f, 0.5f, 10f);
            var food = (GameObject) UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Sausage/Food/Food_1"), parent.transform);
            try
            {
                Transform model = food.transform.Find("Model");
                // Starts at 0, so a model that never rises leaves highest at 0 and fails the range
                // check.
                float highest = 0f;
                for (int i = 0; i < 120; i++)
                {
                    EngineHost.Step();
                    // Each of the 120 engine steps must keep the model over the parent's x and z
                    // while only its local height changes.
                    Assert.Equal(new Vector2(2f, 10f), new Vector2(model.position.x, model.position.z));
                    highest = Math.Max(highest, model.localPosition.y);
                }
                // It bobs 0.3 to 0.4 above the food.
                Assert.InRange(highest, 0.29f, 0.4f);
            }
            finally
            {
                UnityEngine.Object.Destroy(parent);
                // One step after Destroy lets the removal go through before the next test runs.
                EngineHost.Step();
            }
        }
    }
}
