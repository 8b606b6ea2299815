// Stand-in for NGUI's UIPanel and UIRoot: a panel's draw depth; the root's design size.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
}

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;

    // The height the UI is laid out for.
    public int activeHeight { get { return manualHeight; } }
}
