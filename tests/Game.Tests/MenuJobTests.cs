/*
 * Plays the menu jobs (skins, achievements, settings, rating, the first-start guide and the back
 * key) through PlayerRun scripts. Each test presets saved ints with Store, runs one script, slices
 * the printed output per command with After, and reads the saved PlayerPrefs back with Stored.
 * EndlessRun is one complete endless game followed by a return to the main menu, and several tests
 * chain it to raise game counts and points. Besides the printed screens, the tests check the run's
 * Errors text for platform calls and log lines such as vibrations, ratings and resource notes.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The menu jobs (skins, achievements, settings, rate us, first play, back key) through the player.
    /// </summary>
    public class MenuJobTests
    {
        /// <summary>
        /// An endless run played until the snake dies, then back to the main menu.
        /// </summary>
        internal const string EndlessRun = "tap MainMenuUIRoot.EndlessModeCheck;tap MainMenuUIRoot.TouchStartGame;wait 25;"
            + "tap GameOverMenuUIRoot.Restart;wait 2;";

        /// <summary>
        /// Stores these PlayerPrefs ints ("\"Key\": 1, ...") before the next start. IsFisrtLoginIn 1 is a
        /// player past the first play.
        /// </summary>
        internal static void Store(PlayerRun run, string ints)
        {
            // Overwrites PlayerPrefs.json as a whole, so any value not listed is gone. Store(run,
            // "\"IsFisrtLoginIn\": 1") writes {"Ints": {"IsFisrtLoginIn": 1}}.
            File.WriteAllText(Path.Combine(run.DataPath, "PlayerPrefs.json"), "{\"Ints\": {" + ints + "}}");
        }

        internal static int Stored(PlayerRun run, string key)
        {
            // Reads the raw JSON text and expects the form "Key": n with one space after the
            // colon. The quote on both sides of the key keeps "GamePoint" from matching
            // "GamePointConsume". The key goes into the pattern unescaped, and the first match
            // wins.
            Match match = Regex.Match(File.ReadAllText(Path.Combine(run.DataPath, "PlayerPrefs.json")), "\"" + key + "\": (-?\\d+)");
            // -1 marks a key that was never saved, which keeps it apart from a stored 0.
            return match.Success ? int.Parse(match.Groups[1].Value) : -1;
        }

        /// <summary>
        /// What the player printed after the nth time it ran this command.
        /// </summary>
        internal static string After(string output, string command, int nth = 1)
        {
            // Each piece after a "\n> " split starts with the echoed command and its newline.
            // Matching "command\n" exactly keeps "wait 2" from picking up "wait 25". nth counts
            // from 1, and ElementAt throws when the command ran fewer times.
            return output.Split("\n> ").Where(step => step.StartsWith(command + "\n")).ElementAt(nth - 1);
        }

        [Fact]
        public void SkinsAreChosenBoughtWithPointsOrShowTheirAchievement()
        {
            using (var run = new PlayerRun())
            {
                Store(run, "\"IsFisrtLoginIn\": 1");
                // Two endless games come first, so the skin menu has points to spend and the "Play
                // 3 games" achievement stands at 2 / 3.
                string output = run.Play(EndlessRun + EndlessRun + "tap MainMenuUIRoot.ToSkinMenu;"
                    + "tap SkinMenuUIRoot.SkinItemButtonClick 2;tap SkinMenuUIRoot.OnShakeButtonClick;tap SkinMenuUIRoot.SkinItemButtonClick 3;tap AchievementProgressPop.Confirm;"
                    + "tap SkinMenuUIRoot.SkinItemButtonClick 1;tap BuySkinConfirmPop.Confirm;wait 3.5;key Escape");
                // Stored is read after the 20-point purchase, so adding 20 back gives the balance
                // the menu showed before buying.
                int points = Stored(run, "GamePoint") + 20;
                string menu = After(output, "tap MainMenuUIRoot.ToSkinMenu");
                Assert.Matches("PointLabel=\"" + points + "\" Title=\"Classic\" Title=\"Spicy\" CostLabel=\"20\" Title=\"Cheese\" CostLabel=\"300\" "
                    + "Title=\"Player\" AchievementLabel=\"2 / 3\" Title=\"Champion\" AchievementLabel=\"0 / 1\" Checked=on", menu);
                // Too few points for the 300 skin: its button is disabled and the shake button is shown instead.
                Assert.Contains("no button wired to SkinMenuUIRoot.SkinItemButtonClick 2", output);
                // The shake button, unlike the disabled item 2, is wired and can be tapped.
                Assert.DoesNotContain("no button wired to SkinMenuUIRoot.OnShakeButtonClick", output);
                Assert.Contains("[AchievementProgressPop] ContentLabel=\"Play 3 games\" AchievementLabel=\"2 / 3\"",
                    After(output, "tap SkinMenuUIRoot.SkinItemButtonClick 3"));
                Assert.Contains("[BuySkinConfirmPop] CostLabel=\"20\"", After(output, "tap SkinMenuUIRoot.SkinItemButtonClick 1"));
                string bought = After(output, "tap BuySkinConfirmPop.Confirm");
                Assert.Contains("PointLabel=\"" + (points - 20) + "\"", bought);
                Assert.Contains("[GainSkinConfirmPop] GainSkinLabel=\"Spicy\"", bought);
                // The check moves from the first skin to the one just bought.
                Assert.Contains("Checked=off ChoosenText=off Checked=on ChoosenText=on", bought);
                Assert.Contains("[MainMenuUIRoot]", After(output, "key Escape"));
                // Buying unlocks skin 1, makes it current, and adds its 20 points to the consumed
                // total.
                Assert.Equal(new[] { 1, 1, 20 }, new[] { Stored(run, "SkinLock_1"), Stored(run, "CurrentSkinID"), Stored(run, "GamePointConsume") });
                Assert.Contains("Resource_FirstUseSkin 1", run.Errors);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        [Fact]
        public void ThirdGameUnlocksTheAchievementSkinWithAPopupOnTheMainMenu()
        {
            using (var run = new PlayerRun())
            {
                // Two games are already stored, so EndlessRun is the third game and completes the
                // achievement.
                Store(run, "\"IsFisrtLoginIn\": 1, \"TotalNumberOfGame\": 2");
                string output = run.Play(EndlessRun + "tap MainMenuUIRoot.ToSkinMenu;tap SkinMenuUIRoot.SkinItemButtonClick 3");
                Assert.Contains("[GainSkinConfirmPop] GainSkinLabel=\"Player\"", After(output, "wait 2"));
                // Once unlocked, the skin no longer shows achievement progress in the menu.
                Assert.DoesNotContain("AchievementLabel=\"3 / 3\"", After(output, "tap MainMenuUIRoot.ToSkinMenu"));
                // The fresh skin is made current right away, so it is not left
                // unlocked-but-unused.
                Assert.Equal(new[] { 3, 1, 3, 0 }, new[] { Stored(run, "TotalNumberOfGame"), Stored(run, "SkinLock_3"),
                    Stored(run, "CurrentSkinID"), Stored(run, "SkinUnLockButNotUse_3") });
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        /// <summary>
        /// Three toggles of shake go off, on, off. Only the middle one switches vibration on, hence
        /// the single 20 ms vibration.
        /// </summary>
        [Fact]
        public void SettingsAreSavedAndFollowedAtTheNextStart()
        {
            using (var run = new PlayerRun())
            {
                Store(run, "\"IsFisrtLoginIn\": 1");
                string output = run.Play("tap MainMenuUIRoot.SettingToggleClick;toggle SettingMenuUIRoot.MusicToggle;"
                    + "toggle SettingMenuUIRoot.SoundToggle;toggle SettingMenuUIRoot.ShakeToggle;toggle SettingMenuUIRoot.ShakeToggle;"
                    + "toggle SettingMenuUIRoot.ShakeToggle;tap SettingMenuUIRoot.Quit");
                Assert.Contains("MusicToggle=off SoundToggle=off ShakeToggle=off", After(output, "toggle SettingMenuUIRoot.ShakeToggle", 3));
                // Switching vibration back on gives a short vibration.
                Assert.Single(Regex.Matches(run.Errors, @"\[android\] vibrate 20"));
                Assert.Equal(new[] { 0, 0, 0 }, new[] { Stored(run, "MusicOn"), Stored(run, "SoundOn"), Stored(run, "ShakeOn") });

                // A second Play on the same run starts from the PlayerPrefs saved by the first
                // one.
                output = run.Play("tap MainMenuUIRoot.SettingToggleClick;tap SettingMenuUIRoot.Quit;" + EndlessRun);
                Assert.Contains("MusicToggle=off SoundToggle=off ShakeToggle=off", After(output, "tap MainMenuUIRoot.SettingToggleClick"));
                Assert.Contains("[GameOverMenuUIRoot]", After(output, "wait 25"));
                // The first Play did vibrate, so this check relies on Errors holding only the
                // latest Play's text. With shake saved as off, the endless game gives no
                // vibration.
                Assert.DoesNotContain("[android] vibrate", run.Errors);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        [Fact]
        public void RecordFifthGameAsksForARating()
        {
            using (var run = new PlayerRun())
            {
                // Four stored games make this the fifth. SkinLock_3 is preset as already unlocked.
                Store(run, "\"IsFisrtLoginIn\": 1, \"TotalNumberOfGame\": 4, \"SkinLock_3\": 1");
                string output = run.Play(EndlessRun + "tap RateUsPop.Rate");
                Assert.Contains("[RateUsPop]", After(output, "wait 2"));
                Assert.DoesNotContain("[RateUsPop]", After(output, "tap RateUsPop.Rate"));
                Assert.Contains("[android] internalRating", run.Errors);
                // Rating stores that it happened and moves the rate index past this threshold.
                Assert.Equal(new[] { 5, 1, 1 }, new[] { Stored(run, "TotalNumberOfGame"), Stored(run, "IsAlreadyRate"),
                    Stored(run, "CurrentNumberOfRateIndex") });
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        [Fact]
        public void FirstStartTapLeadsThroughTheBeginnerGuideIntoTheGuidedRun()
        {
            using (var run = new PlayerRun())
            {
                // With nothing stored, the player counts as new and the first start goes to the
                // beginner guide.
                string output = run.Play("tap MainMenuUIRoot.TouchStartGame;wait 0.5;tap BeginnerGuide.StartLevelGame;wait 1.2;"
                    + "tap GuideMove.ConfirmButtonPress;wait 3.2;wait 3");
                string guide = After(output, "wait 0.5");
                Assert.Contains("[GuideMainMenuUIRoot BeginnerGuide]", guide);
                Assert.DoesNotContain("run:", guide);
                Assert.Contains("run: mode=Guide state=Running", After(output, "tap BeginnerGuide.StartLevelGame"));
                // The move hint pauses the guided run.
                Assert.Matches(@"\[GuideMove\] Hint=.*\nrun: mode=Guide state=Pause", After(output, "wait 1.2"));
                Assert.DoesNotContain("[GuideMove]", After(output, "tap GuideMove.ConfirmButtonPress"));
                Assert.Matches(@"\[GuideEatFood\] Hint=.*\nrun: mode=Guide state=Pause", After(output, "wait 3.2"));
                // The eat-food hint closes by itself after 3 s and the guided run goes on.
                Assert.DoesNotContain("[GuideEatFood]", After(output, "wait 3"));
                Assert.Contains("run: mode=Guide state=Running", After(output, "wait 3"));
                // Entering the move step is logged once, even across the pause and resume.
                Assert.Single(Regex.Matches(run.Errors, "guide move enter"));
                // Finishing this path stores the player as past the first play.
                Assert.Equal(1, Stored(run, "IsFisrtLoginIn"));
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        [Fact]
        public void BackKeyDoesWhatEachScreenSays()
        {
            using (var run = new PlayerRun())
            {
                // The Escape presses are read back by count: first during the level run (play goes
                // on), second on the finish menu (the menu stays), third on the main menu (the
                // quit popup opens), fourth on the skin menu (back to the main menu), fifth after
                // the endless game ends (the game-over menu stays), and sixth on the main menu
                // again (the quit popup opens).
                Store(run, "\"IsFisrtLoginIn\": 1");
                // Ten extra segments (test tools) carry the level run to its finish line.
                string output = run.Play("tap MainMenuUIRoot.TouchStartGame;wait 1;key B;key B;key B;key Escape;wait 22;key Escape;"
                    + "tap FinishMenuUIRoot.Continue;wait 2;key Escape;tap QuitConfirmPop.Cancle;tap MainMenuUIRoot.ToSkinMenu;key Escape;"
                    + "tap MainMenuUIRoot.EndlessModeCheck;tap MainMenuUIRoot.TouchStartGame;wait 25;key Escape;"
                    + "tap GameOverMenuUIRoot.Restart;wait 2;key Escape;tap QuitConfirmPop.Quit;show", "--fortest");
                Assert.Contains("run: mode=Level state=Running", After(output, "key Escape", 1));
                Assert.Contains("[FinishMenuUIRoot]", After(output, "key Escape", 2));
                Assert.Matches(@"\[MainMenuUIRoot\].*\n\[QuitConfirmPop\] Message=""Quit the game\?""", After(output, "key Escape", 3));
                Assert.DoesNotContain("[QuitConfirmPop]", After(output, "tap QuitConfirmPop.Cancle"));
                Assert.Contains("[MainMenuUIRoot]", After(output, "key Escape", 4));
                Assert.Contains("[GameOverMenuUIRoot]", After(output, "key Escape", 5));
                Assert.Contains("[QuitConfirmPop]", After(output, "key Escape", 6));
                // Quit ends the game: the player stops before the last command.
                Assert.DoesNotContain("> show", output);
                // Quitting from the main menu logs the exit page before the player stops.
                Assert.Contains("saveGameExitPage MainMenu", run.Errors);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }
    }
}
