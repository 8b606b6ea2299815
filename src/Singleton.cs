/*
 * Gives each MonoBehaviour subclass one instance, found or created on first use. Get first
 * searches the scene, then tries a Resources prefab at Prefab/Singleton/ plus the type's full
 * name, and finally makes a bare GameObject. Visible shows or hides that instance through OnShow
 * or OnHide, and creates it only when asked to show.
 */
using UnityEngine;

/// <summary>
/// 单例模板类，inherit from NGUI
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    static T mInstance = null;
    static string mPrefabPath = "Prefab/Singleton/";

    public static T Get
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(T)) as T;
                if (mInstance == null)
                {
                    // 由于所有单例都直接继承自Singleton<T>,所以这里Path配置能同通用.
                    string lName = typeof(T).ToString();

                    GameObject lGameObj = null;
                    if (!string.IsNullOrEmpty(lName))
                    {
                        // typeof(T).ToString() includes any namespace, so the prefab path and the
                        // object name include it too.
                        GameObject lPrefab = Resources.Load<GameObject>(mPrefabPath + lName);
                        if (lPrefab)
                        {
                            lGameObj = GameObject.Instantiate(lPrefab);
                            mInstance = lGameObj.GetComponent<T>();
                        }
                    }

                    // Also reached when the prefab is missing. A prefab without a T component
                    // keeps its instantiated object, and T is added to it below.
                    if (lGameObj == null)
                    {
                        lGameObj = new GameObject();
                    }

                    // 优先查找是否能够得到已创建的组件
                    if (mInstance == null)
                    {
                        mInstance = lGameObj.AddComponent<T>();
                    }

                    lGameObj.name = lName;
                    // OnInit runs only for instances created here; an instance found already in
                    // the scene skips it.
                    mInstance.OnInit();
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

            if (mInstance)		// 只检测实例，不检测get是因为get时若不存在则会实例化，浪费
            {
                mInstance.gameObject.SetActive(value);
                if (value)
                    mInstance.OnShow();
                else
                    mInstance.OnHide();
            }
            else if (value == true)
            {
                // Creating through Get here does not call SetActive, so the new object keeps
                // whatever active state it was built with.
                Singleton<T>.Get.OnShow();
            }
        }
    }

    protected virtual void Destroy()
    {
        if (mInstance)
        {
            // Destroys only the component and leaves its GameObject in the scene.
            Object.Destroy(mInstance);
        }
    }

    /// <summary>
    /// 系统初始化
    /// </summary>
    protected virtual void OnInit()
    {
    }

    /// <summary>
    /// 激活调用事件
    /// </summary>
    protected virtual void OnShow()
    {
    }

    /// <summary>
    /// 隐藏调用事件
    /// </summary>
    protected virtual void OnHide()
    {
    }
}
