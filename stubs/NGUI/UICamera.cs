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

    // The first move of a drag: a finger goes up off its place by a touch's drag threshold.
    static readonly Vector2 Lift = new Vector2(0f, 40f);

    // Host entry: a tap on go, as NGUI sends it (OnPress true, OnPress false, OnClick).
    public static void Tap(GameObject go)
    {
        Touch(go, () =>
        {
            go.SendMessage("OnPress", true);
            go.SendMessage("OnPress", false);
            go.SendMessage("OnClick");
        });
    }

    // Host entry: drags go by delta onto surface (see below).
    public static void Drag(GameObject go, Vector2 delta, GameObject surface)
    {
        Drag(go, () => surface, delta);
    }

    // Host entry: a finger presses go, moves up off its place, then on by the rest of delta (null: to the target,
    // which is looked up once the drag is under way) and lets go over what takes touches there: the target, else
    // the nearest object above it that does, else the target itself. NGUI's events go in order (OnPress true,
    // OnDragStart, OnDrag for each move, OnDragEnd, OnPress false).
    public static void Drag(GameObject go, System.Func<GameObject> target, Vector2? delta = null)
    {
        Touch(go, () =>
        {
            Vector3 from = go.transform.position;
            go.SendMessage("OnPress", true);
            go.SendMessage("OnDragStart");
            go.SendMessage("OnDrag", Lift);
            GameObject surface = target();
            Vector2 way = delta ?? (surface != null ? (Vector2)(surface.transform.position - from) : Lift);
            go.SendMessage("OnDrag", way - Lift);
            for (Transform t = surface != null ? surface.transform : null; t != null; t = t.parent)
                if (HasCollider(t.gameObject, true))
                {
                    surface = t.gameObject;
                    break;
                }
            currentTouch.current = surface;
            if (surface != null) lastHit = new RaycastHit { collider = surface.GetComponent<Collider>() };
            go.SendMessage("OnDragEnd");
            go.SendMessage("OnPress", false);
        });
    }

    // Host entry: drags the slider's thumb to value (0..1) as a touch would: OnPress true, the new value,
    // onDragFinished, OnPress false. The touch lands on the thumb if it takes touches, else on the bar.
    public static void Slide(UISlider slider, float value)
    {
        GameObject go = slider.thumb != null && HasCollider(slider.thumb.gameObject, true) ? slider.thumb.gameObject : slider.gameObject;
        Touch(go, () =>
        {
            go.SendMessage("OnPress", true);
            slider.value = value;
            if (slider.onDragFinished != null) slider.onDragFinished();
            go.SendMessage("OnPress", false);
        });
    }

    // Runs events with a touch on go as the current one. NGUI's raycast passes over an object whose own
    // colliders are all switched off: such a touch reaches nothing.
    static void Touch(GameObject go, System.Action events)
    {
        if (HasCollider(go, false) && !HasCollider(go, true)) return;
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

    // Whether go has a collider of its own, or (on) one that is switched on, which takes touches (looked up
    // without adding one to a placeholder).
    static bool HasCollider(GameObject go, bool on)
    {
        foreach (Component c in go.GetComponentsInChildren<Component>(true))
        {
            if (c.gameObject != go) continue;
            if (c is Collider collider && (!on || collider.enabled)) return true;
            if (c is Collider2D collider2D && (!on || collider2D.enabled)) return true;
        }
        return false;
    }
}
