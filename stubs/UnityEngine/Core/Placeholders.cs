// Part of the Unity engine stand-in (UnityEngine): blank placeholders for assets and prefabs that are not written (scenes and art).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Placeholders
    {
        // A blank asset of the asked type; a GameObject is a prefab asset, never in the scene.
        internal static Object Asset(Type type, string name)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                go.asset = true;
                go.placeholder = true;
                return type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object obj;
            if (type == typeof(Texture2D)) obj = new Texture2D(100, 100);
            else if (type == typeof(Sprite)) obj = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
            else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                obj = (Object)Activator.CreateInstance(type, true);
            else obj = (Object)RuntimeHelpers.GetUninitializedObject(type);
            obj.name = name;
            return obj;
        }

        // A blank child of a placeholder object.
        internal static GameObject Child(GameObject parent, string name, int depth)
        {
            GameObject go = new GameObject(name);
            go.fillDepth = depth;
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        // Fills the component's null serialized fields as a prefab would have them: GameObject and
        // component references with blank children named after the field, a blank material, empty
        // arrays, lists and strings. Fields named in kept are left as they are.
        internal static void Fill(Component c, ICollection<string> kept = null)
        {
            GameObject owner = c.gameObject;
            for (Type t = c.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!Serialized(f) || f.GetValue(c) != null || (kept != null && kept.Contains(f.Name))) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) value = Activator.CreateInstance(ft);
                    else if (ft == typeof(Material)) value = new Material { name = f.Name };
                    else if (ft == typeof(GameObject)) value = ChildFor(owner, f.Name);
                    else if (ft == typeof(Transform) || GameObject.CanAdd(ft)) value = ChildFor(owner, f.Name).GetComponent(ft);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }

        // The engine's own bases hold no fields of the game's to fill or copy.
        internal static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        static GameObject ChildFor(GameObject owner, string name)
        {
            foreach (Transform child in owner.transform.children)
                if (child.name == name) return child.gameObject;
            return Child(owner, name, owner.fillDepth + 1);
        }
    }
}
