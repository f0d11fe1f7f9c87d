/*
 * Drives the game from text commands and reports what the screen shows as text. Boot applies the
 * options to EngineHost, registers both scene builders, loads scene 0 and steps time until
 * GameController reports its fake loading hidden. After that, Execute is called once per command
 * line. Commands feed input through EasyTouch, EngineHost or NGUI objects and usually step one or
 * two frames, after which Print writes the shown screens and, during a run, the rows ahead of the
 * snake's head. Screens are looked up afresh from EngineHost.AllObjects on each call, so nothing
 * about the UI is cached between commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the host's part: registers the two scenes, loads scene 0, runs frames and turns each
/// command into touches, keys, button taps or toggle clicks, then prints what the screen shows.
/// </summary>
public class PlayerSession
{
    /// <summary>
    /// Read by Boot and by the scene 1 builder lambda, which uses it whenever that scene is built.
    /// </summary>
    private readonly PlayerOptions mOptions;
    /// <summary>
    /// Every echo, error message and screen dump goes here.
    /// </summary>
    private readonly TextWriter mOut;

    public PlayerSession(PlayerOptions options, TextWriter output)
    {
        mOptions = options;
        mOut = output;
    }

    /// <summary>
    /// Must run once before Execute; it ends with one Print, so the first output shows the state
    /// after loading.
    /// </summary>
    public void Boot()
    {
        // DataPath is applied only when given; otherwise EngineHost keeps its own value.
        if (mOptions.DataPath != null)
        {
            EngineHost.DataPath = mOptions.DataPath;
        }
        EngineHost.Seed(mOptions.Seed);
        EngineHost.SetMemory(mOptions.MemoryMB, mOptions.GraphicsMemoryMB);
        // The project's physics settings: the head does not collide with its own segments.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("SnakeHead"), LayerMask.NameToLayer("SnakeBody"), true);
        EngineHost.RegisterScene(0, Scenes.BuildLoadingScene);
        // The lambda captures mOptions, so the theme, ads and test flags reach GameController each
        // time scene 1 is built.
        EngineHost.RegisterScene(1, () => Scenes.BuildGameScene(mOptions));
        EngineHost.LoadScene(0);
        // The loading bar plays out and loads scene 1, whose own fake bar then runs to 100 %.
        float waited = 0f;
        // Polls in 0.1 s steps for at most about 30 s (about 300 steps). If loading never
        // finishes, the loop just stops and Boot goes on with whatever is shown.
        while (waited < 30f && !IsLoaded())
        {
            EngineHost.Run(0.1f);
            waited += 0.1f;
        }
        EngineHost.Run(0.5f);
        Print();
    }

    /// <summary>
    /// A null Instance counts as not loaded.
    /// </summary>
    private static bool IsLoaded()
    {
        GameController controller = GameController.Instance;
        return controller != null && controller.isFakeLodingHided;
    }

    public void Quit()
    {
        EngineHost.Quit();
    }

    /// <summary>
    /// Runs one command line; false once the player should stop.
    /// </summary>
    public bool Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are skipped with no echo, no frame step and no
        // dump, and the session goes on.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        mOut.WriteLine("> " + line);
        // Splitting drops empty entries, so "wait   1" gives ["wait", "1"]. parts is never empty
        // here because the trimmed line has text.
        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Only the command word is lowercased; arguments keep their case.
        string command = parts[0].ToLowerInvariant();
        try
        {
            switch (command)
            {
                case "quit":
                    // quit returns before Print, so nothing more is written.
                    return false;
                case "wait":
                    EngineHost.Run(ParseFloat(parts[1]));
                    break;
                case "touch":
                    // Touches always sit at the vertical middle of the screen; only x comes from
                    // the command, so "touch 100" starts a touch at (100, Screen.height / 2).
                    EasyTouch.HostTouchStart(ParseFloat(parts[1]), Screen.height / 2f);
                    EngineHost.Step();
                    break;
                case "move":
                    EasyTouch.HostTouchMove(ParseFloat(parts[1]), Screen.height / 2f);
                    EngineHost.Step();
                    break;
                case "release":
                    EasyTouch.HostTouchEnd();
                    EngineHost.Step();
                    break;
                case "tap":
                    Tap(parts[1], parts.Length > 2 ? parts[2] : null);
                    EngineHost.Step();
                    break;
                case "toggle":
                    Toggle(parts[1]);
                    EngineHost.Step();
                    break;
                case "key":
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
                    EngineHost.Step();
                    EngineHost.Step();
                    break;
                // show does nothing itself; leaving the switch reaches Print.
                case "show":
                    break;
                default:
                    // An unknown command returns before Print and keeps the session going.
                    mOut.WriteLine("unknown command: " + command);
                    return true;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // A missing argument (IndexOutOfRangeException), an unparsable number
            // (FormatException) or an unknown enum name (ArgumentException from Enum.Parse) lands
            // here. The dump is skipped and the session goes on.
            mOut.WriteLine("bad command: " + line);
            return true;
        }
        Print();
        // The game ended itself (Application.Quit), as an app closes on the device.
        return !EngineHost.HasQuit;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    private static float ParseFloat(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Screens shown now: the game's BaseViews and the Doodle windows active in the hierarchy.
    /// </summary>
    private static List<MonoBehaviour> ShownScreens()
    {
        var screens = new List<MonoBehaviour>();
        // Scanning every object on each call makes the list follow activation changes at once. An
        // inactive parent hides every screen below it.
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                // One object yields several entries if it carries more than one matching
                // component.
                if (behaviour is BaseView || behaviour is Doodle.UIWindowBase)
                {
                    screens.Add(behaviour);
                }
            }
        }
        return screens;
    }

    private static string ScreenName(MonoBehaviour screen)
    {
        // Instantiated copies carry a "(Clone)" suffix; stripping it turns "Pop(Clone)" into
        // "Pop".
        return screen.gameObject.name.Replace("(Clone)", "").Trim();
    }

    /// <summary>
    /// Matches the component's type name or the object's name and returns the first hit in
    /// AllObjects order; returns null when nothing shown matches.
    /// </summary>
    private static MonoBehaviour FindScreen(string name)
    {
        foreach (MonoBehaviour screen in ShownScreens())
        {
            if (screen.GetType().Name == name || ScreenName(screen) == name)
            {
                return screen;
            }
        }
        return null;
    }

    /// <summary>
    /// Taps the button wired to SCREEN.METHOD, as NGUI delivers a tap: a UIButton's onClick
    /// delegates, or a UIEventListener's press, release and click. ARG picks among buttons wired
    /// to the same method by their parameter.
    /// </summary>
    private void Tap(string target, string arg)
    {
        // target must be SCREEN.METHOD. Without a dot, names[1] throws IndexOutOfRangeException,
        // which Execute reports as a bad command.
        string[] names = target.Split('.');
        MonoBehaviour screen = FindScreen(names[0]);
        if (screen == null)
        {
            mOut.WriteLine("no screen shown: " + names[0]);
            return;
        }
        string method = names[1];
        // includeInactive is true, but the check below still skips buttons that are inactive in
        // the hierarchy.
        foreach (UIButton button in screen.GetComponentsInChildren<UIButton>(true))
        {
            // A disabled button (isEnabled false) gets no taps in NGUI.
            if (!button.gameObject.activeInHierarchy || !button.isEnabled)
            {
                continue;
            }
            foreach (EventDelegate del in button.onClick)
            {
                if (del.methodName == method && ParameterMatches(del, arg))
                {
                    // UIButton.current is set around the call so that handlers reading it see this
                    // button, then cleared. The whole onClick list runs, not only the matching
                    // delegate.
                    UIButton.current = button;
                    EventDelegate.Execute(button.onClick);
                    UIButton.current = null;
                    return;
                }
            }
        }
        // Reached only when no enabled UIButton matched. Listeners get no parameter check, so arg
        // is ignored here.
        foreach (UIEventListener listener in screen.GetComponentsInChildren<UIEventListener>(true))
        {
            if (!listener.gameObject.activeInHierarchy)
            {
                continue;
            }
            // Handlers are matched by method name against every delegate in the invocation list.
            bool press = listener.onPress != null && listener.onPress.GetInvocationList().Any(d => d.Method.Name == method);
            bool click = listener.onClick != null && listener.onClick.GetInvocationList().Any(d => d.Method.Name == method);
            if (press || click)
            {
                // NGUI sends no further events to an object the press has hidden.
                if (listener.onPress != null)
                {
                    // A tap is press down, press up, then click. Each call runs every handler on
                    // that delegate.
                    listener.onPress(listener.gameObject, true);
                }
                if (listener.onPress != null && listener.gameObject.activeInHierarchy)
                {
                    listener.onPress(listener.gameObject, false);
                }
                if (listener.onClick != null && listener.gameObject.activeInHierarchy)
                {
                    listener.onClick(listener.gameObject);
                }
                // Stops at the first matching listener.
                return;
            }
        }
        // Reached when neither buttons nor listeners matched.
        mOut.WriteLine("no button wired to " + target + (arg != null ? " " + arg : ""));
    }

    /// <summary>
    /// With no arg, any delegate matches. Otherwise the first parameter's value is converted to
    /// invariant text and compared exactly, so arg "2" matches an int 2 but not "02".
    /// </summary>
    private static bool ParameterMatches(EventDelegate del, string arg)
    {
        if (arg == null)
        {
            return true;
        }
        return del.parameters != null && del.parameters.Length > 0 && del.parameters[0].value != null
            && Convert.ToString(del.parameters[0].value, CultureInfo.InvariantCulture) == arg;
    }

    /// <summary>
    /// Flips the UIToggle held in SCREEN.FIELD, which fires its onChange.
    /// </summary>
    private void Toggle(string target)
    {
        string[] names = target.Split('.');
        MonoBehaviour screen = FindScreen(names[0]);
        if (screen == null)
        {
            mOut.WriteLine("no screen shown: " + names[0]);
            return;
        }
        // NonPublic is included, so a private UIToggle field can be named too. A missing field and
        // a field holding another type both print "no toggle".
        FieldInfo field = screen.GetType().GetField(names[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        UIToggle toggle = field != null ? field.GetValue(screen) as UIToggle : null;
        if (toggle == null)
        {
            mOut.WriteLine("no toggle " + target);
            return;
        }
        // The flip goes through the value setter rather than a simulated click.
        toggle.value = !toggle.value;
    }

    /// <summary>
    /// Prints the shown screens with their active labels, toggles and bars, then during a run the
    /// status line and the rows just ahead of the head.
    /// </summary>
    public void Print()
    {
        var text = new StringBuilder();
        // realtimeSinceStartup, so the stamp does not follow timeScale.
        text.AppendFormat(CultureInfo.InvariantCulture, "t={0:0.00}s\n", Time.realtimeSinceStartup);
        foreach (MonoBehaviour screen in ShownScreens())
        {
            text.Append("[" + screen.GetType().Name);
            // The object name is added only when it differs from the type name: a BaseView on
            // "Pop" prints "[BaseView Pop]".
            if (ScreenName(screen) != screen.GetType().Name)
            {
                text.Append(" " + ScreenName(screen));
            }
            text.Append("]");
            // Without includeInactive, hidden labels, toggles and bars are left out. Empty labels
            // are skipped and line breaks flattened, so each screen stays on one output line.
            foreach (UILabel label in screen.GetComponentsInChildren<UILabel>())
            {
                if (!string.IsNullOrEmpty(label.text))
                {
                    text.AppendFormat(" {0}=\"{1}\"", label.gameObject.name, label.text.Replace("\n", " "));
                }
            }
            foreach (UIToggle toggle in screen.GetComponentsInChildren<UIToggle>())
            {
                text.AppendFormat(" {0}={1}", toggle.gameObject.name, toggle.value ? "on" : "off");
            }
            foreach (UIProgressBar bar in screen.GetComponentsInChildren<UIProgressBar>())
            {
                text.AppendFormat(CultureInfo.InvariantCulture, " {0}={1:0.00}", bar.gameObject.name, bar.value);
            }
            text.Append("\n");
        }
        AppendRun(text);
        mOut.Write(text.ToString());
        // Flushed so each dump is written out before the next command is read.
        mOut.Flush();
    }

    private static void AppendRun(StringBuilder text)
    {
        GameController controller = GameController.Instance;
        // Run lines are left out before GameController exists, while no main snake exists, or
        // while the state is Ready.
        if (controller == null || Pool<Snake, SnakeManager>.Instance == null || !Pool<Snake, SnakeManager>.Instance.HasMainSnake)
        {
            return;
        }
        GameState state = Singleton<Game>.Instance.GetGameState();
        if (state == GameState.Ready)
        {
            return;
        }
        Snake snake = Pool<Snake, SnakeManager>.Instance.MainSnake;
        text.AppendFormat(CultureInfo.InvariantCulture, "run: mode={0} state={1} score={2} length={3}",
            Singleton<Game>.Instance.GetGameMode(), state, controller.Score, snake.SnakeLength);
        // With no head, only the status line is printed.
        if (!snake.HasHead)
        {
            text.Append(" head=none\n");
            return;
        }
        Vector3 head = snake.Position;
        text.AppendFormat(CultureInfo.InvariantCulture, " head=({0:0.00},{1:0.00})\n", head.x, head.z);
        var rows = new SortedDictionary<int, List<string>>();
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            Vector3 p = go.transform.position;
            // Keeps a window from 0.5 behind to 12 ahead of the head along z: with the head at
            // z=3, objects with 2.5 ≤ z ≤ 15 are kept.
            if (p.z < head.z - 0.5f || p.z > head.z + 12f)
            {
                continue;
            }
            string item = null;
            Block block = go.GetComponent<Block>();
            Food food = go.GetComponent<Food>();
            // Checked in this order, so an object with both Block and Food is listed as a block;
            // an AwardBlock prints as "award".
            if (block != null)
            {
                item = string.Format(CultureInfo.InvariantCulture, "{0}({1:0.0})={2}", block is AwardBlock ? "award" : "block", p.x, block.Value);
            }
            else if (food != null)
            {
                item = string.Format(CultureInfo.InvariantCulture, "food({0:0.0})+{1}", p.x, food.Value);
            }
            else if (go.GetComponent<Wall>() != null)
            {
                item = string.Format(CultureInfo.InvariantCulture, "wall({0:0.0})", p.x);
            }
            else if (go.GetComponent<FinishLine>() != null)
            {
                item = "finish";
            }
            if (item == null)
            {
                continue;
            }
            // Items are grouped by z rounded to an integer, so z=7.4 and z=6.6 both land on row 7.
            // SortedDictionary prints rows in increasing z, nearest first.
            int row = Mathf.RoundToInt(p.z);
            if (!rows.ContainsKey(row))
            {
                rows[row] = new List<string>();
            }
            rows[row].Add(item);
        }
        foreach (var row in rows)
        {
            text.AppendFormat("  z={0}: {1}\n", row.Key, string.Join(" ", row.Value));
        }
    }
}
