/*
 * Runs the player from standard input. Main seeds the random generator when given --seed N, then
 * builds and shows the menu scene through Start. It reads lines until input ends, quit is typed or
 * Engine reports a quit. Each line goes through Execute, which splits it into at most three words
 * and hands them to Run; Run drives one command against objects found by path, then runs one
 * frame. Malformed commands print the help line, while failed lookups and bad numbers throw
 * CommandException, which Execute prints as a can't message.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Does the Unity player's part: builds the scenes, runs frames and takes typed input, one command a line.</summary>
public static class Program
{
    const string Help = "commands: click PATH | press PATH | release PATH | slide PATH VALUE | type PATH TEXT | key KEYCODE | "
        + "tilt X | touch | untouch | swipe up|down|left|right | run SECONDS | show [PATH] | quit";

    public static int Main(string[] args)
    {
        int seedAt = Array.IndexOf(args, "--seed");
        // The seed is read only when a value follows the flag. A value that is not an integer
        // makes int.Parse throw before anything is built.
        if (seedAt >= 0 && seedAt + 1 < args.Length) UnityEngine.Random.InitState(int.Parse(args[seedAt + 1]));
        Start();
        Console.WriteLine(Help);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so Run always gets at least one
            // word.
            if (line == "" || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Console.WriteLine("> " + line);
            Execute(line);
        }
        // Application.Quit is called only when the loop ended through quit or end of input, not
        // through Engine's own quit request.
        if (!Engine.QuitRequested) Application.Quit();
        Console.WriteLine("player ends");
        return 0;
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Menu);
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        // The line splits into at most three parts, so the last part keeps its spaces: type PATH
        // Big Rider sets the text to Big Rider.
        string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (!Run(words)) Console.WriteLine("can't: " + Help);
        }
        catch (CommandException e)
        {
            Console.WriteLine("can't: " + e.Message);
        }
    }

    class CommandException : Exception { public CommandException(string message) : base(message) { } }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new CommandException("no active object " + path);
        return go;
    }

    static T Part<T>(string path) where T : Component
    {
        T part = Find(path).GetComponent<T>();
        if (part == null) throw new CommandException(path + " has no " + typeof(T).Name);
        return part;
    }

    static float Number(string text)
    {
        // Parsed with the invariant culture, so 0.5 reads as one half under any system locale.
        if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) throw new CommandException("not a number: " + text);
        return value;
    }

    static bool Run(string[] w)
    {
        string arg = w.Length > 1 ? w[1] : null;
        switch (w[0])
        {
            case "click":
                if (arg == null) return false;
                GameObject button = Find(arg);
                BoxCollider box = button.GetComponent<BoxCollider>();
                // A button whose BoxCollider is disabled refuses the click. Objects with no
                // BoxCollider at all still take it.
                if (box != null && !box.enabled) throw new CommandException(arg + " takes no click now");
                button.SendMessage("OnClick");
                // The click goes both to any OnClick method and to every UIEvent on the object,
                // which calls its wired target method.
                foreach (UIEvent e in button.GetComponents<UIEvent>()) e.Fire();
                break;
            case "press":
            case "release":
                if (arg == null) return false;
                Find(arg).SendMessage(w[0] == "press" ? "OnPointerDown" : "OnPointerUp");
                break;
            case "slide":
                if (w.Length < 3) return false;
                Part<Slider>(arg).value = Number(w[2]);
                foreach (UIEvent e in Find(arg).GetComponents<UIEvent>()) e.Fire();
                break;
            case "type":
                if (arg == null) return false;
                Part<InputField>(arg).text = w.Length > 2 ? w[2] : "";
                break;
            case "key":
                // Key names match ignoring case, so key escape finds KeyCode.Escape. A missing
                // argument also ends up here, as no key.
                if (!Enum.TryParse(arg, true, out KeyCode key)) throw new CommandException("no key " + arg);
                Input.PressKey(key);
                break;
            case "tilt":
                if (arg == null) return false;
                // Only X varies, while Y stays -1 and Z stays 0, so tilt 0.3 gives (0.3, -1, 0).
                Input.acceleration = new Vector3(Number(arg), -1, 0);
                break;
            case "touch":
                Input.touches.Clear();
                // Replaces any existing touches with one finger that has just begun, at the screen
                // centre.
                Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(Screen.width / 2, Screen.height / 2) });
                break;
            case "untouch":
                if (Input.touchCount == 0) throw new CommandException("no finger is down");
                SetPhase(TouchPhase.Ended, Vector2.zero);
                break;
            case "swipe":
                // The moves line up with the direction words by index: left is index 2, a move of
                // -100 on X.
                Vector2[] moves = { new Vector2(0, 100), new Vector2(0, -100), new Vector2(-100, 0), new Vector2(100, 0) };
                int dir = Array.IndexOf(new[] { "up", "down", "left", "right" }, arg);
                if (dir < 0) return false;
                Input.touches.Clear();
                Input.touches.Add(new Touch { phase = TouchPhase.Began });
                // A swipe spans three frames: it begins, then moves by the 100 unit delta, then
                // ends on the frame run after the switch.
                Engine.Frame();
                SetPhase(TouchPhase.Moved, moves[dir]);
                Engine.Frame();
                SetPhase(TouchPhase.Ended, Vector2.zero);
                break;
            case "run":
                if (arg == null) return false;
                Engine.Run(Number(arg));
                // run and show return here, skipping the extra frame that every other command gets
                // at the end.
                return true;
            case "show":
                Show(arg == null ? Engine.Roots() : new[] { Find(arg) }, 0);
                return true;
            default:
                return false;
        }
        Engine.Frame();
        return true;
    }

    static void SetPhase(TouchPhase phase, Vector2 delta)
    {
        Touch t = Input.touches[0];
        t.phase = phase;
        t.deltaPosition = delta;
        // The changed touch is written back into slot 0 so the change shows in Input.touches.
        Input.touches[0] = t;
    }

    static void Show(System.Collections.Generic.IEnumerable<GameObject> objects, int depth)
    {
        // Inactive objects are left out together with their whole subtree.
        foreach (GameObject go in objects.Where(g => g.activeSelf))
        {
            // Two spaces per level, so a grandchild of a root is indented by four.
            string line = new string(' ', depth * 2) + go.name;
            Text text = go.GetComponent<Text>();
            if (text != null && text.text != "") line += " \"" + text.text + "\"";
            InputField input = go.GetComponent<InputField>();
            if (input != null) line += " [input \"" + input.text + "\"]";
            Slider slider = go.GetComponent<Slider>();
            // Slider values print with two decimals, so 0.5 shows as [slider 0.50].
            if (slider != null) line += string.Format(CultureInfo.InvariantCulture, " [slider {0:F2}]", slider.value);
            Console.WriteLine(line);
            Show(go.transform.Cast<Transform>().Select(t => t.gameObject), depth + 1);
        }
    }
}
