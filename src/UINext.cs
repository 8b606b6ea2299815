/*
 * A popup with Next and Close buttons. SetNext stores a callback for each button and shows the
 * popup. Each button runs its callback, if one is set, and then hides the popup. The mask appears
 * 0.2 seconds after the popup is shown.
 */
using UnityEngine;

public class UINext : UIBase<UINext>
{
    UINextComponent mComponent;
    Popup mPopup;
    EventDelegate.Callback mFuncRestart;
    EventDelegate.Callback mFuncClose;

    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UINextComponent>();

        mPopup = gameObject.GetComponent<Popup>();
        // The popup is opened once, during component setup.
        mPopup.Open();

        mComponent.ButtonClose.SetCallback(OnClose);
        mComponent.ButtonNext.SetCallback(OnNext);
    }

    protected override void OnShow()
    {
        Invoke("showMask", 0.2f);
    }

    void showMask()
    {
        mComponent.Mask.SetActive(true);
    }

    public void OnClose()
    {
        if (mFuncClose != null)
        {
            mFuncClose();
        }

        // The popup is hidden whether or not a callback was set.
        Visible = false;
    }

    public void OnNext()
    {
        if (mFuncRestart != null)
        {
            mFuncRestart();
        }

        Visible = false;
    }

    public void SetNext(EventDelegate.Callback funcRestart, EventDelegate.Callback funcClose)
    {
        mFuncRestart = funcRestart;
        mFuncClose = funcClose;

        Visible = true;
    }
}
