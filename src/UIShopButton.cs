/*
 * Scene references for one shop entry: its buy button and labels.
 */
using UnityEngine;

public class UIShopButton : MonoBehaviour
{
	public UIButton ButtonBuy;
	public UILabel LabelPrice;
	public UILabel LabelGold;
}
