// Stand-in for Unity's Time, Screen, Input and Debug (UnityEngine): simulated time and input fed by the Engine host; the log goes to standard error.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }

        // Inside FixedUpdate this is the fixed step.
        public static float deltaTime { get { return Engine.inFixed ? Engine.FixedStep : Engine.Step; } }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return Engine.keys.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.touch.HasValue; }
        public static bool anyKeyDown { get { return Engine.keys.Count > 0 || Engine.touch.HasValue; } }
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
        public static int touchCount { get { return Engine.touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !Engine.touch.HasValue) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = Engine.touch.Value, phase = TouchPhase.Began };
        }
    }

    public static class Debug
    {
        // Set by a host that wants a quiet console.
        public static bool Quiet;

        static void Write(string level, object message)
        {
            if (!Quiet) Console.Error.WriteLine("[Unity " + level + "] " + message);
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        internal static void LogException(Exception exception) { Write("Exception", exception); }
        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static int active;
        static int pending = -1;

        // Set by the host: builds the root objects of the scene with that build index.
        public static Action<int> sceneBuilder;

        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }

        // As in Unity, a load asked for during a frame happens at the end of that frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
            if (!Engine.inFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.transform.parent == null && !go.asset && !go.dontDestroyOnLoad) Engine.DestroyNow(go);
            active = index;
            if (sceneBuilder != null) sceneBuilder(index);
        }

        internal static void ResetState()
        {
            active = 0;
            pending = -1;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.Networking
{
    // Only named by a using directive (UIMenu.cs); nothing of it is called.
    public class UnityWebRequest
    {
    }
}

namespace UnityEditor
{
    public static class EditorApplication
    {
        public static bool isPlaying { get; set; }
    }
}
