// Stand-in for Unity's Object, ScriptableObject, TextAsset and SerializeField (UnityEngine): a destroyed object compares equal to null.
using System;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : m_name; }
            set { Component c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else m_name = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && IsNull(this)); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Takes effect at the end of the frame, as in Unity.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject go = original as GameObject;
            if (go == null && comp == null)
            {
                // Objects other than GameObjects and components are copied field by field, so
                // reference fields stay shared with the original, unlike Unity's serialized copy.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = Cloner.CloneTree(go ?? comp.gameObject);
            return map[original];
        }

        // Active components in the scene only, never assets.
        public static Object FindObjectOfType(Type type)
        {
            // Only components are searched, whereas Unity's FindObjectOfType also finds loaded
            // objects of other types, such as a ScriptableObject.
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        readonly string m_text;

        internal TextAsset(string text) { m_text = text; }

        public string text { get { return m_text; } }
    }

    // Unity's carries no usage limit (the game puts it on enums too).
    public sealed class SerializeField : Attribute
    {
    }
}
