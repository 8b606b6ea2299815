// Stand-in for NGUI's UIScrollView, UIDragScrollView, SpringPanel, UIDraggableCamera and UIViewport: scrolled content and what moves it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    // Run when the content comes to rest after the user scrolled it.
    public OnDragNotification onStoppedMoving;

    Vector3 mStartPosition;

    void Awake()
    {
        mStartPosition = transform.localPosition;
    }

    // Scrolls back to the start: the content moves by moving the view, so the view goes back to where it began.
    public void ResetPosition()
    {
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null) spring.enabled = false;
        transform.localPosition = mStartPosition;
    }
}

// Lets a drag on this object scroll the scroll view.
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

// Moves a panel smoothly to a target position, then stops.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Transform t = transform;
        float k = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
        t.localPosition = t.localPosition + (target - t.localPosition) * k;
        if ((target - t.localPosition).magnitude < 0.01f)
        {
            t.localPosition = target;
            enabled = false;
        }
    }
}

// A camera the user drags to look around a larger area.
public class UIDraggableCamera : MonoBehaviour
{
}

// Fits a camera's view to a region of the screen.
public class UIViewport : MonoBehaviour
{
}
