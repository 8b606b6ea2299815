/*
 * Lets a piece be dragged only while UIRoundAndRound is in its Game status, plays the pick-up and
 * put-down sounds, and stops the non-response timer during a drag. On release, a piece that is not
 * cloned moves into an empty round-and-round container and frees the container it left. If the
 * container is full or missing, it goes back to its stored parent. A piece that lands in the Drop
 * area can no longer be dragged and may start the completion check.
 */
using UnityEngine;

public class UIDragDropItemRoundAndRound : UIDragDropItem
{
	/// <summary>
	/// The container this piece is in now; its IsHaveItem flag is cleared when the piece moves to
	/// another container.
	/// </summary>
	public UIDragDropContainerRoundAndRound CurrentContainer;

	protected override void OnPress (bool isPressed)
	{
		if (!interactable || UICamera.currentTouchID == -2 || UICamera.currentTouchID == -3) 
		{
			return;
		}
		
		if (isPressed) 
		{
			// Clearing mPressed before the base call makes the base press handling record this
			// press even if an earlier press left the flag set.
			if (mPressed) 
			{
				mPressed = false;
			}
		}	

		base.OnPress (isPressed);	
	}
		
	protected override void OnDragDropStart ()
	{		
		// Outside the Game status the drag never starts, so no sound plays and the timer is
		// untouched.
		if (UIRoundAndRound.Get.GameStatus != UIRoundAndRound.EGameStatus.Game) 
		{
			return;
		}

		Singleton<AudioMgr>.Get.PlaySound("CC_PickUp","RoundAndRound/");

		UIRoundAndRound.Get.StopNonResponseTimer ();

		base.OnDragDropStart();
	}

	protected override void OnDragDropRelease(GameObject surface)
	{	
		if (UIRoundAndRound.Get.GameStatus != UIRoundAndRound.EGameStatus.Game) 
		{
			return;
		}
		
		Singleton<AudioMgr>.Get.PlaySound("CC_PutDown","RoundAndRound/");

        // The timer restarts on every release, whether or not the drop lands in a container.
        UIRoundAndRound.Get.StartNonResponseTimer();

		if (!cloneOnDrag)
		{
			UIDragScrollView[] ddsv = GetComponentsInChildren<UIDragScrollView>();
			foreach (UIDragScrollView dsv in ddsv) dsv.scrollView = null;
		
			// Only the first component that exists is re-enabled: the button, then the 3D
			// collider, then the 2D collider.
			if (mButton != null)
			{
				mButton.isEnabled = true;
			}
			else if (mCollider != null)
			{
				mCollider.enabled = true;
			}
			else if (mCollider2D != null)
			{
				mCollider2D.enabled = true;
			}
			UIDragDropContainerRoundAndRound container = surface ? NGUITools.FindInParents<UIDragDropContainerRoundAndRound>(surface) : null;
			if (container != null)
			{
                // An occupied container rejects the piece, which goes back under mParent.
                if (!container.IsHaveItem)
                {
                    if (CurrentContainer != null)
                    {
                        CurrentContainer.IsHaveItem = false;
                    }
                    CurrentContainer = container;
                    mTrans.parent = (container.reparentTarget != null) ? container.reparentTarget : container.transform;
                    container.IsHaveItem = true;
                    // Local z is set to 0 after reparenting so the piece lies in its new parent's
                    // plane.
                    Vector3 pos = mTrans.localPosition;
                    pos.z = 0f;
                    mTrans.localPosition = pos;

                    RoundAndRoundButton curButton = GetComponent<RoundAndRoundButton>();
                    if (curButton != null)
                    {
                        curButton.Area = container.AreaKind;

                        // A piece in the Drop area stops being draggable; CheckGameComplete runs
                        // only when IsAllDropArea returns true.
                        if (curButton.Area == ERoundAndRoundArea.Drop)
                        {
                            curButton.IsDraggable = false;
                            curButton.SetBGDrop();
                            if (UIRoundAndRound.Get.IsAllDropArea())
                            {
                                UIRoundAndRound.Get.CheckGameComplete();
                            }
                        }
                    }
                }
                else
                {
                    mTrans.parent = mParent;
                }
			}
			else
			{
				mTrans.parent = mParent;
			}			

			// mParent, grid and table are refreshed from the current parent so the next drag and
			// relayout start from the new location.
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
		
		base.OnDragDropEnd(surface);
		if (cloneOnDrag) 
		{
			DestroySelf();
		}
	}
}
