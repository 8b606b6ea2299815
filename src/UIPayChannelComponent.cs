/*
 * Editor-wired price label, buttons and mask for UIPayChannel.
 */
using UnityEngine;

public class UIPayChannelComponent : MonoBehaviour
{
    public UILabel LabelPrice;
    public UIButton ButtonClose;
    public UIButton ButtonWeChatPay;
    public UIButton ButtonMobilePoint;
    public GameObject Mask;
}
