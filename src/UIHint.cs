using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Toast hint: shows one text at a time on the hint label and hides itself after a while.
/// Hints asked for while one is showing wait in a queue; a text already showing or waiting is
/// not queued again.
/// </summary>
public class UIHint : UIBase<UIHint>
{
    private const string HIDE_HINT = "hideHint";
    private const float SHOW_TIME = 2f;

    private UIHintComponent mComponent;
    private Queue<THint> mHints = new Queue<THint>();
    private THint mNowHint;

    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIHintComponent>();
    }

    public void ShowHint(string text, EHint kind)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        THint hint = new THint(text, kind == EHint.Warn ? Color.red : Color.white);
        if (IsInvoking(HIDE_HINT) && hint.Equals(mNowHint))
        {
            return;
        }
        if (mHints.Contains(hint))
        {
            return;
        }

        mHints.Enqueue(hint);
        if (!IsInvoking(HIDE_HINT))
        {
            showNext();
        }
    }

    private void showNext()
    {
        mNowHint = mHints.Dequeue();
        Visible = true;
        mComponent.LabelText.text = mNowHint.Text;
        mComponent.LabelText.color = mNowHint.TextColor;
        Invoke(HIDE_HINT, SHOW_TIME);
    }

    private void hideHint()
    {
        if (mHints.Count > 0)
        {
            showNext();
        }
        else
        {
            Visible = false;
        }
    }
}
