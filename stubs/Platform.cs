// Stand-in for Unity's Time, Input, Screen, Application, PlayerPrefs, Resources, Debug, GUI and SceneManager.
// Input and the screen are set by the host; storage lives in a folder given by the ZSNC_DATA_PATH setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float unscaled)
        {
            unscaledDeltaTime = unscaled;
            unscaledTime += unscaled;
            deltaTime = unscaled * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = timeSinceLevelLoad = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        static bool _button, _wasDown;
        static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static bool mousePresent { get { return true; } }
        public static bool touchSupported { get { return false; } }
        public static int touchCount { get { return 0; } }
        public static Vector3 mousePosition { get; set; }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        public static bool GetMouseButton(int button) { return button == 0 && _button; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _button && !_wasDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !_button && _wasDown; }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

        // The host: the left button's state for the next frames, and a key pressed for the next frame.
        public static void SetMouseButton(bool pressed) { _button = pressed; }
        public static void PressKey(KeyCode key) { _pressed.Add(key); }

        internal static void BeginFrame()
        {
            _down.Clear();
            _down.UnionWith(_pressed);
            _pressed.Clear();
        }

        internal static void EndFrame()
        {
            _wasDown = _button;
            _down.Clear();
        }

        internal static void Reset()
        {
            _button = _wasDown = false;
            _pressed.Clear();
            _down.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        /// <summary>
        /// SetResolution ignores the fullscreen flag and changes width and height at once in this
        /// stub; Unity applies a new resolution only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WP8Player, WindowsWebPlayer, OSXWebPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Portuguese, Russian, Spanish, Unknown }

    public static class Application
    {
        public const string DataPathSetting = "ZSNC_DATA_PATH";

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// This stub always reports no network, whatever the machine's connection, unlike Unity.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathSetting);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ZombieSlicerNinjaCraft");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "nl": return SystemLanguage.Dutch;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ru": return SystemLanguage.Russian;
                    case "es": return SystemLanguage.Spanish;
                    // Any other language gives English in this stub, where Unity names that
                    // language or gives Unknown.
                    default: return SystemLanguage.English;
                }
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    // Integer preferences, kept in prefs.txt under persistentDataPath (a line "key=value" each).
    public static class PlayerPrefs
    {
        static Dictionary<string, int> _values;
        static string _file;

        static Dictionary<string, int> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "prefs.txt");
            if (_values == null || file != _file)
            {
                _file = file;
                _values = new Dictionary<string, int>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) _values[line.Substring(0, eq)] = v;
                    }
            }
            return _values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values().TryGetValue(key, out int v) ? v : defaultValue;
        }

        /// <summary>
        /// This stub rewrites prefs.txt on every SetInt; Unity keeps values in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in _values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(_file, lines);
        }

        internal static void Forget() { _values = null; }
    }

    // Reads Resources/<path>.asset beside the program: "Field: value" lines into a new ScriptableObject.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            // This stub loads only ScriptableObject assets and gives null for any other type, such
            // as prefabs or textures, which Unity loads.
            if (!File.Exists(file) || !typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return null;
            T asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = Path.GetFileName(path);
            foreach (string line in File.ReadAllLines(file))
            {
                int colon = line.IndexOf(':');
                if (colon <= 0) continue;
                FieldInfo field = typeof(T).GetField(line.Substring(0, colon).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null) continue;
                string text = line.Substring(colon + 1).Trim();
                if (field.FieldType == typeof(bool)) field.SetValue(asset, text == "1" || text.ToLowerInvariant() == "true");
                else if (field.FieldType == typeof(string)) field.SetValue(asset, text);
                else field.SetValue(asset, Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture));
            }
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoad(sceneName); }
    }
}
