/*
 * Inspector references for the mobile payment form's inputs, buttons, title and mask.
 */
using UnityEngine;

public class UIMobilePointComponent : MonoBehaviour
{
    public UILabel LabelTitle;
    public UIInput InputPhoneNumber;
    public UIInput InputVerificationCode;
    public UIButton ButtonGetVerificationCode;
    public UIButton ButtonCancel;
    public UIButton ButtonOK;
    public GameObject Mask;
}
