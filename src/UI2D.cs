/*
 * Keeps one temporary screen that callers can set, test by type and close, and passes event-type
 * changes to the UICamera found among this object's children.
 */
using UnityEngine;

public class UI2D : Singleton<UI2D>
{
    private IUIBase mTempUI;
    private UICamera mCamera;

    //初始化
    protected override void OnInit()
    {
        mCamera = gameObject.GetComponentInChildren<UICamera>();
    }

    //暂时的UI
    public IUIBase TempUI
    {
        get
        {
            return mTempUI;
        }
        set
        {
            mTempUI = value;
        }
    }

    //判断暂时的UI是否相等
    public bool IsEqualTempUI<T>() where T : IUIBase
    {
        if (mTempUI == null)
        {
            return false;
        }
        string key = typeof(T).ToString();
        // Compares against the screen's Name, which for UIBase screens is the generic type name,
        // so only a screen of exactly type T matches.
        return key == mTempUI.Name;
    }

    //释放暂时的UI
    public void ReleaseTempUI()
    {
        if (mTempUI == null)
        {
            return;
        }
        IUIBase ui = mTempUI;
        // The field is cleared before Close runs, so it no longer points at the closing screen
        // even if Close leads back here.
        mTempUI = null;
        ui.Close();
    }

    public void SetCameraEventType(UICamera.EventType t)
    {
        if (mCamera != null)
        {
            mCamera.eventType = t;
        }
    }
}
