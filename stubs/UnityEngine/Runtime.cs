// Stand-in for Unity's runtime services: Time, Debug, Application, PlayerPrefs (kept in a file), Resources (served
// by the host), Input (fed by the host), Screen, SystemInfo, JsonUtility, WWW, SceneManager and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(string tag, object message);
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;

            public void Log(string tag, object message)
            {
                Debug.Log(tag + ": " + message);
            }
        }

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.WriteLine("[Log] " + message);
            }
        }

        public static void LogWarning(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.WriteLine("[Warning] " + message);
            }
        }

        public static void LogError(object message)
        {
            // Errors print even when unityLogger.logEnabled is false, whereas in Unity turning
            // logEnabled off silences errors as well.
            Console.WriteLine("[Error] " + message);
        }

        public static void LogException(Exception e)
        {
            Engine.Report(e);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>The bundle identifier, from the setting GAME_APP_IDENTIFIER.</summary>
        public static string identifier
        {
            get { return Environment.GetEnvironmentVariable("GAME_APP_IDENTIFIER") ?? "com.example.petrescue"; }
        }

        /// <summary>The platform the game believes it runs on, from the setting GAME_PLATFORM (Android by default).</summary>
        public static RuntimePlatform platform
        {
            get
            {
                return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
            }
        }

        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string path;

        /// <summary>The file the values are kept in: the setting GAME_PREFS_FILE, or game.prefs.json here.</summary>
        public static string FilePath
        {
            get { return path ?? Environment.GetEnvironmentVariable("GAME_PREFS_FILE") ?? "game.prefs.json"; }
            set { path = value; values = null; }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>
        /// Nothing reaches the file unless Save is called, whereas Unity also writes preferences on
        /// its own when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Every saved key and value, for the host's `prefs` command.</summary>
        public static IEnumerable<KeyValuePair<string, JsonElement>> All()
        {
            return Values;
        }
    }

    public static class Resources
    {
        /// <summary>Serves assets by path; set by the host.</summary>
        public static Func<string, Type, Object> Provider;

        public static Object Load(string path, Type type)
        {
            return Provider?.Invoke(path, type);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
        LeftControl,
        LeftAlt
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static bool button, buttonDown, buttonUp;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// A held or just-released mouse button counts as one touch here, whereas in Unity a mouse
        /// makes no touch.
        /// </summary>
        public static int touchCount
        {
            get { return button || buttonUp ? 1 : 0; }
        }

        /// <summary>
        /// Only button 0 is modelled, so buttons 1 and 2 always read false, unlike Unity, which
        /// tracks them.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && button; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && buttonUp; }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return pressed.Contains(k); }

        /// <summary>The host's pointer, in screen pixels: pressed (down), moved, released (up).</summary>
        public static void Pointer(Vector3 screenPosition, bool? down)
        {
            mousePosition = screenPosition;
            if (down == true)
            {
                button = buttonDown = true;
            }
            else if (down == false)
            {
                button = false;
                buttonUp = true;
            }
        }

        /// <summary>The host's key press: down for this frame.</summary>
        public static void Press(KeyCode k)
        {
            pressed.Add(k);
        }

        internal static void EndFrame()
        {
            buttonDown = buttonUp = false;
            pressed.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, whereas Unity reports the real screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class SystemInfo
    {
        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        /// <summary>As on a device, a hex hash that stays the same for this machine.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static void FromJsonOverwrite(string json, object target)
        {
            object filled = JsonSerializer.Deserialize(json, target.GetType(), options);
            // Every public field is copied from a freshly built object, so a field missing from
            // the JSON falls back to its initial value. Unity keeps the target's current value in
            // that case.
            foreach (var f in target.GetType().GetFields())
            {
                f.SetValue(target, f.GetValue(filled));
            }
        }
    }

    /// <summary>There is no network here: every request ends at once with an error and no texture.</summary>
    public class WWW
    {
        public readonly string url;

        public WWW(string url)
        {
            this.url = url;
            Debug.Log("WWW " + url + ": no network");
        }

        /// <summary>As in Unity, a failed download gives the small 8x8 question-mark texture.</summary>
        public Texture2D texture { get { return new Texture2D { width = 8, height = 8 }; } }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        /// <summary>
        /// Rect and pivot are ignored here, whereas Unity builds the sprite from them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture != null ? texture.name : "sprite" };
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped, unlike Unity's RangeAttribute, which keeps them as min and max.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of this frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }

        /// <summary>Scenes load singly here, so an additive scene has nothing of its own to unload.</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return new AsyncOperation { isDone = true };
        }
    }
}
