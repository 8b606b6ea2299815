// Part of the Unity engine stand-in (UnityEngine): Object.Instantiate's copy of an object tree and its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly object Skip = new object();

        // Copies the tree; references into it are remapped to the copies, others kept. The copy is a
        // scene root and wakes up (Awake, OnEnable) if active.
        internal static Dictionary<Object, Object> CloneTree(GameObject src)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            GameObject root = CopyObject(src, null, map, made);
            root.name = src.name + "(Clone)";
            foreach (GameObject s in made)
                for (int i = 0; i < s.components.Count; i++)
                    if (map.ContainsKey(s.components[i]))
                        CopyFields(s.components[i], map[s.components[i]], s.components[i].GetType(), map, 0);
            if (root.activeInHierarchy) Engine.ActivateTree(root);
            return map;
        }

        static GameObject CopyObject(GameObject s, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject d = new GameObject(s.name);
            d.tag = s.tag;
            d.layer = s.layer;
            d.placeholder = s.placeholder;
            d.fillDepth = s.fillDepth;
            d.activeSelfFlag = s.activeSelfFlag;
            if (s.transform.GetType() != typeof(Transform)) d.ReplaceTransform(s.transform.GetType());
            Transform st = s.transform, dt = d.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            if (parent != null)
            {
                dt.parentT = parent;
                parent.children.Add(dt);
            }
            map[s] = d;
            map[st] = dt;
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component dc = d.AddRaw(c.GetType());
                if (c is Behaviour) ((Behaviour)dc).enabledFlag = ((Behaviour)c).enabledFlag;
                map[c] = dc;
            }
            made.Add(s);
            foreach (Transform child in st.children.ToArray()) CopyObject(child.gameObject, dt, map, made);
            return d;
        }

        // Value fields, Object references (remapped), arrays and lists (new, elements remapped or copied) and
        // [Serializable] classes (copied); delegates, readonly and other runtime objects keep the new instance's value.
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; !Placeholders.IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    // This stub copies every instance field of the component's own classes,
                    // including private ones without [SerializeField], unless the field is
                    // readonly, [NonSerialized] or a delegate. Unity's Instantiate carries over
                    // only serialized fields.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = Copy(f.GetValue(src), map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object) return Remap(v, map);
            Type type = v.GetType();
            if (v is Array)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Element(a.GetValue(i), map, depth), i);
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) n.Add(Element(e, map, depth));
                return n;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && depth < 5 && (type.Namespace == null || !type.Namespace.StartsWith("System")))
            {
                object n = RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields))
                    {
                        object fv = typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : Copy(f.GetValue(v), map, depth + 1);
                        f.SetValue(n, fv == Skip ? null : fv);
                    }
                return n;
            }
            return Skip;
        }

        // An array or list element: an Object remapped, a [Serializable] class copied, anything else kept.
        static object Element(object e, Dictionary<Object, Object> map, int depth)
        {
            object c = Copy(e, map, depth + 1);
            return c == Skip ? e : c;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object m;
            return o != null && map.TryGetValue(o, out m) ? m : v;
        }
    }
}
