/*
 * Scene references for the shop screen, read by UIShop.
 */
using UnityEngine;

public class UIShopComponent : MonoBehaviour
{
	public UILabel LabelTitle;
	public UIButton ButtonClose;
	public UIShopButton[] ButtonBuy;
}
