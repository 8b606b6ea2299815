/*
 * Holds the inspector references that UIMenu reads: the panel that sets depth, the buttons, the
 * labels, and the gold and silver icons that UIMenuAnimation flies to.
 */
using UnityEngine;

public class UIMenuComponent : MonoBehaviour
{
    public UIPanel Panel;

    public GameObject UILine;
    public GameObject UIInfo;
    public GameObject UILogin;

    public UIButton ButtonSetting;

    public GameObject UIGold;
    public GameObject UISilver;

    public UILabel LabelGold;
    public UILabel LabelSilver;

    public UIButton ButtonNews;
    public UILabel LabelNewsQuantity;

    public UIButton ButtonBuyGold;
    public UIButton ButtonLogin;

    public UIButton ButtonAddSilver;
}
