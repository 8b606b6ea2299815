using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// One instance per type for the SDK's helpers: one already in the scene, or else a new object
    /// that survives scene loads.
    /// </summary>
    public class SGSingleton<T> : MonoBehaviour where T : SGSingleton<T>
    {
        static T mInstance;

        public static T Get
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = FindObjectOfType(typeof(T)) as T;
                    if (mInstance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        mInstance = go.AddComponent<T>();
                    }
                }
                return mInstance;
            }
        }
    }
}
