// Stand-in for the game engine's value types and services: vectors, colours, maths, random numbers,
// time, input, the log, the application and device facts, and PlayerPrefs (kept in a file in the
// data folder). The player program sets the device settings (platform, data folder, offline...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }

        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        /// <summary>
        /// Prints each component with the default float format, unlike Unity, which rounds each
        /// component to a fixed number of decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    // Rotations are kept as Euler angles: the scripts only turn UI images about z.
    public struct Quaternion
    {
        internal Vector3 euler;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { euler = new Vector3(x % 360, y % 360, z % 360) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static float value
        {
            // Gives a value in [0, 1), so never exactly 1, unlike Unity's Random.value, whose
            // range includes 1.
            get { return (float)generator.NextDouble(); }
        }

        // [min, max); with the bounds reversed the engine gives (max, min].
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (min > max)
                return max + 1 + generator.Next(min - max);
            return generator.Next(min, max);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void reset()
        {
            time = 0;
            deltaTime = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    // The device's back key and taps, given by the player program for one frame.
    public static class Input
    {
        private static bool backPressed;

        public static int touchCount { get; set; }

        /// <summary>
        /// Only Escape ever reads as pressed, from pressBack until the end of the next step, unlike
        /// Unity, which reads the device's keys.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Escape && backPressed;
        }

        public static void pressBack()
        {
            backPressed = true;
        }

        internal static void endFrame()
        {
            backPressed = false;
            touchCount = 0;
        }

        internal static void reset()
        {
            endFrame();
        }
    }

    public static class Debug
    {
        public static Action<string> logHandler = Console.WriteLine;

        public static void Log(object message)
        {
            logHandler(message + string.Empty);
        }

        public static void LogWarning(object message)
        {
            logHandler("Warning: " + message);
        }

        public static void LogError(object message)
        {
            logHandler("Error: " + message);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        MetroPlayerX86,
        MetroPlayerX64,
        MetroPlayerARM,
        WP8Player,
        WSAPlayerX86,
        WSAPlayerX64,
        WSAPlayerARM
    }

    public enum SystemLanguage
    {
        English,
        French,
        German,
        Polish,
        Romanian,
        Russian,
        Turkish
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    // The application and device facts; the player program sets them from its settings.
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string version { get; set; } = "1.0";
        public static string persistentDataPath { get; set; } = ".";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool genuineCheckAvailable { get; set; }
        public static bool genuine { get; set; } = true;
        public static int targetFrameRate { get; set; }
        public static bool quitRequested { get; internal set; }

        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Only writes the link to the log, unlike Unity, which opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("[OpenURL] " + url);
        }

        /// <summary>
        /// Only raises quitRequested, unlike Unity, which ends the player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            quitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static int systemMemorySize
        {
            // Reports the memory the .NET garbage collector may use, in megabytes, not the
            // device's RAM as Unity does.
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }

    // Preferences kept in memory and written to prefs.json in the data folder by Save.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string[]> values;
        private static string loadedFrom;

        private static Dictionary<string, string[]> store
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "prefs.json");
                if (values == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
                }
                return values;
            }
        }

        // Drops what is held in memory; the next use reads the file of the data folder again.
        public static void reload()
        {
            values = null;
        }

        private static string get(string key, string type)
        {
            string[] entry;
            return store.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
        }

        public static bool HasKey(string key) { return store.ContainsKey(key); }
        public static void DeleteKey(string key) { store.Remove(key); }
        public static void SetInt(string key, int value) { store[key] = new[] { "int", value.ToString() }; }
        public static void SetFloat(string key, float value) { store[key] = new[] { "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture) }; }
        public static void SetString(string key, string value) { store[key] = new[] { "string", value }; }
        public static int GetInt(string key) { return int.Parse(get(key, "int") ?? "0"); }
        public static float GetFloat(string key) { return float.Parse(get(key, "float") ?? "0", System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return get(key, "string") ?? string.Empty; }

        /// <summary>
        /// Writes only when called, unlike Unity, which also saves PlayerPrefs when the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            string text = JsonSerializer.Serialize(store);
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, text);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            // Always done, unlike Unity, whose operations finish over later frames.
            get { return true; }
        }
    }

    // The game's art is missing: every sprite it loads is a blank placeholder named after its path.
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (!loaded.TryGetValue(path, out asset))
            {
                asset = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 1);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                loaded[path] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// Forgets every cached placeholder, so a later Load of the same path gives a new object,
        /// unlike Unity, which keeps assets that are still in use.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            loaded.Clear();
            return new AsyncOperation();
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperRight
    }

    public enum FilterMode
    {
        Point,
        Bilinear
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }
}

namespace UnityEngine.SceneManagement
{
    // Named by a using line of the game's dropdown script; nothing in it is called.
    public static class SceneManager
    {
    }
}
