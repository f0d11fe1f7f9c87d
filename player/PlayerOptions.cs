/*
 * Turns the command-line arguments into one options object. Every field starts at the default set
 * below, and each recognised flag overwrites one field, so a repeated flag keeps its last value.
 */
using System;
using System.Globalization;

/// <summary>
/// Command-line options of the player.
/// </summary>
public class PlayerOptions
{
    public GameTheme Theme = GameTheme.Sausage;
    public bool ForTest;
    public bool HasAds = true;
    public bool TestScene;
    public string DataPath;
    public int Seed = 1;
    public int MemoryMB = 3072;
    public int GraphicsMemoryMB = 1024;
    public string CommandFile;

    public static PlayerOptions Parse(string[] args)
    {
        var options = new PlayerOptions();
        // A flag that takes a value advances i past it with ++i, so the value is never read as a
        // flag. A flag given last with no value makes args[++i] throw IndexOutOfRangeException.
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--theme":
                    // Enum.Parse with ignoreCase true accepts any casing of a member name, e.g.
                    // "sausage" gives GameTheme.Sausage.
                    options.Theme = (GameTheme)Enum.Parse(typeof(GameTheme), args[++i], true);
                    break;
                case "--fortest":
                    options.ForTest = true;
                    break;
                case "--noads":
                    options.HasAds = false;
                    break;
                case "--testscene":
                    options.TestScene = true;
                    break;
                case "--data":
                    options.DataPath = args[++i];
                    break;
                case "--seed":
                    options.Seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
                    break;
                case "--memory":
                    options.MemoryMB = int.Parse(args[++i], CultureInfo.InvariantCulture);
                    break;
                case "--gfx":
                    options.GraphicsMemoryMB = int.Parse(args[++i], CultureInfo.InvariantCulture);
                    break;
                default:
                    // Any unrecognised argument is taken as the command file path; with several,
                    // the last one wins.
                    options.CommandFile = args[i];
                    break;
            }
        }
        return options;
    }
}
