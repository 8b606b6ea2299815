// Stand-in for NGUI's UIToggle: a checkbox whose value flips on click and reports changes through onChange, with UIToggle.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    // The toggle whose onChange is running.
    public static UIToggle current;

    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { Set(value, true); }
    }

    void Start()
    {
        if (mStarted) return;
        mIsActive = startsActive;
        mStarted = true;
    }

    // Sets the state; when it changes and notify is true, onChange runs.
    public void Set(bool state, bool notify)
    {
        Start();
        if (mIsActive == state) return;
        mIsActive = state;
        if (!notify) return;
        UIToggle prev = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = prev; }
    }

    // Sent by the engine (SendMessage("OnClick")) when the toggle is clicked.
    void OnClick()
    {
        if (enabled) value = !value;
    }
}
