/*
 * Inspector references for the message box's mask, buttons and labels.
 */
using UnityEngine;

public class UIMessageComponent : MonoBehaviour
{
    public GameObject Mask;
    public UIButton ButtonYes;
    public UIButton ButtonNo;
    public UILabel LabelTitle;
    public UILabel LabelMessage;
}
