/*
 * Starts the player program with an empty data folder and checks the first screens. It covers the
 * main menu after loading, the menu buttons reaching their screens, and settings and first-play
 * progress carrying over into a second start in the same folder. Screens are read from the output
 * split at the "> " prompt, where piece k is what the k-th command printed.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class StartUpTests
    {
        [Fact]
        public void BootShowsMainMenuAfterTheLoadingBar()
        {
            using (var run = new PlayerRun())
            {
                string output = run.Play("show");
                // Without Singleline, '.' does not cross a line break, so all four fields must sit
                // on one line, showing level 1, zero best scores and zero points.
                Assert.Matches(@"\[MainMenuUIRoot\].*LevelInfo=""[^""]*LEVEL[^""]* 1"".*LevelBestScore=""0"".*EndlessBestScore=""0"".*PointCount=""0""", output);
                Assert.DoesNotContain("Exception", run.Errors);
                // The loading bar stopped at its random cap before scene 1 loaded.
                string prefs = File.ReadAllText(Path.Combine(run.DataPath, "PlayerPrefs.json"));
                // The cap is read from the raw JSON text, so the pattern depends on the ": "
                // spacing of the saved file.
                int cap = int.Parse(Regex.Match(prefs, @"""FakeLoadingTarget"": (\d+)").Groups[1].Value);
                Assert.InRange(cap, 75, 88);
            }
        }

        [Fact]
        public void MainMenuButtonsOpenTheirScreens()
        {
            using (var run = new PlayerRun())
            {
                string output = run.Play("tap MainMenuUIRoot.ToSkinMenu;wait 0.5;key Escape;wait 0.5;"
                    + "tap MainMenuUIRoot.ToChallengeMenu;wait 0.5;key Escape;wait 0.5;"
                    + "tap MainMenuUIRoot.SettingToggleClick;wait 0.5;tap SettingMenuUIRoot.Quit;wait 0.5;"
                    + "tap MainMenuUIRoot.EndlessModeCheck;wait 0.5");
                // Odd pieces follow taps and keys; even pieces are the screen after the following
                // wait.
                string[] steps = output.Split("> ");
                Assert.Contains("[SkinMenuUIRoot]", steps[2]);
                Assert.Contains("[MainMenuUIRoot]", steps[4]);
                Assert.Contains("[ChallengeMenuUIRoot]", steps[6]);
                Assert.Contains("[SettingMenuUIRoot]", steps[10]);
                Assert.DoesNotContain("[SettingMenuUIRoot]", steps[12]);
                Assert.Contains("LevelModeToggle=off", steps[14]);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        [Fact]
        public void ProgressIsKeptForTheNextStart()
        {
            using (var run = new PlayerRun())
            {
                run.Play("tap MainMenuUIRoot.SettingToggleClick;toggle SettingMenuUIRoot.MusicToggle;tap SettingMenuUIRoot.Quit;"
                    + "tap MainMenuUIRoot.EndlessModeCheck;tap MainMenuUIRoot.TouchStartGame;wait 1");
                string output = run.Play("tap MainMenuUIRoot.SettingToggleClick;tap SettingMenuUIRoot.Quit;tap MainMenuUIRoot.TouchStartGame;wait 1");
                string[] steps = output.Split("> ");
                // Piece 1 is the settings screen just opened, showing the music toggle the first
                // start saved.
                Assert.Contains("MusicToggle=off", steps[1]);
                // The first play was spent on the beginner guide; this start begins a run at once.
                Assert.DoesNotContain("BeginnerGuide", steps[4]);
                Assert.Contains("state=Running", steps[4]);
            }
        }
    }
}
