/*
 * A drop slot that records its area kind and whether it already holds a piece; only Drop-area
 * slots change their BG sprite.
 */
using UnityEngine;

public class UIDragDropContainerRoundAndRound : UIDragDropContainer
{
	public ERoundAndRoundArea AreaKind;
    public bool IsHaveItem = false;
	public int Number;
	public UISprite BG;

    public void SetContainerBGEmpty()
    {
		if (AreaKind == ERoundAndRoundArea.Drop) 
		{
			BG.spriteName = "buttonEmpty";
		}
    }

    public void SetContainerBGDefault()
    {
		if (AreaKind == ERoundAndRoundArea.Drop) 
		{
			BG.spriteName = "buttonDefaultRight";
		}
    }
}
