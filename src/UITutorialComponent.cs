/*
 * Holds references to the tutorial overlay's sprite, collider, hand objects, hint label, panels
 * and containers, which UITutorial shows, hides, reparents and moves.
 */
using UnityEngine;

public class UITutorialComponent : MonoBehaviour 
{
    public UISprite BG;
    public BoxCollider BoxColliderBG;
    public GameObject TapHand;
    public GameObject SlideHand;
    public GameObject PanHand;
    public GameObject UpHand;
    public UILabel LabelHint;
    public UIPanel PanelBG;
    public UIPanel PanelHint;
    public GameObject NormalBG;
    public GameObject NormalHint;
}
