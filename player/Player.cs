/*
 * Does Unity's part of starting the game and no more: builds scene 0, then runs frames of 1/50 s,
 * one after each command read from standard input, until the input ends or the game quits. The
 * commands stand for what a player does on a device: clicks, keys, sticks, driving, objects
 * meeting, waiting, leaving the app and coming back, and a look at what is on screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// One frame is 0.02 s, so 50 frames make a second of game time before Time.timeScale scales
    /// it.
    /// </summary>
    public const float FrameSeconds = 0.02f;

    /// <summary>
    /// An optional first argument names the PlayerPrefs store to open before anything starts; the
    /// loop ends at end of input or once Application.hasQuit is set, with no further frames.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            PlayerPrefs.Open(args[0]);
        }
        Start();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>Builds the splash and runs it into the menu's first frame.</summary>
    public static void Start()
    {
        // Register must come first, since LoadNow looks scene 0 up in Engine.scenes. The first
        // frame wakes the splash, whose SceneManager.LoadScene(1) only records the index; EndLoads
        // builds the menu at the end of that frame, keeping objects whose root called
        // DontDestroyOnLoad in Awake, and the second frame wakes and starts the menu.
        Scenes.Register();
        Engine.LoadNow(0);
        Engine.Frame(FrameSeconds);
        Engine.Frame(FrameSeconds);
    }

    /// <summary>
    /// Every line, even an unknown or malformed one, runs at least one frame after its action; only
    /// wait runs more.
    /// </summary>
    public static void Command(string line)
    {
        // Runs of spaces count as one; an empty line gives no words and falls to the
        // unknown-command branch.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click" when words.Length == 2:
                Click(words[1]);
                break;
            // KeyCode names are matched with case, so Escape parses and escape does not.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Input.PressKey(key);
                break;
            case "axis" when words.Length == 3 && Number(words[2], out float value):
                Input.SetAxis(words[1], value);
                break;
            case "drive" when words.Length == 2 && Number(words[1], out float speed):
                // Only cars on active objects are found; with several, the first one created wins.
                var car = UnityEngine.Object.FindObjectOfType<RCC_CarControllerV3>();
                if (car)
                {
                    car.speed = speed;
                }
                else
                {
                    Console.WriteLine("no active car");
                }
                break;
            // enter A B: A's collider enters B, and both objects get the message, B first.
            case "enter" when words.Length == 3:
                Touch(words[1], words[2], "OnTriggerEnter");
                break;
            case "exit" when words.Length == 3:
                Touch(words[1], words[2], "OnTriggerExit");
                break;
            case "wait" when words.Length == 2 && Number(words[1], out float seconds):
                // Seconds become frames rounded to nearest: wait 1 gives 50 frames, wait 0.3 gives
                // 15, and zero or a negative time still gives 1.
                frames = Math.Max(1, (int)Math.Round(seconds / FrameSeconds));
                break;
            case "background":
            case "foreground":
                // The active objects are listed before any message goes out, so objects a handler
                // activates or creates miss this one; the flag is true for background and false
                // for foreground.
                foreach (var go in Engine.Roots.SelectMany(r => r.transform.Tree()).Where(g => g.activeInHierarchy).ToList())
                {
                    go.SendMessage("OnApplicationPause", words[0] == "background");
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        // Stops early if a handler quits the game partway through a wait.
        for (int i = 0; i < frames && !Application.hasQuit; i++)
        {
            Engine.Frame(FrameSeconds);
        }
    }

    private static bool Number(string word, out float value)
    {
        // Invariant culture, so 0.5 reads the same under any locale; exponents such as 1e-3 are
        // accepted too.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static void Click(string name)
    {
        // Find sees only active objects, so a button inside a hidden panel is reported as missing,
        // not as not interactable.
        var go = GameObject.Find(name);
        var button = go ? go.GetComponent<Button>() : null;
        if (!button)
        {
            Console.WriteLine("no active button " + name);
        }
        else if (!button.interactable)
        {
            Console.WriteLine(name + " is not interactable");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    /// <summary>The first object's collider meets the second's: both are told, each with the other's.</summary>
    private static void Touch(string name, string triggerName, string message)
    {
        var go = GameObject.Find(name);
        var trigger = GameObject.Find(triggerName);
        var collider = go ? go.GetComponent<Collider>() : null;
        var triggerCollider = trigger ? trigger.GetComponent<Collider>() : null;
        if (!collider || !triggerCollider)
        {
            // Names the first object if its collider is missing, otherwise the second.
            Console.WriteLine("no active collider " + (collider ? triggerName : name));
            return;
        }
        trigger.SendMessage(message, collider);
        go.SendMessage(message, triggerCollider);
    }

    private static void Show()
    {
        // Roots are walked in creation order, and each tree is printed parents first with two
        // spaces more indent per level.
        foreach (var root in Engine.Roots.ToList())
        {
            Show(root.transform, "");
        }
        Console.WriteLine(Invariant($"time scale {Time.timeScale}"));
        Console.WriteLine("prefs " + string.Join(" ", PlayerPrefs.All.Select(p => p.Key + "=" + p.Value)));
        Console.WriteLine("steering accelerometer " + RCC_Settings.Instance.useAccelerometerForSteering + ", wheel " + RCC_Settings.Instance.useSteeringWheelForSteering);
    }

    private static void Show(Transform transform, string indent)
    {
        // An inactive object hides itself and its whole subtree, even children that are active
        // themselves.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        var parts = new List<string>();
        var angles = transform.localEulerAngles;
        // Angles are printed only when some are nonzero, with up to two decimals, as in (90, 0,
        // 12.5).
        if (angles.x != 0 || angles.y != 0 || angles.z != 0)
        {
            parts.Add(Invariant($"angles ({angles.x:0.##}, {angles.y:0.##}, {angles.z:0.##})"));
        }
        foreach (var component in transform.gameObject.GetComponents<Component>())
        {
            switch (component)
            {
                case Text text:
                    parts.Add("text \"" + text.text + "\"");
                    break;
                case Image image:
                    parts.Add(Invariant($"fill {image.fillAmount:0.##}"));
                    break;
                case Button button when !button.interactable:
                    parts.Add("not interactable");
                    break;
                case Rigidbody body when body.isKinematic:
                    parts.Add("kinematic");
                    break;
                case AudioSource source when source.isPlaying:
                    parts.Add("playing " + source.clip?.name);
                    break;
                case Renderer renderer when renderer.material.mainTextureOffset.y != 0 || renderer.material.mainTextureOffset.x != 0:
                    var offset = renderer.material.mainTextureOffset;
                    parts.Add(Invariant($"offset ({offset.x:0.##}, {offset.y:0.##})"));
                    break;
            }
            // Checked apart from the switch, so a disabled Text or Image gets both its value and a
            // disabled note.
            if (component is Behaviour behaviour && !behaviour.enabled)
            {
                parts.Add(component.GetType().Name + " disabled");
            }
        }
        // One line per shown object: its name, then a colon and the parts joined by commas, or the
        // bare name if nothing was noted.
        Console.WriteLine(indent + transform.gameObject.name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), indent + "  ");
        }
    }

    /// <summary>
    /// Formats the interpolated numbers with the invariant culture, so decimals print with a dot.
    /// </summary>
    private static string Invariant(FormattableString text) => FormattableString.Invariant(text);
}
