/*
 * A modal Yes/No message box. Each ShowMessage overload sets the title and message, stores its
 * callbacks, and calls checkOnlyYes to lay out the buttons. OnYes runs whichever yes callback was
 * stored; OnNo runs the no callback. Both then hide the mask and close the Popup. The mask appears
 * 0.2 seconds after the box is shown.
 */
using UnityEngine;
using DG.Tweening;

public class UIMessage : UIBase<UIMessage>
{
    UIMessageComponent mComponent;
    Popup mPopup;
    ObjCallback mObjectYes;
    EventDelegate.Callback mFuncYes;
    EventDelegate.Callback mFuncNo;
    object mExtraInfo;
    bool mOnlyYes;
    Vector3 mYesPosition;

    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIMessageComponent>();

        mComponent.ButtonYes.SetCallback(OnYes);
        mComponent.ButtonNo.SetCallback(OnNo);
        // The designed Yes position is saved so the two-button layout can restore it after the
        // one-button layout has moved it.
        mYesPosition = mComponent.ButtonYes.transform.localPosition;

        mPopup = gameObject.GetComponent<Popup>();
    }

    protected override void OnShow()
    {
        // Invoke finds showMask by its name string, so renaming that method silently stops the
        // mask from appearing.
        Invoke("showMask", 0.2f);
    }

    void showMask()
    {
        mComponent.Mask.SetActive(true);
    }

    private void checkOnlyYes()
    {
        if (!mOnlyYes)
        {
            mComponent.ButtonNo.gameObject.SetActive(true);
            mComponent.ButtonYes.transform.localPosition = mYesPosition;
            return;
        }

        mComponent.ButtonNo.gameObject.SetActive(false);
        // With only Yes showing, the button moves to x = -40 and keeps its current y.
        mComponent.ButtonYes.transform.localPosition = new Vector3(-40, mComponent.ButtonYes.transform.localPosition.y);
    }

    public void OnYes()
    {
        // Each overload sets at most one of mFuncYes and mObjectYes, so only one yes callback
        // runs.
        if (mFuncYes != null)
        {
            mFuncYes();
        }

        if (mObjectYes != null)
        {
            mObjectYes(mExtraInfo);
        }

        mComponent.Mask.SetActive(false);
        mPopup.Close();
    }

    public void OnNo()
    {
        if (mFuncNo != null)
        {
            mFuncNo();
        }

        mComponent.Mask.SetActive(false);
        mPopup.Close();
    }

    public void ShowMessage(string title, string msg)
    {
        // An empty or null message hides the box instead of showing it.
        if (!string.IsNullOrEmpty(msg))
        {
            Visible = true;

            mComponent.LabelTitle.text = title;
            mComponent.LabelMessage.text = msg;
            mFuncYes = null;
            mFuncNo = null;
            mObjectYes = null;
            // This overload always shows a single Yes button that has no callback.
            mOnlyYes = true;
            checkOnlyYes();
        }
        else
        {
            Visible = false;
        }
    }

    public void ShowMessage(string title, string msg, EventDelegate.Callback yes, EventDelegate.Callback no = null, bool onlyYes = false)
    {
        Visible = true;

        mComponent.LabelTitle.text = title;
        mComponent.LabelMessage.text = msg;
        mFuncYes = yes;
        // The other kind of yes callback is cleared so one left from an earlier message cannot
        // fire.
        mObjectYes = null;
        mFuncNo = no;
        mOnlyYes = onlyYes;
        checkOnlyYes();
    }

    public void ShowMessage(string title, string msg, ObjCallback yes, EventDelegate.Callback no = null, object extraInfo = null, bool onlyYes = false)
    {
        Visible = true;

        mComponent.LabelTitle.text = title;
        mComponent.LabelMessage.text = msg;
        mFuncYes = null;
        mObjectYes = yes;
        mFuncNo = no;
        // mExtraInfo is set only here; the other overloads leave it alone, and only mObjectYes
        // receives it.
        mExtraInfo = extraInfo;
        mOnlyYes = onlyYes;
        checkOnlyYes();
    }
}
