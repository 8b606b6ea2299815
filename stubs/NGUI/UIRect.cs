// Stand-in for NGUI's UIRect: the base of widgets and panels, with left/right anchors (their absolute pixel offsets).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
}
