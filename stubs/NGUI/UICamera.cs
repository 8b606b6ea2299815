// Stand-in for NGUI's UICamera: the UI event camera; sends touch events to UI objects and tells handlers the current touch.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }

    // One touch (or the mouse): the object under it.
    public class MouseOrTouch
    {
        public GameObject current;
    }

    // While an event is being sent: the camera sending it, its touch, the touch's id and the last raycast hit.
    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static RaycastHit lastHit;

    // What the camera's raycasts hit: 3D colliders or 2D ones.
    public EventType eventType = EventType.UI_3D;

    // Host entry: drags go by delta with the mouse and lets go over surface, sending NGUI's events in
    // order (OnPress true, OnDragStart, OnDrag, OnDragEnd, OnPress false), as a touch would.
    public static void Drag(GameObject go, Vector2 delta, GameObject surface)
    {
        Touch(go, () =>
        {
            go.SendMessage("OnPress", true);
            go.SendMessage("OnDragStart");
            go.SendMessage("OnDrag", delta);
            currentTouch.current = surface;
            if (surface != null) lastHit = new RaycastHit { collider = surface.GetComponent<Collider>() };
            go.SendMessage("OnDragEnd");
            go.SendMessage("OnPress", false);
        });
    }

    // Host entry: drags the slider's thumb to value (0..1) as a touch would: OnPress true, the new value,
    // onDragFinished, OnPress false. The touch lands on the thumb if it has a collider of its own, else on the bar.
    public static void Slide(UISlider slider, float value)
    {
        GameObject go = slider.thumb != null && HasCollider(slider.thumb.gameObject) ? slider.thumb.gameObject : slider.gameObject;
        Touch(go, () =>
        {
            go.SendMessage("OnPress", true);
            slider.value = value;
            if (slider.onDragFinished != null) slider.onDragFinished();
            go.SendMessage("OnPress", false);
        });
    }

    // Runs events with a touch on go as the current one.
    static void Touch(GameObject go, System.Action events)
    {
        current = (UICamera)Object.FindObjectOfType(typeof(UICamera));
        currentTouch = new MouseOrTouch { current = go };
        currentTouchID = -1;
        lastHit = default(RaycastHit);
        try
        {
            events();
        }
        finally
        {
            current = null;
            currentTouch = null;
            currentTouchID = -100;
        }
    }

    // A collider on go itself (looked up without adding one to a placeholder).
    static bool HasCollider(GameObject go)
    {
        foreach (Component c in go.GetComponentsInChildren<Component>(true))
            if (c.gameObject == go && (c is Collider || c is Collider2D)) return true;
        return false;
    }
}
