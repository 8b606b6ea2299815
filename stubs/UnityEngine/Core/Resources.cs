// Stand-in for Unity's Resources (UnityEngine): text files under <output>/Resources are TextAssets; any other missing asset is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // A prefab (a GameObject or a component of one) is built from its data file when it has one.
        public static Object Load(string path, Type type)
        {
            bool prefab = type == typeof(GameObject) || (type != null && typeof(Component).IsAssignableFrom(type))
                || ((type == null || type == typeof(Object)) && Guess(path) == typeof(GameObject));
            if (!prefab && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
            {
                TextAsset text = LoadText(path);
                if (text != null || type == typeof(TextAsset)) return text;
            }
            if (type == null || type == typeof(Object)) type = Guess(path);
            string key = type.FullName + ":" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && found) return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            TextAsset data = prefab ? LoadText(path) : null;
            // A missing asset gives a placeholder here, whereas Unity's Resources.Load returns
            // null.
            if (data == null) found = Placeholders.Asset(type, name);
            else
            {
                GameObject go = Prefabs.Build(data.text, name);
                found = type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (found != null) cache[key] = found;
            return found;
        }

        // What an untyped load of a missing asset stands for, by folder.
        static Type Guess(string path)
        {
            if (path.StartsWith("Prefab/") || path.Contains("/Prefab/") || path.StartsWith("Mesh/")) return typeof(GameObject);
            if (path.StartsWith("Audio/")) return typeof(AudioClip);
            return typeof(Texture2D);
        }

        // "X" matches X itself or X.<any extension>, as Unity drops the extension.
        static TextAsset LoadText(string path)
        {
            string key = "text:" + path;
            Object found;
            if (cache.TryGetValue(key, out found)) return (TextAsset)found;
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            string file = null;
            if (File.Exists(full)) file = full;
            else if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) { file = f; break; }
            if (file == null) return null;
            TextAsset text = ReadText(file);
            cache[key] = text;
            return text;
        }

        static TextAsset ReadText(string file)
        {
            TextAsset text = new TextAsset(File.ReadAllText(file));
            text.name = Path.GetFileNameWithoutExtension(file);
            return text;
        }

        // Every text file in the folder and its subfolders; other asset types are not stored.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files) list.Add(ReadText(f) as T);
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync(string path)
        {
            // The asset is loaded synchronously before the request is returned, unlike Unity's
            // background load.
            return new ResourceRequest { loaded = Load(path), readyFrame = Engine.frameCount + 1 };
        }

        /// <summary>
        /// Nothing is unloaded and the cache is kept, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { readyFrame = Engine.frameCount + 1 }; }

        internal static void ClearCache() { cache.Clear(); }
    }
}
