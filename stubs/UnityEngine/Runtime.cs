// Stand-in for the engine's time, input, device and settings classes; the host (EngineHost) drives them.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None, Space, Return, Escape,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>Down and Up are true only in the frame in which the host pressed or released.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<KeyCode> queuedDown = new HashSet<KeyCode>(), queuedUp = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        internal static void Queue(KeyCode key, bool pressed) => (pressed ? queuedDown : queuedUp).Add(key);

        internal static void BeginFrame()
        {
            (down, queuedDown) = (queuedDown, down);
            (up, queuedUp) = (queuedUp, up);
            held.UnionWith(down);
            held.ExceptWith(up);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            queuedDown.Clear();
            queuedUp.Clear();
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string persistentDataPath { get; private set; }
        public static NetworkReachability internetReachability { get; internal set; }
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Only prints the address through the host; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.Print("open URL: " + url);

        /// <summary>
        /// Only sets the host's flag and prints; Unity's Quit closes the running player.
        /// </summary>
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            EngineHost.Print("quit");
        }

        internal static void Reset(string dataPath)
        {
            Directory.CreateDirectory(dataPath);
            persistentDataPath = dataPath;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
            PlayerPrefs.Load();
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static int antiAliasing { get; set; }

        public static int GetQualityLevel() => level;

        /// <summary>Levels above 1 turn on 2x anti-aliasing, as the default quality table does.</summary>
        public static void SetQualityLevel(int index)
        {
            level = index;
            antiAliasing = index > 1 ? 2 : 0;
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }

        internal static void Reset()
        {
            fog = false;
            fogColor = ambientSkyColor = ambientEquatorColor = ambientGroundColor = Color.black;
            fogStartDistance = fogEndDistance = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print("log: " + message);
    }

    /// <summary>Kept in a file in persistentDataPath, so the values last between runs.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>
        /// Rewrites the whole file on every call, so each value is saved at once; Unity keeps
        /// changes in memory until PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int split = line.LastIndexOf('=');
                if (split > 0 && int.TryParse(line.Substring(split + 1), out var value)) values[line.Substring(0, split)] = value;
            }
        }
    }
}
