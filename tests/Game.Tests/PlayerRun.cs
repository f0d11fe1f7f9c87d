using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Starts the player program as README says, in its own process with its own data folder,
    /// feeds it commands and returns what it printed.
    /// </summary>
    public sealed class PlayerRun : IDisposable
    {
        public readonly string DataPath;

        public PlayerRun()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
        }

        public string Play(string commands, string options = "")
        {
            string player = Path.Combine(AppContext.BaseDirectory, "Player.dll");
            var start = new ProcessStartInfo("dotnet", $"\"{player}\" --data \"{DataPath}\" {options}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            using (Process process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Errors = error.Result;
                return output;
            }
        }

        /// <summary>What the last run wrote to standard error (engine log, Android stand-in log).</summary>
        public string Errors;

        public void Dispose()
        {
            try
            {
                Directory.Delete(DataPath, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// The game as the player builds it, booted in this process (a returning player) so that its
    /// objects can be reached; disposing it destroys every object left behind.
    /// </summary>
    public sealed class InProcessGame : IDisposable
    {
        private readonly PlayerRun mData = EndlessRunTests.NewPlayer();
        public readonly StringWriter Output = new StringWriter();
        public readonly PlayerSession Session;

        public InProcessGame(GameTheme theme = GameTheme.Sausage)
        {
            Session = new PlayerSession(new PlayerOptions { Theme = theme, DataPath = mData.DataPath }, Output);
            Session.Boot();
        }

        /// <summary>Runs player commands, separated by ';'.</summary>
        public void Play(string commands)
        {
            foreach (string line in commands.Split(';'))
            {
                Session.Execute(line);
            }
        }

        public void Dispose()
        {
            foreach (GameObject go in EngineHost.AllObjects)
            {
                if (go.transform.parent == null)
                {
                    UnityEngine.Object.Destroy(go);
                }
            }
            EngineHost.Step();
            mData.Dispose();
        }
    }
}
