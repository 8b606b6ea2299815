// Part of the Unity engine stand-in (UnityEngine): builds a prefab from its plain data file (JSON) under Resources.
// The file maps each object's path in the prefab ("" is the root; the order is the children's order) to the
// components it carries, each with the members the prefab sets:
//   { "": { "UIShopComponent": { "Slots": ["Slot0"] } }, "Slot0": { "GameObject": { "tag": "Hole", "active": false }, "UIButton": {} } }
// A member's value: for a GameObject or component, the path of an object in the prefab, or { "load": "Resources path" };
// for another asset, its Resources path, or an object of its members (a blank one of that type); a struct, an
// array of its fields in order; an array or list, an array of its elements; a class, an object of its members.
// The prefab stays a placeholder object: what the file doesn't hold is filled in as Placeholders does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class Prefabs
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(string json, string name)
        {
            GameObject root = new GameObject(name);
            root.asset = true;
            root.placeholder = true;
            JObject file = JObject.Parse(json);
            var added = new List<(Component, JObject)>();
            // The objects, their own tag and activity, and their components first, so that members can refer to any of them.
            foreach (var entry in file)
            {
                GameObject go = root.transform.Find(entry.Key).gameObject;
                foreach (var comp in (JObject)entry.Value)
                {
                    JObject members = (JObject)comp.Value;
                    if (comp.Key == "GameObject")
                    {
                        if (members["active"] != null) go.SetActive((bool)members["active"]);
                        members.Remove("active");
                        Set(go, members, root);
                        continue;
                    }
                    Type type = TypeOf(comp.Key);
                    Component c = typeof(Transform).IsAssignableFrom(type) ? go.AddComponent(type) : go.AddRaw(type);
                    added.Add((c, members));
                }
            }
            foreach (var (c, members) in added)
            {
                Set(c, members, root);
                if (!(c is Transform)) Placeholders.Fill(c, ((IDictionary<string, JToken>)members).Keys);
            }
            return root;
        }

        static Type TypeOf(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            found = Find(name);
            if (found == null)
            {
                // A plugin's assembly loads only once code that uses it runs: load what those assemblies reference.
                foreach (Assembly a in WithComponents())
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                        try { Assembly.Load(r); } catch (IOException) { }
                found = Find(name);
            }
            if (found == null) throw new ArgumentException("No component type " + name);
            return types[name] = found;
        }

        static Type Find(string name)
        {
            Type found = null;
            foreach (Assembly a in WithComponents())
                foreach (Type t in a.GetTypes())
                    if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) found = t;
            return found;
        }

        // The loaded assemblies that can hold components: the engine's and those that reference it.
        static List<Assembly> WithComponents()
        {
            Assembly engine = typeof(Component).Assembly;
            var list = new List<Assembly>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (a == engine || Array.Exists(a.GetReferencedAssemblies(), r => r.Name == engine.GetName().Name)) list.Add(a);
            return list;
        }

        // Sets each named field or property of target.
        static void Set(object target, JObject members, GameObject root)
        {
            foreach (var m in members)
            {
                Type type = target.GetType();
                FieldInfo f = null;
                PropertyInfo p = null;
                for (Type t = type; t != null && f == null && p == null; t = t.BaseType)
                {
                    f = t.GetField(m.Key, Members | BindingFlags.DeclaredOnly);
                    if (f == null) p = t.GetProperty(m.Key, Members | BindingFlags.DeclaredOnly);
                }
                if (f == null && p == null) throw new ArgumentException(type.Name + " has no member " + m.Key);
                Type mt = f != null ? f.FieldType : p.PropertyType;
                object current = f != null ? f.GetValue(target) : p.GetValue(target);
                object value = Value(m.Value, mt, current, root);
                if (f != null) f.SetValue(target, value);
                else p.SetMethod.Invoke(target, new[] { value });
            }
        }

        static object Value(JToken v, Type type, object current, GameObject root)
        {
            if (v.Type == JTokenType.Null) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = v.Type == JTokenType.Object ? (GameObject)Resources.Load((string)v["load"], typeof(GameObject))
                    : root.transform.Find((string)v).gameObject;
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v.Type == JTokenType.String) return Resources.Load((string)v, type);
                Object asset = Placeholders.Asset(type, "");
                Set(asset, (JObject)v, root);
                return asset;
            }
            if (v.Type == JTokenType.Array && (type.IsArray || typeof(IList).IsAssignableFrom(type)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JArray items = (JArray)v;
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object e = Value(items[i], element, null, root);
                    if (type.IsArray) list[i] = e;
                    else list.Add(e);
                }
                return list;
            }
            if (v.Type == JTokenType.Array && type.IsValueType && !type.IsPrimitive)
            {
                object s = Activator.CreateInstance(type);
                FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                for (int i = 0; i < ((JArray)v).Count; i++) fields[i].SetValue(s, v[i].ToObject(fields[i].FieldType));
                return s;
            }
            if (v.Type == JTokenType.Object && type.IsClass && type != typeof(string))
            {
                object o = current ?? Activator.CreateInstance(type, true);
                Set(o, (JObject)v, root);
                return o;
            }
            return v.ToObject(type);
        }
    }
}
