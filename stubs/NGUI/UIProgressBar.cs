// Stand-in for NGUI's UIProgressBar and UISlider: a 0..1 value, optionally in steps, shown as the foreground's fill; changes run onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public delegate void OnDragFinished();

    public UIWidget foregroundWidget;
    public Transform thumb;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    // Run when the user lets go of the bar after dragging it.
    public OnDragFinished onDragFinished;

    [SerializeField] float mValue = 1f;

    // Clamped to 0..1 and, with two or more steps, snapped to the nearest step.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (numberOfSteps > 1) v = Mathf.RoundToInt(v * (numberOfSteps - 1)) / (float)(numberOfSteps - 1);
            if (v == mValue) return;
            mValue = v;
            ForceUpdate();
            EventDelegate.Execute(onChange);
        }
    }

    // Shows the value on the foreground sprite's fill.
    public void ForceUpdate()
    {
        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        if (sprite != null) sprite.fillAmount = mValue;
    }
}

public class UISlider : UIProgressBar
{
}
