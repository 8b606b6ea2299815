// Stand-in for NGUI's UIWidgetContainer, UIButtonColor and UIButton: a button runs its onClick delegates when the engine sends it OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
    public Color hover;
    public Color pressed;

    bool mIsEnabled = true;

    // A disabled button takes no clicks.
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;

    public string hoverSprite;
    public string pressedSprite;

    // The sprite shown at rest; setting it shows it on the button's UISprite.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    // Sent by the engine (SendMessage("OnClick")) when the button is clicked.
    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
