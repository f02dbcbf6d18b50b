// Stand-in for the engine's runtime services: Time, Debug, Application, Resources, Cursor,
// Screen, scene management and the inspector attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Real seconds one frame stands for.</summary>
        internal static float step = 0.02f;
        internal static bool inFixedStep;
        static float scaledDelta;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
        public static float unscaledDeltaTime => step;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Here this is the frame-stepped unscaledTime, not a wall clock as in Unity, so it goes up
        /// by step each frame however long the frame really took.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// Unity counts this from the last scene load, but here it is plain time.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            scaledDelta = step * timeScale;
            time += scaledDelta;
            unscaledTime += step;
        }
        internal static void Reset()
        {
            timeScale = 1f; time = 0f; unscaledTime = 0f; frameCount = 0; scaledDelta = 0f; inFixedStep = false;
        }
    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            string text = message?.ToString() ?? "Null";
            Engine.log.Add(kind + ": " + text);
            if (kind != "log") Engine.Echo(kind, text);
        }
        public static void Log(object message) => Write("log", message);
        public static void LogWarning(object message) => Write("warning", message);
        public static void LogError(object message) => Write("error", message);
        public static void LogException(Exception e) => Engine.Report(e);
        /// <summary>
        /// These draw calls do nothing here, whereas Unity draws the lines in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        static string dataPath;
        public static string persistentDataPath
        {
            get => dataPath ??= System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-persistent-data");
            internal set => dataPath = value;
        }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static bool isPlaying => true;
        internal static bool quitRequested;
        public static void Quit() { quitRequested = true; Engine.Echo("app", "Quit"); }
    }

    /// <summary>Assets the game loads by folder; the host puts them in.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> folders = new Dictionary<string, List<Object>>();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
            => folders.TryGetValue(path, out var list) ? list.Where(systemTypeInstance.IsInstanceOfType).ToArray() : new Object[0];
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    [Serializable]
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public override string ToString() => width + " x " + height;
    }

    /// <summary>A fixed display: 1920 x 1080 with a short list of resolutions, recording what is set.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode
        {
            // Exclusive full screen and maximized window both read back as FullScreenWindow here,
            // whereas Unity reports the mode that was set.
            get => fullScreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
            set => fullScreen = value != FullScreenMode.Windowed;
        }
        /// <summary>
        /// The new size shows at once here, whereas Unity applies a resolution change only when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset() => SetResolution(1920, 1080, true);
    }

    // ---- attributes the scripts carry for the inspector ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null;
        public GameObject[] GetRootGameObjects() => data.roots.ToArray();
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseSceneLoaded(Scene s)
        {
            foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                // Every load is reported as Single here, whereas Unity passes the mode the scene
                // was loaded with.
                try { h(s, LoadSceneMode.Single); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
        internal static void ClearHandlers() => sceneLoaded = null;

        public static int sceneCountInBuildSettings => Engine.buildScenes.Count;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            // An unknown name is ignored here without any message, whereas Unity logs an error
            // that the scene is not in the build settings.
            if (index >= 0) LoadScene(index);
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!Engine.buildScenes.ContainsKey(sceneBuildIndex))
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
            Engine.pendingLoad = (sceneBuildIndex, null);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName)
            => Engine.SceneIndex(sceneName) is int index && index >= 0 ? LoadSceneAsync(index) : null;
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.asyncLoads.Add((sceneBuildIndex, op));
            return op;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
