// Stand-in for NGUI's tweens (UITweener, TweenAlpha/Position/Fill/Scale) over the engine's simulated time, and UISpriteAnimation.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;

    float mFactor;
    int mDirection = 1;
    bool mStarted;
    float mStartTime;

    protected void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime) return;

        mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
        bool finished = mDirection > 0 ? mFactor >= 1f : mFactor <= 0f;
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor);
        if (finished) enabled = false;
    }

    // Plays towards "to" (forward) or back towards "from".
    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    // Back to the start of the current direction, the delay waited again.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection > 0 ? 0f : 1f;
        OnUpdate(mFactor);
    }

    // Applies the value at factor (0: from, 1: to).
    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * factor;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenFill : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIBasicSprite sprite = GetComponent<UIBasicSprite>();
        if (sprite != null) sprite.fillAmount = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

// NGUI's flip-book of a sprite's frames; the frames are art that is not here, so only the frame count is kept.
public class UISpriteAnimation : MonoBehaviour
{
    int mIndex;

    // Starts the animation again from its first frame.
    public void ResetToBeginning()
    {
        mIndex = 0;
    }
}
