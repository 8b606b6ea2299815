/*
 * Inspector-set references the game screen reads: music name, panel, buttons, the two scroll views
 * that share one drag handler, and the tab grid.
 */
using UnityEngine;

public class UIGamesComponent : MonoBehaviour
{
    public string BGM;
    public UIPanel Panel;
    public UIButton ButtonHome;
    public UIButton ButtonScale;
    public UIButton ButtonInfoMask;
    public UIButton[] ButtonGames;
    public UIDragScrollView DragScrollView;
    public UIScrollView ScrollViewBig;
    public UIScrollView ScrollViewSmall;
    public UIGrid GridTab;
    public GameObject UITab;
}
