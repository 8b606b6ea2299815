/*
 * NGUI button helpers that wire click callbacks and set a button's label text or sprite, skipping
 * null buttons in most cases.
 */
using UnityEngine;

public static class UIButtonExt
{
    public static void SetCallback(this UIButton btn, EventDelegate.Callback callback)
    {
        // The bool conversion of a Unity object is false for null or destroyed buttons, so those
        // are skipped.
        if ((bool)btn)
        {
            // Add appends, so repeated calls stack handlers.
            btn.onClick.Add(new EventDelegate(callback));
        }
    }

    public static void SetCallback(this UIButton btn, MonoBehaviour target, string functionName, object para)
    {
        // Binds by method name and fills its first parameter. The named method must take at least
        // one parameter, and Set replaces all existing click handlers.
        var et = new EventDelegate(target, functionName);
        et.parameters[0].value = para;
        EventDelegate.Set(btn.onClick, et);
    }

    public static void SetLabel(this UIButton btn, string text)
    {
        if (btn == null)
        {
            return;
        }

        // Uses the first UILabel found under the button; without one, only a warning is logged.
        UILabel label = btn.gameObject.GetComponentInChildren<UILabel>();

        if((bool)label)
        {
            label.text = text;
        }
        else
        {
            Debug.LogWarningFormat("Can't find Label in {0}", btn.name);
        }
    }

    public static void SetSprite(this UIButton btn, string name)
    {
        if((bool)btn)
        {
            // Normal and pressed states share one sprite, so pressing shows no sprite change.
            btn.normalSprite = name;
            btn.pressedSprite = name;
        }
    }
}
