using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// The SDK's screens, one instance per type, made on first use of Get from the prefab named
    /// after the type, e.g. "Prefab/UI/SGShare". A hidden screen is kept for the next show.
    /// </summary>
    public class SGUIBase<T> : MonoBehaviour where T : SGUIBase<T>
    {
        const string PREFAB_PATH = "Prefab/UI/";

        static T mInstance;

        public static T Get
        {
            get
            {
                if (mInstance == null)
                {
                    // An instance already in the scene is reused before any prefab is loaded.
                    mInstance = FindObjectOfType(typeof(T)) as T;
                    if (mInstance == null)
                    {
                        string key = typeof(T).Name;
                        GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH + key);
                        if (prefab)
                        {
                            GameObject go = Instantiate(prefab);
                            mInstance = go.GetComponent<T>();
                            if (mInstance == null)
                            {
                                mInstance = go.AddComponent<T>();
                            }
                            go.name = key;
                            mInstance.InitComponent();
                        }
                        else
                        {
                            // Get returns null here, so callers of Get or Visible = true need the
                            // prefab.
                            Debug.Log("There is no prefab " + key);
                        }
                    }
                }
                return mInstance;
            }
        }

        public static bool Visible
        {
            get
            {
                return mInstance != null && mInstance.gameObject.activeInHierarchy;
            }
            set
            {
                if (mInstance)
                {
                    mInstance.gameObject.SetActive(value);
                    if (value)
                    {
                        mInstance.OnShow();
                    }
                    else
                    {
                        mInstance.OnHide();
                    }
                }
                else if (value)
                {
                    Get.OnShow();
                }
                if (value)
                {
                    SGSingleton<SGEye>.Get.LogScreen(typeof(T).Name);
                }
            }
        }

        //初始化组件，只执行一次
        protected virtual void InitComponent()
        {
        }

        //显示
        protected virtual void OnShow()
        {
        }

        //隐藏
        protected virtual void OnHide()
        {
        }
    }
}
