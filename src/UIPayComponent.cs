/*
 * Editor-wired controls for UIPay: product toggles with matching price labels and UIPayData slots,
 * the OK, cancel and serial-number submit controls, and layout pieces.
 */
using UnityEngine;

public class UIPayComponent : MonoBehaviour
{
    public UIToggle[] ToggleProducts;
    public Transform[] TransformLine;
    public UIButton ButtonOK;
    public UIButton ButtonCancel;
    public UILabel[] LabelPrice;
    public UIPayData[] PayData;
    public UILabel LabelSingleProductName;
    public UILabel LabelMultiProductName;
    public GameObject Mask;
    public UIInput InputSerialNumber;
    public UIButton ButtonSubmit;
    public UIGrid GridOptionGroup;
    public UIWidget WidgetBackground;
}
