// Stand-in for NGUI's UIEventListener: hands the press events the engine sends to its object on to a delegate.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    public BoolDelegate onPress;

    // The object's listener, added if it has none.
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    // Sent by the engine (SendMessage("OnPress", bool)) when the object is pressed or released.
    void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}
