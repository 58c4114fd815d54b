/*
 * Drives the game from text commands. The constructor resets engine state, saved data and the
 * game's static fields, then loads the splash scene. Run splits each line into words and checks
 * the word count against Needs. It then dispatches to a helper that changes input, calls a
 * component method or sends contact messages. Several helpers end by advancing game time with
 * Frames, which steps Engine in 1/60 s steps until the count is reached or the game asks to quit.
 * A bad command throws HostError, which Run prints as one line. Show and Prefs print what the
 * screen and saved data hold.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a run: loads the first scene, runs 60 frames a second of game time only while
/// a command asks for it, and turns each command line into what the player does.
/// </summary>
public class Host
{
    /// <summary>
    /// One step of game time is 1/60 s, so Wait(1) runs 60 steps and Wait(0.5) runs 30.
    /// </summary>
    public const float FrameTime = 1f / 60;

    /// <summary>
    /// Used for every number parsed or formatted here, so "0.5" reads the same whatever the
    /// machine's locale, and a comma never stands for the decimal point.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>The game's static fields as the app starts them, taken at the first run.</summary>
    static Dictionary<FieldInfo, object> initialStatics;

    /// <summary>A new run: fresh saved data, input and engine time, and the game's statics as the
    /// app starts them; then the first scene.</summary>
    public Host()
    {
        // Clears what a previous run left behind before any game code runs again: saved prefs,
        // held input, the time scale and audio state, recorded analytics events, started intents,
        // reported errors and a pending quit.
        PlayerPrefs.DeleteAll();
        Input.Reset();
        Time.timeScale = 1;
        AudioListener.pause = false;
        AudioListener.volume = 1;
        UnityEngine.Analytics.Analytics.sent.Clear();
        AndroidJavaObject.startedIntents.Clear();
        Engine.errors.Clear();
        Engine.QuitRequested = false;
        // initialStatics is static, so the snapshot is taken only once per process, at the first
        // Host. Later runs restore from that same snapshot rather than from values the previous
        // run changed.
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            // Every type in the game's assembly, plus DroneMovementScript. If that type is already
            // in the list, the dictionary just stores its fields again under the same keys.
            foreach (Type t in typeof(GameHandler).Assembly.GetTypes().Concat(new[] { typeof(DroneController.Physics.DroneMovementScript) }))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Constants can't be set, readonly fields are left alone, and fields of open
                    // generic types can't be read, so all three are skipped.
                    if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition)
                    {
                        initialStatics[f] = f.GetValue(null);
                    }
                }
            }
        }
        // Restoring before the scenes are registered and loaded means the splash scene's
        // components start from the app-start statics, as on a fresh launch.
        foreach (KeyValuePair<FieldInfo, object> f in initialStatics)
        {
            f.Key.SetValue(null, f.Value);
        }
        // Scenes must be registered before Engine.Load can build the first one.
        Scenes.Register();
        Engine.Load(Scenes.Splash);
    }

    /// <summary>The drone the player flies: the active object tagged "Player".</summary>
    public static GameObject Drone { get { return GameObject.FindGameObjectWithTag("Player"); } }

    /// <summary>The first such component in the scene, on an active object if there is one.</summary>
    public static Component Find(Type type)
    {
        // OrderBy is stable, so active objects come first and each group keeps the engine's own
        // scene order. The first object carrying the type wins, and null means none has it.
        return Engine.SceneObjects.OrderBy(o => o.activeInHierarchy ? 0 : 1)
            .Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
    }

    /// <summary>
    /// The cast keeps null when nothing is found.
    /// </summary>
    public static T Find<T>() where T : Component { return (T)Find(typeof(T)); }

    public void Frames(int count, Action fixedStep = null)
    {
        // Stops early once the game requests quit, so a long wait after a quit runs no further
        // frames. When fixedStep is given, it is handed to each step.
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.Step(FrameTime, fixedStep);
        }
    }

    public void Wait(float seconds, Action fixedStep = null)
    {
        // Rounded to whole frames: 0.5 s divided by 1/60 gives 30 frames, and 0.01 s gives 0.6,
        // which rounds up to 1 frame.
        Frames((int)Math.Round(seconds / FrameTime), fixedStep);
    }

    /// <summary>Runs one command line; what goes wrong is reported on one line and the run goes on.</summary>
    public void Run(string line)
    {
        // Trimmed and split on spaces with empty entries dropped, so "wait   2" gives the words
        // wait and 2. A blank line does nothing.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        int needed;
        // Needs holds how many words must follow the command. "axis Horizontal" has 2 words where
        // 3 are needed, so it is reported instead of reaching w[2]. Commands not in Needs (show,
        // prefs, joysticks and unknown ones) pass with any count.
        if (Needs.TryGetValue(w[0], out needed) && w.Length <= needed)
        {
            Console.WriteLine("missing words: " + line.Trim());
            return;
        }
        try
        {
            switch (w[0])
            {
                case "wait": Wait(Number(w[1])); break;
                case "call": Call(w[1], w.Skip(2).ToArray()); break;
                case "key": Key(w[1]); break;
                case "axis": Input.SetAxis(w[1], Number(w[2])); break;
                // Only "1" presses; any other word releases.
                case "button": Input.SetButton(w[1], w[2] == "1"); break;
                case "slide": Slide(w[1], Number(w[2])); break;
                // The rest of the line is rejoined with single spaces and split on commas, so
                // names may hold spaces. "joysticks Pad One,Pad Two" gives "Pad One" and "Pad
                // Two", and no names gives an empty list.
                case "joysticks": Input.SetJoystickNames(w.Length > 1 ? string.Join(" ", w.Skip(1)).Split(',') : new string[0]); break;
                case "swipe": Swipe(w[1]); break;
                // enter and exit send one message, while stay and touch repeat theirs each step
                // for the given seconds.
                case "enter": Contact(w[1], "OnTriggerEnter", 0); break;
                case "exit": Contact(w[1], "OnTriggerExit", 0); break;
                case "stay": Contact(w[1], "OnTriggerStay", Number(w[2])); break;
                case "touch": Contact(w[1], "OnCollisionStay", Number(w[2])); break;
                case "pos": Position(new Vector3(Number(w[1]), Number(w[2]), Number(w[3]))); break;
                case "show": Console.Write(Show()); break;
                case "prefs": Console.Write(Prefs()); break;
                default: Console.WriteLine("unknown command: " + line.Trim()); break;
            }
        }
        catch (HostError e)
        {
            // Only HostError is caught here, and its message is the whole report line.
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Words required after each command name, checked in Run before any index is read.
    /// </summary>
    static readonly Dictionary<string, int> Needs = new Dictionary<string, int>
    {
        { "wait", 1 }, { "call", 1 }, { "key", 1 }, { "axis", 2 }, { "button", 2 }, { "slide", 2 }, { "swipe", 1 },
        { "enter", 1 }, { "exit", 1 }, { "stay", 2 }, { "touch", 2 }, { "pos", 3 },
    };

    class HostError : Exception
    {
        public HostError(string message) : base(message) { }
    }

    static float Number(string text)
    {
        float v;
        // The Float style accepts a sign, a decimal point and an exponent such as 1e-3, but not a
        // thousands separator.
        if (!float.TryParse(text, NumberStyles.Float, Invariant, out v))
        {
            throw new HostError("not a number: " + text);
        }
        return v;
    }

    /// <summary>A button press: the public method of the first such component in the scene.</summary>
    void Call(string target, string[] args)
    {
        // The target has the form "Type.Method". The text before the first dot is looked up as a
        // type's full name in the game's assembly, so a target without a dot is an unknown type.
        int dot = target.IndexOf('.');
        Type type = dot < 0 ? null : typeof(GameHandler).Assembly.GetType(target.Substring(0, dot));
        if (type == null)
        {
            throw new HostError("unknown type: " + target);
        }
        string name = target.Substring(dot + 1);
        // Takes the first public instance method with that name and as many parameters as words
        // given; overloads are told apart only by count.
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            throw new HostError("unknown method: " + target + " with " + args.Length + " argument(s)");
        }
        // The component is found as Find does, preferring one on an active object.
        Component c = Find(type);
        if (c == null)
        {
            throw new HostError("no " + type.Name + " in scene " + Engine.SceneName);
        }
        object[] values;
        try
        {
            // Each word is converted to its parameter's type with the invariant culture, so "3"
            // becomes an int 3 and "true" a bool. A FormatException becomes a one-line report.
            values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, Invariant)).ToArray();
        }
        catch (FormatException)
        {
            throw new HostError("arguments don't fit " + target + ": " + string.Join(" ", args));
        }
        try
        {
            method.Invoke(c, values);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the game method is unwrapped and handed to Engine.Report
            // instead of ending the run, and the frame below still runs.
            Engine.Report(e.InnerException);
        }
        // One frame lets the press take effect before the next command.
        Frames(1);
    }

    void Key(string name)
    {
        KeyCode key;
        // Names must match a KeyCode member's case exactly, so Space works and space does not.
        if (!Enum.TryParse(name, out key))
        {
            throw new HostError("unknown key: " + name);
        }
        Input.PressKey(key);
        Frames(1);
    }

    /// <summary>A drag of the named active slider to the value, then one frame.</summary>
    void Slide(string name, float value)
    {
        // GameObject.Find sees only active objects, so a slider on a hidden panel is reported as
        // missing.
        GameObject o = GameObject.Find(name);
        Slider slider = o == null ? null : o.GetComponent<Slider>();
        if (slider == null)
        {
            throw new HostError("no active slider named " + name);
        }
        slider.value = value;
        Frames(1);
    }

    /// <summary>One finger across the screen: down, moved, lifted, a frame each, then a frame with
    /// no finger.</summary>
    void Swipe(string direction)
    {
        if (direction != "left" && direction != "right")
        {
            throw new HostError("swipe left or right, not " + direction);
        }
        // A right swipe moves left to right. On an 800-pixel screen, right goes 100, 400, 700 and
        // left goes 700, 400, 100, all at mid-height.
        float from = direction == "right" ? 100 : Screen.width - 100;
        float to = Screen.width - from;
        TouchPhase[] phases = { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended };
        float[] xs = { from, (from + to) / 2, to };
        for (int i = 0; i < 3; i++)
        {
            Input.SetTouch(new Touch { phase = phases[i], position = new Vector2(xs[i], Screen.height / 2) });
            Frames(1);
        }
        Frames(1);
    }

    static GameObject Player()
    {
        // Drone finds only an active object tagged Player, so this fails while every drone is
        // hidden or in a scene without one, such as the menu.
        GameObject drone = Drone;
        if (drone == null)
        {
            throw new HostError("no active drone in scene " + Engine.SceneName);
        }
        return drone;
    }

    /// <summary>Trigger or collision contact between the active drone and the named object: once
    /// for enter and exit, each frame for S seconds for stay and touch, while the object is there
    /// with its collider on.</summary>
    void Contact(string name, string message, float seconds)
    {
        GameObject drone = Player();
        GameObject other = GameObject.Find(name);
        if (other == null)
        {
            throw new HostError("no active object named " + name);
        }
        Collider collider = other.GetComponent<Collider>();
        if (collider == null || !collider.enabled)
        {
            throw new HostError(name + " has no collider on");
        }
        // The conditions are checked at each send, not once, because during the wait the game may
        // hide or destroy either object or switch the collider off. Unity's bool test on other and
        // drone is false once they are destroyed.
        Action send = () =>
        {
            if (other && other.activeInHierarchy && collider.enabled && drone && drone.activeInHierarchy)
            {
                Engine.Contact(drone, other, message);
            }
        };
        // With no duration, one message is sent and then one frame runs. Otherwise Wait runs send
        // on every step, so "stay Door 2" sends up to 120 messages.
        if (seconds <= 0)
        {
            send();
            Frames(1);
        }
        else
        {
            Wait(seconds, send);
        }
    }

    static void Position(Vector3 p)
    {
        GameObject drone = Player();
        drone.transform.position = p;
        // Velocity is zeroed so the drone stays where it is put instead of carrying its old
        // motion.
        drone.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    /// <summary>The screen: scene, time scale, active panels, active texts, sliders and buttons, and
    /// the drone's position.</summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        // Time scale shows up to seven decimals and volume up to two, so 0.5 prints as 0.5 and 1
        // as 1.
        s.AppendLine("scene " + Engine.SceneName + ", time scale " + Time.timeScale.ToString("0.#######", Invariant)
            + ", volume " + AudioListener.volume.ToString("0.##", Invariant));
        List<GameObject> active = Engine.SceneObjects.Where(o => o.activeInHierarchy).ToList();
        // GameHandler is looked for first, and MenuHandler only when there is none. The handler's
        // public GameObject fields that are active make up the panel list.
        MonoBehaviour handler = (MonoBehaviour)Find<GameHandler>() ?? Find<MenuHandler>();
        if (handler != null)
        {
            IEnumerable<string> panels = handler.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.FieldType == typeof(GameObject))
                .Select(f => (GameObject)f.GetValue(handler))
                .Where(o => o && o.activeInHierarchy).Select(o => o.name);
            s.AppendLine("panels: " + string.Join(", ", panels));
        }
        foreach (GameObject o in active)
        {
            Text t = o.GetComponent<Text>();
            // Empty texts are skipped, and the colour is shown only when it isn't white.
            if (t != null && t.text != "")
            {
                s.AppendLine("text " + o.name + ": " + t.text + (t.color == Color.white ? "" : " (" + t.color + ")"));
            }
            Slider sl = o.GetComponent<Slider>();
            if (sl != null)
            {
                s.AppendLine("slider " + o.name + ": " + sl.value.ToString("0.00", Invariant));
            }
        }
        // Each active object with a Button is listed as on or off by interactable, and the line is
        // left out when there are none.
        List<string> buttons = active.Where(o => o.GetComponent<Button>() != null)
            .Select(o => o.name + (o.GetComponent<Button>().interactable ? " on" : " off")).ToList();
        if (buttons.Count > 0)
        {
            s.AppendLine("buttons: " + string.Join(", ", buttons));
        }
        if (Drone != null)
        {
            s.AppendLine("drone " + Drone.name + " at " + Drone.transform.position);
        }
        return s.ToString();
    }

    public static string Prefs()
    {
        StringBuilder s = new StringBuilder();
        // One line per entry of PlayerPrefs.All, written as key = value.
        foreach (KeyValuePair<string, int> p in PlayerPrefs.All)
        {
            s.AppendLine(p.Key + " = " + p.Value);
        }
        return s.ToString();
    }
}
