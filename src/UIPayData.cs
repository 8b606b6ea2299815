/*
 * Holds the shop product that UIPay copies into PurchasingProduct when its toggle is chosen.
 */
using UnityEngine;

public class UIPayData : MonoBehaviour
{
    public TShopData Data { get; set; }
}
