/*
 * Base class for NGUI screens where each screen type has one lazily created instance. Get finds
 * that instance in the scene or builds it from a prefab named after the type, then runs default
 * text, component and data setup in that order. Visible turns the object on or off and fires
 * OnShow or OnHide. By default, hiding destroys the instance, so the next Get rebuilds it from the
 * prefab. InitDefaultText replaces label texts that hold numeric text IDs with the matching table
 * text.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBase<T> : MonoBehaviour, IUIBase
    where T : UIBase<T>
{
    private const string PREFAB_PATH = "Prefab/UI/";

    /// <summary>
    /// Each closed type such as UIBase&lt;UIFinish&gt; has its own static field, so every screen
    /// subclass keeps its own instance.
    /// </summary>
    private static T mInstance;

    /// <summary>
    /// Stores the text ID found on each label, because the label's numeric text is overwritten and
    /// a later call needs the ID to set the text again.
    /// </summary>
    private Dictionary<UILabel, int> mLabelTextID = new Dictionary<UILabel, int>();

    /// <summary>
    /// When true, OnHide destroys the screen object and clears the instance.
    /// </summary>
    protected bool DestroyWhenHide = true;
    protected bool StopVoiceWhenHide = false;

    //提供一个对象
    public static T Get
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(T)) as T;
                if (mInstance == null)
                {
                    string key = typeof(T).ToString();
                    GameObject screen = null;
                    GameObject prefab = null;
                    // The preloaded prefab dictionary keyed by type name is checked first; if it
                    // has no entry, Resources is used, for example "Prefab/UI/UIFinish".
                    if (Singleton<ResourceMgr>.Get.DUIPrefab.ContainsKey(key))
                    {
                        prefab = Singleton<ResourceMgr>.Get.DUIPrefab[key];
                    }
                    else
                    {
                        prefab = Resources.Load<GameObject>(PREFAB_PATH + key);
                    }
                    if (prefab)
                    {
                        // The UI2D root is made visible first, because the new screen is parented
                        // under its transform.
                        if (!Singleton<UI2D>.Visible)
                        {
                            Singleton<UI2D>.Visible = true;
                        }
                        screen = Instantiate(prefab);
                        screen.transform.parent = Singleton<UI2D>.Get.transform;
                        screen.transform.localScale = Vector3.one;
                        screen.transform.localPosition = Vector3.zero;
                        // The component already on the prefab root is used; if the prefab has
                        // none, one is added.
                        mInstance = screen.GetComponent<T>();
                        if (mInstance == null)
                        {
                            mInstance = screen.AddComponent<T>();
                        }
                        screen.name = typeof(T).ToString();
                        mInstance.InitDefaultText(screen);
                        mInstance.InitComponent();
                        mInstance.InitData();
                    }
                    else
                    {
                        // No prefab means mInstance stays null and Get returns null.
                        Debug.Log("There is no prefab " + key);
                    }
                }
            }
            return mInstance;
        }
    }

    //是否是显示的状态
    public static bool Visible
    {
        get
        {
            // Returns false when no instance exists and never creates one.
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
            else if(value)
            {
                // Showing with no instance creates one through Get and calls OnShow; hiding with
                // no instance does nothing.
                Get.OnShow();
            }
            if (value)
            {
                // Logs the screen name on every show, including when it was already visible.
                Statistic.Get.LogScreen(typeof(T).ToString());
            }
        }
    }

    public string Name
    {
        get
        {
            return typeof(T).ToString();
        }
    }

    public void Close()
    {
        Visible = false;
    }

    //销毁游戏对象
    protected virtual void Destroy()
    {
        if (mInstance)
        {
            Destroy(mInstance.gameObject);
        }
        mInstance = null;
    }

    //初始化，只执行一次
    protected virtual void OnInit()
    {
    }

    //显示
    protected virtual void OnShow()
    {
    }

    //隐藏
    protected virtual void OnHide()
    {
        // Any voice is stopped before the optional destroy below.
        if (StopVoiceWhenHide)
        {
            Singleton<AudioMgr>.Get.StopVoice();
        }
        if (DestroyWhenHide)
        {
            Destroy();
        }
    }

    //添加回调
    public void SetCallback(string path, EventDelegate.Callback callback)
    {
        // The path is relative to this screen's transform and uses slashes for nested children.
        Transform child = this.transform.Find(path);
        if (child != null)
        {
            UIButton button = child.gameObject.GetComponent<UIButton>();
            if (button)
            {
                // Callbacks are added, not replaced, so calling this twice for the same path runs
                // the callback twice.
                button.onClick.Add(new EventDelegate(callback));
            }
            else
            {
                Debug.Log("Can not find component UIButton in " + path);
            }
        }
        else
        {
            Debug.Log("Can not find path " + path);
        }
    }

    //初始化组件，只执行一次
    protected virtual void InitComponent()
    {
    }

    //初始化数据，只执行一次
    protected virtual void InitData()
    {
    }

    //根据配表初始化文本
    protected virtual void InitText()
    {
    }

    public void InitDefaultText(GameObject root)
    {
        UILabel[] labels = root.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            // A label is treated as a text ID only when its text parses as an int that the table
            // knows; for example "1005" becomes TextConst.S(1005), and other text stays unchanged.
            int textID = 0;
            if (mLabelTextID.ContainsKey(labels[i]))
            {
                labels[i].text = TextConst.S(mLabelTextID[labels[i]]);
            }
            else if (!string.IsNullOrEmpty(labels[i].text) && int.TryParse(labels[i].text, out textID) && TextConst.HasText(textID))
            {
                if (!mLabelTextID.ContainsKey(labels[i]))
                {
                    mLabelTextID.Add(labels[i], textID);
                }
                labels[i].text = TextConst.S(textID);
            }
        }
        // InitText runs after the defaults are set, so subclasses can overwrite them.
        InitText();
    }
}
