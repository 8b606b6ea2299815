/*
 * Attaches a press handler to the slider's thumb, not to the track.
 */
using UnityEngine;

public static class UISliderExt
{
    public static void SetOnPressEvent(this UISlider slider, UIEventListener.BoolDelegate callback)
    {
        UIEventListener listener = UIEventListener.Get(slider.thumb.gameObject);
        // Uses +=, so repeated calls stack handlers.
        listener.onPress += callback;
    }
}
