// Plays Unity's part for the game: builds each scene's root objects, runs the frame loop, clicks buttons, drags objects and slides sliders by name as NGUI would, and hears the sounds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Stubs
{
    public static class Host
    {
        static DataServer server;
        static AQYServer aqy;
        static bool running;
        static Action pending;
        static List<Type> screenTypes;
        static readonly List<string> sounds = new List<string>();

        // The data server stand-in, while one runs.
        public static DataServer Server { get { return server; } }

        // The AQY open API stand-in, while the data server runs.
        public static AQYServer AQY { get { return aqy; } }

        // A fresh engine, the data server (when server is true) with GAME_DATA_URL set to it and the AQY
        // open API stand-in with AQY_API_URL, the device
        // online or not (UNITY_INTERNET_REACHABLE), and scene 0 loaded.
        public static void Start(bool online = true, bool server = true)
        {
            Stop();
            Engine.Reset();
            Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", online ? null : "0");
            if (server)
            {
                Host.server = new DataServer(Path.Combine(AppContext.BaseDirectory, "Resources", "GameData"));
                Host.server.Start();
                Environment.SetEnvironmentVariable("GAME_DATA_URL", Host.server.Url);
                aqy = new AQYServer(Path.Combine(AppContext.BaseDirectory, "Resources", "GameData"), Host.server);
                aqy.Start();
                Environment.SetEnvironmentVariable("AQY_API_URL", aqy.Url);
            }
            pending = null;
            sounds.Clear();
            Engine.Frame -= OnFrame;
            Engine.Frame += OnFrame;
            AudioSource.Started -= OnSound;
            AudioSource.Started += OnSound;
            SceneManager.sceneBuilder = BuildScene;
            running = true;
            SceneManager.LoadScene(0);
        }

        // Quits the game (OnApplicationQuit) and stops the data server; nothing if not started.
        public static void Stop()
        {
            if (!running) return;
            running = false;
            Engine.Quit();
            Engine.Frame -= OnFrame;
            AudioSource.Started -= OnSound;
            SceneManager.sceneBuilder = null;
            if (server != null)
            {
                server.Dispose();
                server = null;
                Environment.SetEnvironmentVariable("GAME_DATA_URL", null);
            }
            if (aqy != null)
            {
                aqy.Dispose();
                aqy = null;
                Environment.SetEnvironmentVariable("AQY_API_URL", null);
            }
        }

        // Scenes 0 and 1: the splash with one blank group; scene 2: the LobbyStart object.
        static void BuildScene(int index)
        {
            if (index <= 1)
            {
                GameObject root = new GameObject("InGameSplash");
                GameObject group = new GameObject("Splash");
                group.transform.SetParent(root.transform);
                root.AddComponent<InGameSplash>().splashGroups = new[] { group.AddComponent<CanvasGroup>() };
            }
            else if (index == 2)
            {
                new GameObject("LobbyStart").AddComponent<LobbyStart>();
            }
            else
            {
                Debug.LogError("No scene " + index);
            }
        }

        static void OnFrame()
        {
            if (pending != null)
            {
                Action action = pending;
                pending = null;
                action();
            }
        }

        static void Click(GameObject go)
        {
            UnityEngine.UI.Button button = Own<UnityEngine.UI.Button>(go);
            if (button != null)
            {
                button.onClick.Invoke();
                return;
            }
            UICamera.Tap(go);
        }

        // A sound the device's speaker lets out: a muted one plays at volume 0, and a nameless clip is the
        // placeholder for an empty path, where Unity would load none.
        static void OnSound(AudioSource source)
        {
            if (source.volume > 0f && !string.IsNullOrEmpty(source.clip.name)) sounds.Add(source.clip.name);
        }

        // The clip names started since the last call, oldest first.
        public static List<string> Sounds()
        {
            var started = new List<string>(sounds);
            sounds.Clear();
            return started;
        }

        // Clicks the active object of that name in the next frame, preferring one with a button or toggle
        // (names as in Find). False if there is none.
        public static bool Press(string name)
        {
            GameObject found = Find(name, IsButton);
            if (found == null) return false;
            pending = () => Click(found);
            Engine.Tick();
            return true;
        }

        // Drags the drag item of that name onto the object of that name (names as in Find, the target looked up
        // once the drag is under way), in the next frame, as NGUI delivers a touch that moves from one to the
        // other and lets go there. False if either is missing.
        public static bool Drag(string item, string onto)
        {
            GameObject go = Find(item, x => Own<UIDragDropItem>(x) != null);
            if (go == null) return false;
            bool found = true;
            pending = () => UICamera.Drag(go, () =>
            {
                GameObject surface = Find(onto, x => true);
                found = surface != null;
                return surface;
            });
            Engine.Tick();
            return found;
        }

        // Drags the thumb of the slider of that name (names as in Find) to value (0..1), in the next frame,
        // as NGUI delivers it. False if there is none.
        public static bool Slide(string name, float value)
        {
            GameObject go = Find(name, x => Own<UISlider>(x) != null);
            if (go == null) return false;
            pending = () => UICamera.Slide(Own<UISlider>(go), value);
            Engine.Tick();
            return true;
        }

        static bool IsButton(GameObject go)
        {
            return Own<UIButton>(go) != null || Own<UIToggle>(go) != null || Own<UnityEngine.UI.Button>(go) != null;
        }

        // The active object of that name that fits, in the newest screen, else GameObject.Find's.
        // "Screen/Name" looks in that screen only; "Name#n" takes the n-th (from 1) of the same-named
        // ones that fit, in the order Screen() lists them.
        static GameObject Find(string name, Func<GameObject, bool> fits)
        {
            string screen = null;
            int slash = name.IndexOf('/');
            if (slash >= 0)
            {
                screen = name.Substring(0, slash);
                name = name.Substring(slash + 1);
            }
            int nth = 0;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
            GameObject found = null;
            int seen = 0;
            List<GameObject> screens = Screens();
            foreach (GameObject s in screens)
                if (screen == null || s.name == screen)
                    foreach (GameObject go in Subtree(s))
                        if (go.name == name && go.activeInHierarchy && fits(go)
                            && (nth <= 0 || (ScreenOf(go, screens) == s && ++seen <= nth)))
                            found = go;
            if (nth > 0 && seen < nth) return null;
            if (found == null && screen == null) found = GameObject.Find(name);
            return found;
        }

        public static void Back()
        {
            Engine.PressKey(KeyCode.Escape);
            Engine.Tick();
        }

        public static void Wait(float seconds)
        {
            Engine.Run(seconds);
        }

        // One line per visible screen with its visible labels' texts, then a line naming its visible buttons
        // and the picture each shows, and its sliders with their values.
        public static string Screen()
        {
            List<GameObject> screens = Screens();
            var text = new StringBuilder();
            foreach (GameObject s in screens)
            {
                var labels = new List<string>();
                var buttons = new List<string>();
                foreach (GameObject go in Subtree(s))
                {
                    if (!go.activeInHierarchy || ScreenOf(go, screens) != s) continue;
                    UILabel label = Own<UILabel>(go);
                    if (label != null && !string.IsNullOrEmpty(label.text))
                        labels.Add("\"" + label.text.Replace("\n", "\\n") + "\"");
                    if (go != s && IsButton(go)) buttons.Add(go.name + Picture(go));
                    UISlider slider = Own<UISlider>(go);
                    if (slider != null) buttons.Add(go.name + "(" + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + ")");
                }
                text.Append(s.name).Append(':');
                foreach (string l in labels) text.Append(' ').Append(l);
                text.AppendLine();
                if (buttons.Count > 0) text.Append("  buttons: ").AppendLine(string.Join(" ", buttons));
            }
            return text.ToString();
        }

        // "[name]" of the sprite or texture the object's own widget (or uGUI Image) shows, if any; a button
        // shows its state on its tween target.
        internal static string Picture(GameObject go)
        {
            UIButton button = Own<UIButton>(go);
            if (button != null && button.tweenTarget != null) go = button.tweenTarget;
            UISprite sprite = Own<UISprite>(go);
            UITexture texture = Own<UITexture>(go);
            UnityEngine.UI.Image image = Own<UnityEngine.UI.Image>(go);
            string name = sprite != null ? sprite.spriteName
                : texture != null && texture.mainTexture != null ? texture.mainTexture.name
                : image != null && image.sprite != null ? image.sprite.name : null;
            return string.IsNullOrEmpty(name) ? "" : "[" + name + "]";
        }

        // The active screens (UIBase/SGUIBase screens and the splash): the UI root's children in order, then the rest.
        static List<GameObject> Screens()
        {
            if (screenTypes == null)
            {
                screenTypes = new List<Type> { typeof(InGameSplash) };
                foreach (Type t in typeof(UIStart).Assembly.GetTypes())
                    if (!t.IsAbstract && !t.ContainsGenericParameters && IsScreen(t)) screenTypes.Add(t);
            }
            var found = new List<GameObject>();
            foreach (Type t in screenTypes)
            {
                Component c = Object.FindObjectOfType(t) as Component;
                if (c != null && !found.Contains(c.gameObject)) found.Add(c.gameObject);
            }
            var ordered = new List<GameObject>();
            UI2D root = Object.FindObjectOfType(typeof(UI2D)) as UI2D;
            if (root != null)
                foreach (Transform child in root.transform)
                    if (found.Contains(child.gameObject)) ordered.Add(child.gameObject);
            foreach (GameObject go in found)
                if (!ordered.Contains(go)) ordered.Add(go);
            return ordered;
        }

        static bool IsScreen(Type t)
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && (b.GetGenericTypeDefinition() == typeof(UIBase<>) || b.GetGenericTypeDefinition() == typeof(RENNOTIA.SGUIBase<>)))
                    return true;
            return false;
        }

        // The nearest screen at or above go.
        static GameObject ScreenOf(GameObject go, List<GameObject> screens)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (screens.Contains(t.gameObject)) return t.gameObject;
            return null;
        }

        static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform) list.Add(child.gameObject);
            return list;
        }

        // The object's own T, without adding one (GetComponent adds a missing one on a placeholder).
        static T Own<T>(GameObject go) where T : Component
        {
            foreach (T c in go.GetComponentsInChildren<T>(true))
                if (c.gameObject == go) return c;
            return null;
        }
    }
}
