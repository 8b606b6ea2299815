using UnityEngine;

/// <summary>
/// Wires NGUI toggle change callbacks.
/// </summary>
public static class UIToggleExt
{
    public static void SetCallback(this UIToggle toggle, EventDelegate.Callback callback)
    {
        // Add appends to existing onChange handlers.
        toggle.onChange.Add(new EventDelegate(callback));
    }

    public static void SetCallback(this UIToggle toggle, MonoBehaviour target, string functionName, object para)
    {
        // Set replaces all onChange handlers with one named method whose first parameter is given
        // para.
        var et = new EventDelegate(target, functionName);
        et.parameters[0].value = para;
        EventDelegate.Set(toggle.onChange, et);
    }
}
