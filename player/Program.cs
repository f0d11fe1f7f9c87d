using System;
using System.IO;

/// <summary>
/// The host program: builds the game's two scenes on the engine stand-in, runs the frame loop and
/// reads one command a line from standard input or from the file named on the command line.
/// Options: --theme Sausage|Penguin, --fortest, --noads, --testscene, --data DIR, --seed N,
/// --memory MB, --gfx MB.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var options = PlayerOptions.Parse(args);
        var session = new PlayerSession(options, Console.Out);
        session.Boot();
        TextReader input = options.CommandFile != null ? new StreamReader(options.CommandFile) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!session.Execute(line))
            {
                break;
            }
        }
        session.Quit();
        return 0;
    }
}
