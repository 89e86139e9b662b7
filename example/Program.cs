// The start: `dotnet run --project example`. Prints the log as it comes, boots the Menu scene and
// takes typed commands from stdin, one a line, running a frame after each:
//   click NAME | type NAME TEXT | set NAME VALUE | drag DX DY | wait SECONDS | show | quit
// PlayerPrefs (and so the NTP server, PlayerPrefs "NtpServer") come from PLAYERPREFS_FILE or
// playerprefs.txt in the working folder.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs a text-driven session of the game: it echoes every engine log message, boots the Menu scene
/// and runs five frames, then reads one command per stdin line. Each command is answered on a "&gt;
/// " line and followed by exactly one frame. Commands find objects through Scenes.Find, which only
/// sees active objects. They act on UI components or the engine host directly, so a command's
/// effects show up in the frame that follows it. The session ends with EngineHost.Quit on "quit" or
/// at end of input.
/// </summary>
static class Program
{
    /// <summary>
    /// Every number is parsed and printed with the invariant culture, so "drag 10.5 0" reads the
    /// same on any machine locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static void Main()
    {
        // Subscribed before Scenes.Start so that log messages from scene building and the boot
        // frames are printed too.
        Application.logMessageReceived += PrintLog;
        Scenes.Start();
        for (int i = 0; i < 5; i++) EngineHost.Frame();
        Console.WriteLine("> ready: click NAME | type NAME TEXT | set NAME VALUE | drag DX DY | wait SECONDS | show | quit");
        string line;
        // A null line means stdin has ended, so piping in a script ends the session the same way
        // "quit" does.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and "#" lines are skipped without running a frame, so a command script
            // can hold its own comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Console.WriteLine("> " + Command(line));
            EngineHost.Frame();
        }
        EngineHost.Quit();
        Console.WriteLine("> quit");
    }

    static void PrintLog(string condition, string stackTrace, LogType type)
    {
        // Only Log and Warning get their own labels; Error, Assert and Exception all print as
        // "error".
        string kind = type == LogType.Log ? "log" : type == LogType.Warning ? "warning" : "error";
        Console.WriteLine("[" + kind + "] " + condition);
        // For exceptions only the first line of the stack trace is shown, indented under the
        // message.
        if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace))
            Console.WriteLine("    " + stackTrace.Trim().Split('\n')[0].Trim());
    }

    /// <summary>Runs one command and answers what it did.</summary>
    static string Command(string line)
    {
        // The limit of three keeps everything after the second word together. For example, "type
        // NickName Big Bob" gives verb "type", arg1 "NickName" and rest "Big Bob". The line is
        // trimmed and non-empty, so parts[0] always exists.
        string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string verb = parts[0];
        string arg1 = parts.Length > 1 ? parts[1] : null;
        string rest = parts.Length > 2 ? parts[2] : null;
        try
        {
            switch (verb)
            {
                case "click":
                {
                    GameObject go = Scenes.Find(arg1);
                    if (!go) return "no active object named " + arg1;
                    return EngineHost.Click(go) ? "clicked " + arg1 : arg1 + " is not clickable (no enabled, interactable Button)";
                }
                case "type":
                {
                    InputField field = Scenes.Find<InputField>(arg1);
                    if (!field) return "no active InputField named " + arg1;
                    // With no text given, the field is set to empty, so "type NAME" clears it.
                    field.text = rest ?? string.Empty;
                    return "typed '" + field.text + "' in " + arg1;
                }
                case "set":
                    return Set(arg1, rest);
                case "drag":
                    // A missing DX or DY reaches float.Parse as null. The ArgumentNullException
                    // this throws is turned into "bad arguments" below.
                    return Drag(float.Parse(arg1, Inv), float.Parse(rest, Inv));
                case "wait":
                {
                    float s = float.Parse(arg1, Inv);
                    EngineHost.Run(s);
                    return "waited " + s.ToString(Inv) + " s";
                }
                case "show":
                    Show();
                    return "shown";
                default:
                    return "unknown command: " + line;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentNullException)
        {
            return "bad arguments: " + line;
        }
    }

    /// <summary>
    /// Controls are checked in a fixed order: Slider, then Toggle, then Dropdown. The first one
    /// present on the object takes the value.
    /// </summary>
    static string Set(string name, string value)
    {
        GameObject go = Scenes.Find(name);
        if (!go) return "no active object named " + name;
        if (value == null) return "set needs a value";
        Slider slider = go.GetComponent<Slider>();
        if (slider)
        {
            // The reply reads slider.value back after assigning it, so it shows what the slider
            // holds rather than the typed text.
            slider.value = float.Parse(value, Inv);
            return name + " = " + slider.value.ToString(Inv);
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle)
        {
            // Only "1" or "true" in any case turns the toggle on. Any other value, such as "yes",
            // turns it off.
            toggle.isOn = value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            return name + " = " + toggle.isOn;
        }
        Dropdown drop = go.GetComponent<Dropdown>();
        if (drop)
        {
            drop.value = int.Parse(value, Inv);
            return name + " = " + drop.value;
        }
        return name + " has no Slider, Toggle or Dropdown";
    }

    /// <summary>Mouse on the showroom: press at the screen centre, move by (dx, dy), release.</summary>
    static string Drag(float dx, float dy)
    {
        // The press starts at the screen centre, so "drag 100 0" moves the mouse from (w/2, h/2)
        // to (w/2+100, h/2).
        Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Vector3 end = centre + new Vector3(dx, dy, 0);
        // The press frame and the move frame are run here. The release frame is the one Main runs
        // after every command.
        EngineHost.SetMouse(centre, true);
        EngineHost.Frame();
        EngineHost.SetMouse(end, true);
        EngineHost.Frame();
        EngineHost.SetMouse(end, false);
        // The showroom's yaw is read after the move frame, so it reflects the drag; it is left out
        // when the Showroom is not active.
        GameObject showroom = Scenes.Find("Showroom");
        return "dragged by " + dx.ToString(Inv) + "," + dy.ToString(Inv)
            + (showroom ? ", showroom at " + showroom.transform.eulerAngles.y.ToString("0.#", Inv) + " deg" : string.Empty);
    }

    static void Show()
    {
        // "money" comes from PlayerPrefs.GetInt, which reports 0 when the key has never been
        // saved.
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", time " + Time.timeSinceLevelLoad.ToString("0.00", Inv)
            + " s, timeScale " + Time.timeScale.ToString(Inv) + ", money " + PlayerPrefs.GetInt("money"));
        // Texts are sorted by name with ordinal comparison, so the listing order does not depend
        // on object creation order.
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().OrderBy(t => t.name, StringComparer.Ordinal))
            Console.WriteLine("  " + t.name + ": " + t.text);
        foreach (string label in EngineHost.GuiLabels)
            Console.WriteLine("  [gui] " + label);
    }
}
