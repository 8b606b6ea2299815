/*
 * Drives one draggable puzzle piece. On pick-up it resets the scale and asks the UIPuzzle
 * singleton to show a prompt and run its last-piece and group checks. While a placed piece is
 * dragged, its group is moved along with it. On release, the drop surface's DragDropScale decides
 * whether the piece joins the puzzle area or goes back to the scroll list. All puzzle bookkeeping
 * stays in UIPuzzle: this class only sets IsInPuzzleArea, restriction and scale, and calls
 * UIPuzzle in a fixed order, with the prompt shown before the base start and hidden last.
 */
using UnityEngine;

public class DragDropPuzzle : UIDragDropItem
{
    public int PosX;
    public int PosY;
    public Vector3 RightPos;
    public float DockValue;
    public bool IsInPuzzleArea;
    public bool IsTheLast;
    public int GroupNo;

    protected override void OnDragStart()
    {
        // Points mTouch at the touch UICamera reports right now, so the base drag logic follows
        // the touch that started this drag.
        if (mTouch != UICamera.currentTouch) mTouch = UICamera.currentTouch;

        base.OnDragStart();
    }

    protected override void OnDragDropStart()
    {
        // A piece may have been shrunk to a list's DropScale, so full size is restored before the
        // base start and the dragged piece shows at normal size.
        if (mTrans.localScale.x != 1f)
            mTrans.localScale = Vector3.one;

        UIBase<UIPuzzle>.Get.OnShowPrompt(this);
        base.OnDragDropStart();

        UIBase<UIPuzzle>.Get.OnCheckTheLastPuzzle(this, true);
        UIBase<UIPuzzle>.Get.OnCheckGroupPuzzleDrag(this, true);
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);

        // Group movement only applies to pieces already placed in the puzzle area; a piece dragged
        // out of the list moves alone.
        if (!IsInPuzzleArea) return;

        UIBase<UIPuzzle>.Get.OnMovePuzzleGroup(delta, this);
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);

        // A release over no surface skips everything below, so no state changes and the prompt is
        // not hidden.
        if (surface != null)
        {
            DragDropScale dragDropScale = surface.GetComponent<DragDropScale>();

            // When dropped onto another piece, the scale settings come from where that piece sits:
            // the parent of its scroll view if it is in the list, or its own parent if it is in
            // the puzzle area.
            if (surface.name.Contains("PuzzleCell"))
            {
                DragDropPuzzle puzzle = surface.GetComponent<DragDropPuzzle>();

                if (puzzle != null)
                {
                    if(!puzzle.IsInPuzzleArea)
                    {
                        dragDropScale = puzzle.mDragScrollView.scrollView.transform.parent.gameObject.GetComponent<DragDropScale>();
                    }
                    else
                    {
                        dragDropScale = puzzle.mParent.GetComponent<DragDropScale>();
                    }
                }
            }

            if (dragDropScale != null)
            {
                mTrans.localScale = new Vector3(dragDropScale.DropScale, dragDropScale.DropScale);

                // Dropping in the puzzle area frees movement on both axes and registers the piece
                // there; anywhere else the piece is locked to vertical movement, as in the scroll
                // list.
                if (dragDropScale.IsPuzzleArea)
                {
                    restriction = Restriction.None;
                    IsInPuzzleArea = true;
                    UIBase<UIPuzzle>.Get.AddInPuzzle(this, true);
                    UIBase<UIPuzzle>.Get.CheckCorrectPos(this);
                    UIBase<UIPuzzle>.Get.RepositionScrollView();
                }
                else
                {
                    Singleton<AudioMgr>.Get.PlaySound("click", "NightLight/");

                    restriction = Restriction.Vertical;
                    IsInPuzzleArea = false;
                    UIBase<UIPuzzle>.Get.AddInPuzzle(this, false);
                }
            }
            else
            {
                Singleton<AudioMgr>.Get.PlaySound("click", "NightLight/");

                // With no DragDropScale found, a placed piece stays in the area at full scale,
                // while a list piece goes back to the list at the scale of UIPuzzle's DDS.
                if (IsInPuzzleArea)
                {
                    mTrans.localScale = Vector3.one;
                }
                else
                {
                    mTrans.localScale = new Vector3(UIBase<UIPuzzle>.Get.DDS.DropScale, UIBase<UIPuzzle>.Get.DDS.DropScale);
                    UIBase<UIPuzzle>.Get.RepositionScrollView();
                    restriction = Restriction.Vertical;
                    IsInPuzzleArea = false;
                    UIBase<UIPuzzle>.Get.AddInPuzzle(this, false);
                }
            }

            if(IsInPuzzleArea)
            {
                UIBase<UIPuzzle>.Get.OnCheckGroupPuzzleDrag(this, false);
                UIBase<UIPuzzle>.Get.CheckCorrectPos(this);
            }

            UIBase<UIPuzzle>.Get.OnCheckTheLastPuzzle(this, false);
            UIBase<UIPuzzle>.Get.OnHidePrompt();
        }
    }
}
