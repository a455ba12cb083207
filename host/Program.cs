using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the levels (Levels), runs frames and reads one command a line from
/// standard input: click CAPTION, tap X Y, map NAME, right, key NAME, drag DY, wait SECONDS, screen,
/// scene, quit. Options: --editor, --data DIR (persistentDataPath).
/// </summary>
public static class Program
{
    static string shown = string.Empty;

    public static void Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--editor")
                Application.isEditor = true;
            else if (args[i] == "--data")
                Application.persistentDataPath = args[++i];
        }
        Start();
        string line;
        while (!Engine.IsQuit && (line = Console.ReadLine()) != null && Command(line))
        {
        }
    }

    /// <summary>
    /// Starts the program at level 0.
    /// </summary>
    public static void Start()
    {
        Engine.BuildLevel = Levels.Build;
        Engine.LoadLevel(0);
        shown = string.Empty;
        Settle();
    }

    /// <summary>
    /// Runs one command; false after quit.
    /// </summary>
    public static bool Command(string line)
    {
        line = line.Trim();
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        Console.WriteLine("> " + line);
        switch (words[0])
        {
            case "click":
                // Captions such as " - AUTOSAVE - " are typed without their outer spaces.
                foreach (GUIRecord r in GUI.Drawn)
                    if (r.Kind == "button" && r.Text.Trim() == arg)
                        arg = r.Text;
                GUI.Press(arg);
                Press(arg);
                break;
            case "tap":
                string[] xy = arg.Split(' ');
                GUI.PressAt(new Vector2(Number(xy[0]), Number(xy[1])));
                Press(arg);
                break;
            case "map":
                GameObject target = GameObject.Find(arg);
                if (target == null || Camera.main == null)
                    Console.WriteLine("no object " + arg);
                else
                    Input.Click(Camera.main.WorldToScreenPoint(target.transform.position), 0);
                break;
            case "right":
                Input.Click(Input.mousePosition, 1);
                break;
            case "key":
                KeyCode key;
                if (Enum.TryParse(arg, true, out key))
                    Input.PressKey(key);
                else
                    Console.WriteLine("no key " + arg);
                break;
            case "drag":
                Drag(Number(arg));
                break;
            case "wait":
                Run(Number(arg));
                break;
            case "screen":
                shown = ScreenText();
                Console.Write(shown);
                return true;
            case "scene":
                foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
                    if (go.transform.parent == null)
                        Print(go.transform, string.Empty);
                return true;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command " + line);
                return true;
        }
        Settle();
        return true;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void Run(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0 && !Engine.IsQuit; i--)
            Engine.Frame();
    }

    /// <summary>
    /// Runs 0.2 s of game time and prints the screen when it changed.
    /// </summary>
    static void Settle()
    {
        Run(0.2f);
        string text = ScreenText();
        if (text != shown)
            Console.Write(text);
        shown = text;
    }

    /// <summary>
    /// The press is used by the next GUI pass or not at all.
    /// </summary>
    static void Press(string what)
    {
        Engine.Frame();
        if (!GUI.Pressed)
            Console.WriteLine("no button " + what);
    }

    /// <summary>
    /// One finger: Began, Moved by dy, Ended, a frame each.
    /// </summary>
    static void Drag(float dy)
    {
        Touch touch = new Touch();
        touch.position = new Vector2(Screen.width / 2, Screen.height / 2);
        foreach (TouchPhase phase in new TouchPhase[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
        {
            touch.phase = phase;
            touch.deltaPosition = new Vector2(0, phase == TouchPhase.Moved ? dy : 0);
            Input.SetTouches(touch);
            Engine.Frame();
        }
    }

    /// <summary>
    /// What the last GUI pass drew, in order: texts of labels, boxes and fields, buttons in brackets,
    /// with the middle point for tap after a caption that more than one button shows.
    /// </summary>
    static string ScreenText()
    {
        StringBuilder text = new StringBuilder();
        foreach (GUIRecord r in GUI.Drawn)
        {
            if (r.Kind == "button" && r.Text == string.Empty)
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "[ ] at {0},{1} {2}×{3}", r.Rect.x, r.Rect.y, r.Rect.width, r.Rect.height));
            else if (r.Kind == "button" && GUI.Drawn.FindAll(o => o.Kind == "button" && o.Text == r.Text).Count > 1)
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "[{0}] at {1},{2}", r.Text, (int)(r.Rect.x + r.Rect.width / 2), (int)(r.Rect.y + r.Rect.height / 2)));
            else if (r.Kind == "button")
                text.AppendLine("[" + r.Text + "]");
            else if (r.Kind != "texture" && r.Text != string.Empty)
                text.AppendLine(r.Text);
        }
        return text.ToString();
    }

    static void Print(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf)
            return;
        Vector3 p = t.position;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##}, {3:0.##}, {4:0.##})", indent, t.name, p.x, p.y, p.z));
        for (int i = 0; i < t.childCount; i++)
            Print(t.GetChild(i), indent + "  ");
    }
}
