// Stand-in for Unity's Application and PlayerPrefs (UnityEngine): device settings come from environment variables; prefs persist as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        // The last url OpenURL was asked to open (for the host and tests).
        public static string lastOpenedURL;

        // UNITY_PERSISTENT_DATA_PATH, else a "persistent" folder in the system temp folder.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// This stub always gives false, whereas Unity gives true when the code runs inside the
        /// Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        // Reachable unless UNITY_INTERNET_REACHABLE is "0".
        public static NetworkReachability internetReachability
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_INTERNET_REACHABLE") == "0"
                    ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        // UNITY_SYSTEM_LANGUAGE (a SystemLanguage name), else English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                string name = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                return Enum.TryParse(name, true, out lang) ? lang : SystemLanguage.English;
            }
        }

        public static void OpenURL(string url)
        {
            // This stub only records and logs the URL. Unity hands the URL to the system to open
            // it.
            lastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }

        // The host ends when it sees Engine.QuitRequested.
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (values == null || loadedFrom != file)
                {
                    values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                    loadedFrom = file;
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is long ? (int)(long)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        /// <summary>
        /// In this stub, every SetInt, SetString and DeleteKey writes the file at once. Unity keeps
        /// the changes in memory until Save is called or the player quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }

        public static void SetString(string key, string value) { Values[key] = value; Save(); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }

        // Drops the loaded copy; the next access reads the file again.
        internal static void Forget() { values = null; }
    }
}
