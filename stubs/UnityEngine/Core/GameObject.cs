// Stand-in for Unity's GameObject (UnityEngine): name, tag, layer, activation, components; placeholder objects add what callers ask for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool asset;              // a loaded prefab: never in the scene
        internal bool placeholder;        // made from a missing prefab (see Resources)
        internal int fillDepth;
        internal bool dontDestroyOnLoad;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfFlag; } }

        // Active here and up the chain, and in the scene (a prefab asset is never active in hierarchy).
        public bool activeInHierarchy { get { return ActiveChain && !transform.root.gameObject.asset && !destroyed; } }

        internal bool ActiveChain
        {
            get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.ActiveChain); }
        }

        internal bool IsPlaceholder
        {
            get { return placeholder || (transform.parent != null && transform.parent.gameObject.IsPlaceholder); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag || destroyed) return;
            Engine.ChangeActivation(this, () => activeSelfFlag = value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform)) ReplaceTransform(type);
                return transform;
            }
            Component c = AddRaw(type);
            if (IsPlaceholder && fillDepth < 6) Placeholders.Fill(c);
            if (activeInHierarchy) Engine.Activate(this, c);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Unity swaps the Transform for a RectTransform when one is added.
        internal void ReplaceTransform(Type type)
        {
            Transform old = transform;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.gameObject = this;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.parentT = old.parentT;
            t.children.AddRange(old.children);
            foreach (Transform child in t.children) child.parentT = t;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = t;
            components[0] = t;
            old.destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        // On a placeholder object a missing concrete component is added, as the prefab would have had it.
        public Component GetComponent(Type type)
        {
            if (destroyed) return null;
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // Unity's GetComponent never adds anything and returns null for a missing component;
            // this stub adds a missing concrete component to a placeholder object.
            if (IsPlaceholder && CanAdd(type)) return AddComponent(type);
            return null;
        }

        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        public T GetComponentInChildren<T>()
        {
            if (destroyed) return default(T);
            foreach (Component c in Collect(typeof(T), false))
                return (T)(object)c;
            // Unity returns null here; this stub adds the component to a placeholder object itself
            // rather than to a child.
            if (IsPlaceholder && CanAdd(typeof(T))) return (T)(object)AddComponent(typeof(T));
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> found = destroyed ? new List<Component>() : Collect(typeof(T), includeInactive);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        List<Component> Collect(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.ActiveChain) continue;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        // Calls the named method on every MonoBehaviour of this object; none is fine (NGUI's events need no receiver).
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, methodName, value == null ? null : new object[] { value });
        }

        // An active scene object by name.
        public static GameObject Find(string name)
        {
            // A name containing '/' is compared whole here, whereas Unity's GameObject.Find treats
            // it as a path down the hierarchy.
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
