// Stand-in for Unity's engine: Time, Application, Screen, SystemInfo, Input, Debug, WWW, attributes, and the
// small namespaces UnityEngine.SceneManagement, UnityEngine.U2D.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// realtimeSinceStartup only grows by the step lengths the host passes to Advance in this
        /// stub. In Unity it follows the real clock from startup.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f; timeScale = 1f; frameCount = 0; }
    }

    public static class Application
    {
        /// <summary>
        /// This stub returns a fixed string. Unity returns the version set in the project's player
        /// settings.
        /// </summary>
        public static string version => "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// This stub only logs the URL. Unity opens it with the system's handler for that kind of
        /// URL.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    // A phone's screen unless the host sets another (EngineHost.SetScreen).
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static float dpi { get; internal set; } = 420f;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Both values are fixed strings in this stub. Unity reports the device the game runs on.
        /// </summary>
        public static string deviceModel => "Headless";
        public static string operatingSystem => "Android OS (stand-in)";
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, V = 118 }

    // Pointer and key state is set by the host (Input.SetMouseButton, EngineHost.SetKey / SetMousePosition).
    // A press or release counts as "this frame" from the moment it is set until the end of the next frame.
    public static class Input
    {
        static readonly Dictionary<int, (bool down, int frame)> s_mouse = new Dictionary<int, (bool, int)>();
        static readonly Dictionary<KeyCode, (bool down, int frame)> s_keys = new Dictionary<KeyCode, (bool, int)>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; internal set; }

        // The frame running now, or between frames the one to come.
        static int EventFrame => PlayerLoop.s_inStep ? Time.frameCount : Time.frameCount + 1;

        public static void SetMouseButton(int button, bool down)
        {
            if (s_mouse.TryGetValue(button, out var s) && s.down == down) return;
            s_mouse[button] = (down, EventFrame);
        }
        internal static void SetKey(KeyCode key, bool down)
        {
            if (s_keys.TryGetValue(key, out var s) && s.down == down) return;
            s_keys[key] = (down, EventFrame);
        }
        internal static void Reset() { s_mouse.Clear(); s_keys.Clear(); mousePosition = Vector3.zero; }

        public static bool GetMouseButton(int button) => s_mouse.TryGetValue(button, out var s) && s.down;
        public static bool GetMouseButtonUp(int button) => s_mouse.TryGetValue(button, out var s) && !s.down && s.frame == EventFrame;
        public static bool GetKeyDown(KeyCode key) => s_keys.TryGetValue(key, out var s) && s.down && s.frame == EventFrame;
    }

    // Writes one line per message to Console.Out with a level prefix.
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine("[Log] " + message);
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
        public static void LogException(Exception exception) => Console.Out.WriteLine("[Exception] " + exception.ToString().Replace(Environment.NewLine, " | "));
    }

    // Reads a local file at once (isDone is true from the start).
    public class WWW
    {
        public WWW(string url)
        {
            // A path that can't be read gives empty text and no error in this stub. Unity's WWW
            // fetches the URL and reports a failure through its error property.
            try { text = File.ReadAllText(url.StartsWith("file://") ? url.Substring(7) : url); }
            catch (Exception) { text = ""; }
        }
        public bool isDone => true;
        public string text { get; }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }

    public class AsyncOperation : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } public SpaceAttribute() : this(8f) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads a scene registered with EngineHost.RegisterScene: at the end of the current frame when called
        // inside EngineHost.Step, at once otherwise.
        public static void LoadScene(string sceneName) => PlayerLoop.RequestScene(sceneName);
    }
}

namespace UnityEngine.U2D
{
    // Imported by the game (UIPositionHelper.cs) with nothing used; a namespace needs a type to exist.
    internal static class NamespaceMarker { }
}
