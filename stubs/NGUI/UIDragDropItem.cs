// Stand-in for NGUI's UIDragDropItem and UIDragDropContainer: an item the user drags out of its parent and drops on a container (or back).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    // Which first movement starts a drag-and-drop; a movement the other way is left to the scroll view.
    public enum Restriction { None, Horizontal, Vertical }

    public Restriction restriction = Restriction.None;
    public bool cloneOnDrag;
    public bool interactable = true;

    protected Transform mTrans;
    protected Transform mParent;
    protected Collider mCollider;
    protected Collider2D mCollider2D;
    protected UIButton mButton;
    protected UIDragScrollView mDragScrollView;
    protected UIGrid mGrid;
    protected UITable mTable;
    protected UICamera.MouseOrTouch mTouch;
    protected bool mPressed;
    protected bool mDragging;

    protected virtual void Start()
    {
        if (mTrans != null) return;
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mCollider2D = GetComponent<Collider2D>();
        mButton = GetComponent<UIButton>();
        mDragScrollView = GetComponent<UIDragScrollView>();
    }

    // Sent by UICamera: a press remembers its touch; a drag can only start from it.
    protected virtual void OnPress(bool isPressed)
    {
        if (!interactable) return;
        Start();
        if (isPressed)
        {
            if (mPressed) return;
            mTouch = UICamera.currentTouch;
            mPressed = true;
        }
        else if (mTouch == UICamera.currentTouch)
        {
            mPressed = false;
        }
    }

    // Sent by UICamera when the pressed touch starts to move.
    protected virtual void OnDragStart()
    {
        if (!interactable) return;
        if (!enabled || mTouch != UICamera.currentTouch) return;
        if (restriction == Restriction.None) StartDragging();
    }

    // Sent by UICamera while the touch moves. With a restriction, the first move in that direction starts the drag.
    protected virtual void OnDrag(Vector2 delta)
    {
        if (!interactable) return;
        if (!enabled || mTouch != UICamera.currentTouch) return;
        if (!mDragging && mPressed)
        {
            bool horizontal = Mathf.Abs(delta.x) > Mathf.Abs(delta.y);
            if ((restriction == Restriction.Horizontal && horizontal) || (restriction == Restriction.Vertical && !horizontal))
                StartDragging();
        }
        if (mDragging) OnDragDropMove(delta);
    }

    // Sent by UICamera when the touch lets go: the item is dropped on the object under the touch.
    protected virtual void OnDragEnd()
    {
        if (!interactable) return;
        if (!enabled || mTouch != UICamera.currentTouch) return;
        StopDragging(UICamera.currentTouch != null ? UICamera.currentTouch.current : null);
    }

    void StartDragging()
    {
        if (mDragging) return;
        mDragging = true;
        OnDragDropStart();
    }

    // Ends a drag, dropping the item on go (null: nowhere).
    public void StopDragging(GameObject go)
    {
        if (!mDragging) return;
        mDragging = false;
        OnDragDropRelease(go);
    }

    // The drag begins: the item stops taking clicks and scrolls, and remembers where it came from.
    protected virtual void OnDragDropStart()
    {
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        if (mButton != null) mButton.isEnabled = false;
        else if (mCollider != null) mCollider.enabled = false;
        else if (mCollider2D != null) mCollider2D.enabled = false;
        mParent = mTrans.parent;
        mGrid = NGUITools.FindInParents<UIGrid>(mParent);
        mTable = NGUITools.FindInParents<UITable>(mParent);
    }

    // The item follows the touch.
    protected virtual void OnDragDropMove(Vector2 delta)
    {
        mTrans.localPosition = mTrans.localPosition + (Vector3)delta;
    }

    // Dropped: onto a container (under its reparentTarget, or itself), else back to its old parent;
    // the layouts it left and joined are redone.
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (!cloneOnDrag)
        {
            if (mButton != null) mButton.isEnabled = true;
            else if (mCollider != null) mCollider.enabled = true;
            else if (mCollider2D != null) mCollider2D.enabled = true;

            UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
            if (container != null)
            {
                mTrans.parent = (container.reparentTarget != null) ? container.reparentTarget : container.transform;
                Vector3 pos = mTrans.localPosition;
                pos.z = 0f;
                mTrans.localPosition = pos;
            }
            else
            {
                mTrans.parent = mParent;
            }

            mParent = mTrans.parent;
            mGrid = NGUITools.FindInParents<UIGrid>(mParent);
            mTable = NGUITools.FindInParents<UITable>(mParent);
            if (mDragScrollView != null) Invoke("EnableDragScrollView", 0.001f);

            NGUITools.MarkParentAsChanged(gameObject);

            if (mTable != null) mTable.repositionNow = true;
            if (mGrid != null) mGrid.repositionNow = true;
        }
        else
        {
            NGUITools.Destroy(gameObject);
        }

        OnDragDropEnd(surface);
        if (cloneOnDrag) DestroySelf();
    }

    // The drag-and-drop is over (after the release).
    protected virtual void OnDragDropEnd(GameObject surface)
    {
    }

    protected virtual void DestroySelf()
    {
        NGUITools.Destroy(gameObject);
    }

    // Invoked a moment after a drop, so the drop's own touch does not scroll the view.
    protected void EnableDragScrollView()
    {
        if (mDragScrollView != null) mDragScrollView.enabled = true;
    }
}

public class UIDragDropContainer : MonoBehaviour
{
    // Where dropped items go (null: this object).
    public Transform reparentTarget;
}
