// Stand-in for the Unity player loop (UnityEngine): the host drives simulated frames with Engine.Tick / Engine.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // 50 frames a second: each frame runs one FixedUpdate, so a key read there counts once.
        public static float Step = 0.02f;
        internal const float FixedStep = 0.02f;
        public static bool QuitRequested;
        // Raised once per frame after the Updates and coroutines (tweens may use it).
        public static event Action Frame;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Animator> animators = new List<Animator>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static double now;
        internal static int frameCount;
        internal static bool inFrame, inFixed;
        static double fixedAcc;

        // Input: what the host fed since the last frame, and what this frame sees.
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector2? pendingTouch;
        internal static Vector2? touch;
        internal static Vector3 mousePosition;

        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public double time;
            public float rate;
            public bool cancelled;
        }

        // One frame, in Unity's order.
        public static void Tick()
        {
            inFrame = true;
            frameCount++;
            // In this stub, time advances by exactly Step each frame, whatever real time has
            // passed. In Unity, each frame's delta follows the wall clock.
            now += Step;
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            touch = pendingTouch;
            pendingTouch = null;
            if (touch.HasValue) mousePosition = touch.Value;

            RunStarts();
            RunInvokes();
            for (fixedAcc += Step; fixedAcc >= FixedStep - 1e-6; fixedAcc -= FixedStep)
            {
                inFixed = true;
                CallAll("FixedUpdate");
                inFixed = false;
            }
            RunStarts();
            CallAll("Update");
            RunCoroutines(false);
            foreach (Animator a in animators.ToArray())
                if (!a.Advance()) animators.Remove(a);
            CallAll("LateUpdate");
            if (Frame != null)
                foreach (Action handler in Frame.GetInvocationList())
                {
                    try { handler(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            RunCoroutines(true);
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            coroutines.RemoveAll(c => c.done);
            SceneManagement.SceneManager.LoadPending();
            keys.Clear();
            touch = null;
            inFrame = false;
        }

        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end) Tick();
        }

        // Destroys every object (DontDestroyOnLoad ones and loaded prefabs too) and clears all state.
        public static void Reset()
        {
            inFrame = false;
            // OnDestroy code may make new objects; a few rounds take those too, then the rest go quietly.
            for (int round = 0; round < 5 && objects.Count > 0; round++)
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parentT == null) DestroyNow(go);
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            animators.Clear();
            invokes.Clear();
            pendingKeys.Clear();
            keys.Clear();
            pendingTouch = touch = null;
            mousePosition = Vector3.zero;
            now = 0;
            frameCount = 0;
            fixedAcc = 0;
            QuitRequested = false;
            Application.lastOpenedURL = null;
            SceneManagement.SceneManager.ResetState();
            Resources.ClearCache();
            PlayerPrefs.Forget();
        }

        // Input.GetKeyUp(key) (and anyKeyDown) is true during the next frame.
        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

        // One touch that begins (and, as a mouse click, ends) in the next frame.
        public static void Touch(Vector2 pos) { pendingTouch = pos; }

        public static void Pause(bool paused)
        {
            if (paused) { CallAll("OnApplicationFocus", false); CallAll("OnApplicationPause", true); }
            else { CallAll("OnApplicationPause", false); CallAll("OnApplicationFocus", true); }
        }

        /// <summary>
        /// This stub sends only OnApplicationQuit; objects are destroyed only by Reset. When the
        /// player quits, Unity goes on to disable and destroy the scene's objects, which raises
        /// OnDisable and OnDestroy.
        /// </summary>
        public static void Quit() { CallAll("OnApplicationQuit"); }

        // ---- objects and lifecycle ----

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
            return list;
        }

        // Applies a change and raises Awake/OnEnable or OnDisable where active-in-hierarchy flipped.
        internal static void ChangeActivation(GameObject root, Action change)
        {
            List<GameObject> sub = Subtree(root);
            bool[] was = new bool[sub.Count];
            for (int i = 0; i < sub.Count; i++) was[i] = sub[i].activeInHierarchy;
            change();
            for (int i = 0; i < sub.Count; i++)
            {
                bool active = sub[i].activeInHierarchy;
                if (active && !was[i]) Activate(sub[i], null);
                else if (!active && was[i]) Deactivate(sub[i]);
            }
        }

        internal static void ActivateTree(GameObject root)
        {
            foreach (GameObject go in Subtree(root)) Activate(go, null);
        }

        internal static void Activate(GameObject go, Component only)
        {
            foreach (Component c in only != null ? new[] { only } : go.components.ToArray())
            {
                if (c is Animator && !c.destroyed && go.activeInHierarchy) ((Animator)c).Running(((Animator)c).enabled);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.destroyed && go.activeInHierarchy) Enable(mb);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Animator) ((Animator)c).Running(false);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                Disable(mb);
                StopCoroutines(mb);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.enableCalled) return;
            mb.enableCalled = true;
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> sub = Subtree(go);
                foreach (GameObject g in sub)
                    if (g.activeInHierarchy) Deactivate(g);
                foreach (GameObject g in sub)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Call(c, "OnDestroy");
                var gone = new HashSet<GameObject>(sub, ReferenceEqualityComparer.Instance);
                foreach (GameObject g in sub)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) Forget(c);
                }
                objects.RemoveAll(gone.Contains);
                if (go.transform.parentT != null) go.transform.parentT.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                Forget(comp);
                comp.gameObject.components.RemoveAll(x => ReferenceEquals(x, comp));
                return;
            }
            obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            StopCoroutines(mb);
            CancelInvoke(mb, null);
        }

        // ---- calling methods by name ----

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length == argc && !m.ContainsGenericParameters) { found = m; break; }
            methods[key] = found;
            return found;
        }

        // Calls target.name(args) if declared; an exception is logged, as Unity does. False if there is no such method.
        internal static bool Call(object target, string name, params object[] args)
        {
            if (args == null) args = new object[0];
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                IEnumerator routine = m.Invoke(target, args) as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                if (routine != null && mb != null) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.awoken && go.activeInHierarchy) yield return mb;
                }
            }
        }

        static void CallAll(string name, params object[] args)
        {
            bool frameMethod = args.Length == 0 && name.EndsWith("Update");
            foreach (MonoBehaviour mb in Live())
            {
                if (frameMethod && !(mb.enabled && mb.started)) continue;
                Call(mb, name, args);
            }
        }

        // Start runs once, before the first Update (or FixedUpdate) of an enabled behaviour.
        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour mb in Live())
                {
                    if (mb.started || !mb.enabled) continue;
                    mb.started = any = true;
                    Call(mb, "Start");
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            object current;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                current = c.routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            if (c.done) return;
            c.waitFrame = frameCount;
            IEnumerator nested = current as IEnumerator;
            if (nested != null) current = StartCoroutine(c.owner, nested);
            WaitForSeconds seconds = current as WaitForSeconds;
            if (seconds != null) c.waitUntil = now + seconds.seconds;
            c.wait = current;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.done) return false;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return false; }
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || frameCount <= c.waitFrame) return false;
            if (w is WaitForSeconds) return now >= c.waitUntil - 1e-6;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) { ((WWW)w).WaitBriefly(); return ((WWW)w).isDone; }
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (Ready(c, endOfFrame)) Advance(c);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, time = now + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (ReferenceEquals(e.target, target) && (method == null || e.method == method)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (!e.cancelled && ReferenceEquals(e.target, target) && e.method == method) return true;
            return false;
        }

        // Due invokes in time order; one on an inactive object is skipped (a repeating one keeps its schedule).
        static void RunInvokes()
        {
            List<InvokeEntry> due = invokes.FindAll(e => !e.cancelled && e.time <= now + 1e-6);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (InvokeEntry e in due)
            {
                if (e.cancelled) continue;
                if (e.target.destroyed) { e.cancelled = true; continue; }
                if (e.rate > 0f) e.time += e.rate;
                else e.cancelled = true;
                if (!e.target.gameObject.activeInHierarchy) continue;
                if (!Call(e.target, e.method))
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
            }
            invokes.RemoveAll(e => e.cancelled);
        }
    }
}
