using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class StartUpTests
    {
        [Fact]
        public void BootShowsMainMenuAndKeepsProgress()
        {
            using (var run = new PlayerRun())
            {
                string output = run.Play("show");
                Assert.Matches(@"\[MainMenuUIRoot\].*LevelInfo=""[^""]*LEVEL[^""]* 1"".*LevelBestScore=""0"".*EndlessBestScore=""0"".*PointCount=""0""", output);
                Assert.DoesNotContain("Exception", run.Errors);
                // The loading bar stopped at its random cap before scene 1 loaded.
                string prefs = System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataPath, "PlayerPrefs.json"));
                int cap = int.Parse(Regex.Match(prefs, @"""FakeLoadingTarget"": (\d+)").Groups[1].Value);
                Assert.InRange(cap, 75, 88);
            }
        }
    }
}
