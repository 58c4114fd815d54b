// Stand-in for the rest of the Unity engine the game's scripts call: Time, Input (fed by the host),
// PlayerPrefs (in memory), Application, Screen (a fixed size), QualitySettings, Debug (stdout),
// Camera, Animator, AudioSource, AudioListener, LineRenderer, Sprite, Material, Texture2D (the
// renderer is not rebuilt: a capture is a blank image of the screen's size, written as a real PNG)
// and the Android device (AndroidJavaClass/AndroidJavaObject: an intent keeps its action, type and
// extras; startActivity prints them).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, while Unity's Debug.Log goes to the editor console and player
        /// log.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum KeyCode { None, Escape, Home }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>The host feeds keys, axes, buttons, pads, touches and tilt; the scripts read them.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly List<Touch> touches = new List<Touch>();
        static string[] joysticks = new string[0];

        public static Vector3 acceleration;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0;
        }

        public static bool GetButton(string name)
        {
            bool v;
            return buttons.TryGetValue(name, out v) && v;
        }

        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }

        // The host's side.
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static void SetButton(string name, bool value)
        {
            if (value && !GetButton(name))
            {
                buttonsDown.Add(name);
            }
            buttons[name] = value;
        }

        public static void SetJoystickNames(string[] names) { joysticks = names; }
        public static void SetTouch(Touch touch) { touches.Clear(); touches.Add(touch); }

        /// <summary>Everything the host set, back to nothing pressed (a new run).</summary>
        public static void Reset()
        {
            keysDown.Clear(); axes.Clear(); buttons.Clear(); buttonsDown.Clear(); touches.Clear();
            joysticks = new string[0];
            acceleration = Vector3.zero;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            touches.Clear();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and only as ints, unlike Unity's PlayerPrefs, which also keep
        /// floats and strings and save to disk.
        /// </summary>
        static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>(StringComparer.Ordinal);

        public static int GetInt(string key)
        {
            int v;
            return ints.TryGetValue(key, out v) ? v : 0;
        }

        public static void SetInt(string key, int value) { ints[key] = value; }
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static void DeleteAll() { ints.Clear(); }

        /// <summary>For the host's listing.</summary>
        public static IEnumerable<KeyValuePair<string, int>> All { get { return ints.ToArray(); } }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isEditor { get { return false; } }

        /// <summary>A folder outside the repository, under the system's temporary folder.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "spy-drone-data");

        /// <summary>
        /// Only prints the address; unlike Unity, nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }

        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait size, unlike Unity, which reports the real display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class QualitySettings
    {
        public static int level { get; private set; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    /// <summary>Keeps the parameters the scripts set; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && (bool)v;
        }

        public float GetFloat(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) ? (float)v : 0;
        }
    }

    public class AudioSource : Behaviour
    {
        public float spatialBlend;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound is made, and isPlaying never returns to false, unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1;
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];
        /// <summary>
        /// Only indices 0 and 1 exist here, and a larger index throws; Unity's LineRenderer holds
        /// positionCount positions.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class AsyncOperation { }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Does nothing, unlike Unity, which copies screen pixels into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A blank (black, opaque) RGB image of the texture's size, as PNG.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBig(header, 0, (uint)width);
            WriteBig(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            byte[] raw = new byte[(width * 3 + 1) * height];
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Fastest, true))
            {
                z.Write(raw, 0, raw.Length);
            }
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBig(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteBig(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteBig(len, 0, ~crc);
            s.Write(len, 0, 4);
        }
    }

    /// <summary>The Android device stand-in: a Java class with its static fields and calls.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            }
            // android.content.Intent's constants hold the fully qualified name.
            string prefix = fieldName.StartsWith("ACTION_") ? "android.intent.action." : "android.intent.extra.";
            return (T)(object)(prefix + fieldName.Substring(fieldName.IndexOf('_') + 1));
        }

        /// <summary>
        /// The method name is ignored, and the first argument is always taken as a Uri's text,
        /// unlike Unity, which calls the named Java method.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            // android.net.Uri.parse: the Uri keeps its text.
            return (T)(object)new AndroidJavaObject("android.net.Uri") { text = (string)args[0] };
        }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        internal string text;
        public string action { get; private set; }
        public string type { get; private set; }
        public readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        /// <summary>Every intent the activity started, for the host.</summary>
        public static readonly List<AndroidJavaObject> startedIntents = new List<AndroidJavaObject>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "setAction") action = (string)args[0];
            else if (methodName == "setType") type = (string)args[0];
            else if (methodName == "putExtra") extras[(string)args[0]] = args[1].ToString();
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
            {
                AndroidJavaObject intent = (AndroidJavaObject)args[0];
                startedIntents.Add(intent);
                Console.WriteLine("[Android] startActivity " + intent);
            }
        }

        public override string ToString()
        {
            if (text != null)
            {
                return text;
            }
            return "action=" + action + " type=" + type + string.Concat(extras.Select(e => " " + e.Key + "=" + e.Value));
        }
    }
}
