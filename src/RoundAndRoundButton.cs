/*
 * Holds a puzzle piece's button state: clicking a piece that sits in the drop area sends it to
 * UIRoundAndRound.BackToDragArea unless IsLock is set, and the SetBG methods show the background
 * sprite that matches the piece's state.
 */
using UnityEngine;



public class RoundAndRoundButton : MonoBehaviour 
{
	public bool IsLock{ get; set; }

	/// <summary>
	/// Reads and writes the drag item's interactable flag, so DragDropItem must be assigned before
	/// this property is used.
	/// </summary>
	public bool IsDraggable
	{
		get{return DragDropItem.interactable;}
		set{DragDropItem.interactable = value;}
	}

    public UIDragDropItemRoundAndRound DragDropItem;
	public UISprite         SpriteItem;
	public UISprite         SpriteBG;
	public ERoundAndRoundArea Area;
	public UIButton Button;

	void Start()
	{
		Button.SetCallback(OnClick);
	}

	public void OnClick()
	{
		if (Area == ERoundAndRoundArea.Drop) 
		{
			if (IsLock) 
			{
				return;
			}
			UIRoundAndRound.Get.BackToDragArea(this);
		}
	}

	public void SetBGDrag()
	{
		SpriteBG.enabled = true;
		SpriteBG.spriteName = "buttonDrag";
	}

	public void SetBGDrop()
	{
		SpriteBG.enabled = true;
		SpriteBG.spriteName = "buttonDrop";
	}

	public void SetBGAllRight()
	{
		SpriteBG.enabled = true;
		SpriteBG.spriteName = "buttonAllRight";
	}
}
