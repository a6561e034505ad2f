// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, Resources, Screen,
// QualitySettings, AudioListener, RenderSettings, Cursor. Values are stored; PlayerPrefs persist in
// a file under Application.persistentDataPath; Resources.Load reads the shipped Resources folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Unity gives wall-clock time here. This stub sums the deltas passed to Advance, so the
        /// value stays still within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Logged(text, type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
    }

    public static class Application
    {
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Persistent");
        public static bool isEditor { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        /// <summary>
        /// The stack trace is always empty here, whereas Unity passes the trace captured for the
        /// message where stack trace logging is on.
        /// </summary>
        internal static void Logged(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

        /// <summary>Host side: true once Quit has been called.</summary>
        public static bool quitRequested { get; private set; }
        internal static void ResetQuit() { quitRequested = false; }
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            foreach (var go in Engine.AllGameObjects()) go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
            quitting?.Invoke();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = FilePath;
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }
        /// <summary>
        /// Each set rewrites the whole file here. Unity writes prefs to disk only on Save or at
        /// quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
    }

    public static class Resources
    {
        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        /// <summary>.wav files under the shipped Resources folder load as AudioClips of their length; art that
        /// is not there loads as null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var placedAsset = placed.FirstOrDefault(p => p.path == path && p.asset != null && systemTypeInstance.IsInstanceOfType(p.asset)).asset;
            if (placedAsset != null) return placedAsset;
            // Here, unplaced assets of any type other than AudioClip give null, where Unity would
            // load them from the Resources folder.
            if (systemTypeInstance != typeof(AudioClip)) return null;
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".wav").FirstOrDefault();
            if (file == null) return null;
            // PCM WAV: the byte rate sits at offset 28, the samples follow the 44-byte header.
            byte[] wav = File.ReadAllBytes(file);
            // Unlike Unity, no samples are read. For example, 352,844 bytes at a byte rate of
            // 176,400 give (352844 − 44) / 176400 = 2 seconds.
            return new AudioClip { name = Path.GetFileName(path), length = (float)(wav.Length - 44) / BitConverter.ToInt32(wav, 28) };
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        /// <summary>
        /// Only placed assets at exactly this path come back here. Unity loads every matching asset
        /// in the folder at that path.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            return placed.Where(p => p.path == path && p.asset != null && systemTypeInstance.IsInstanceOfType(p.asset)).Select(p => p.asset).ToArray();
        }

        static readonly List<(string path, Object asset)> placed = new List<(string, Object)>();

        /// <summary>Puts an asset authored in code (there are no asset files) at a Resources path, for Load and LoadAll.</summary>
        public static void Place(string path, Object asset) { placed.Add((path, asset)); }
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        /// <summary>
        /// The refresh rate is fixed at 60 here. Unity reports the display's own rate.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Low", "Medium", "High" };
        public static int vSyncCount { get; set; } = 1;
        // Nothing is drawn, so the level changes nothing.
        public static void SetQualityLevel(int index) { }
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static Color fogColor { get; set; } = Color.gray;
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
