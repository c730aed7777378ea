// Stand-in for Unity's Time, Application, PlayerPrefs, Debug and Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's static services. Time serves internal fields that ResetClock zeroes, and
    /// PlayerPrefs keeps a JSON file in the save folder. Debug writes to standard error, and Input
    /// tracks one pointer and a set of key presses that EndFrame clears.
    /// </summary>
    public static class Time
    {
        internal static float timeValue;
        internal static float deltaTimeValue;
        internal static float unscaledTimeValue;
        internal static float unscaledDeltaTimeValue;
        internal static float fixedTimeValue;
        internal static int frameCountValue;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => Engine.inFixedStep ? fixedTimeValue : timeValue;
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : deltaTimeValue;
        public static float unscaledTime => unscaledTimeValue;
        public static float unscaledDeltaTime => unscaledDeltaTimeValue;
        public static float fixedTime => fixedTimeValue;
        public static float realtimeSinceStartup => unscaledTimeValue;
        /// <summary>
        /// Equals the plain clock here, whereas Unity counts it from the last scene load.
        /// </summary>
        public static float timeSinceLevelLoad => timeValue;
        public static int frameCount => frameCountValue;

        internal static float frameStep => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

        internal static void ResetClock()
        {
            timeValue = deltaTimeValue = unscaledTimeValue = unscaledDeltaTimeValue = fixedTimeValue = 0;
            frameCountValue = 0;
            timeScale = 1f;
        }
    }

    public enum RuntimePlatform { Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>The environment setting that points the save folder somewhere else.</summary>
        public const string DataPathSetting = "GAME_DATA_PATH";

        public static int targetFrameRate { get; set; } = -1;
        public static string version => "1.0";

        // This build's own identifier: no setting changes it.
        public static string identifier => "local.standin.climber";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;

        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity's fixed per-platform folder, this one can be moved by an
                // environment setting, and each read creates the folder.
                string path = Environment.GetEnvironmentVariable(DataPathSetting);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "climber-save");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => Engine.Quit();
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Set(string key, object value)
        {
            // Every set or delete rewrites the whole file at once, whereas Unity writes its
            // preferences chiefly on Save or quit.
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    sealed class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        public static bool isDebugBuild => true;

        static void Write(string level, object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.Error.WriteLine(level + message);
            }
        }

        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        /// <summary>
        /// The draw calls do nothing here, whereas Unity draws the lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        static bool held;
        static bool pressedThisFrame;
        static bool releasedThisFrame;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => held ? 1 : 0;
        public static Vector3 acceleration => Vector3.zero;

        /// <summary>
        /// Only button 0 is tracked, so other buttons always give false, and touchCount is 1 while
        /// that button is held.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressedThisFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && releasedThisFrame;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void Pointer(bool down, Vector2 position)
        {
            mousePosition = position;
            if (down && !held)
            {
                pressedThisFrame = true;
            }
            if (!down && held)
            {
                releasedThisFrame = true;
            }
            held = down;
        }

        internal static void Move(Vector2 position) { mousePosition = position; }

        internal static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            pressedThisFrame = false;
            releasedThisFrame = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            held = false;
            EndFrame();
        }
    }
}
