/*
 * Lets the player choose how to pay for GameData.PurchasingProduct. The WeChat button hands off to
 * UIPay.DoSGPay and closes the panel. The mobile point button first shows a confirm message with
 * the product's channel ID and a service number, and only then opens UIMobilePoint. The price text
 * and the language-specific button sprites are set in InitComponent, not each time the panel is
 * shown.
 */
using UnityEngine;

public class UIPayChannel : UIBase<UIPayChannel>
{
    private const string MOBILEPOINT_SERVENUMBER = "MobilePointServeNumber";
    private const string WECHAT = "WeChatPay_{0}";
    private const string MOBILEPOINT = "MobilePoint_{0}";

    private UIPayChannelComponent mComponent;

    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIPayChannelComponent>();

        UIButtonExt.SetCallback(mComponent.ButtonClose, OnClose);
        UIButtonExt.SetCallback(mComponent.ButtonWeChatPay, OnSGPay);
        UIButtonExt.SetCallback(mComponent.ButtonMobilePoint, OnMobilePoint);

        mComponent.LabelPrice.text = GameData.PurchasingProduct.PriceText;

        // Sprite names are built from the language setting, for example WeChatPay_ followed by the
        // Language value.
        string wechatSprite = string.Format(WECHAT, GameData.Setting.Language.ToString());
        string mobilepointSprite = string.Format(MOBILEPOINT, GameData.Setting.Language.ToString());

        UIButtonExt.SetSprite(mComponent.ButtonWeChatPay, wechatSprite);
        UIButtonExt.SetSprite(mComponent.ButtonMobilePoint, mobilepointSprite);

        Invoke("showMask", 0.2f);
    }

    private void showMask()
    {
        mComponent.Mask.SetActive(true);
    }

    public void OnSGPay()
    {
        UIPay.DoSGPay();
        OnClose();
    }

    public void OnMobilePoint()
    {
        string productID = string.Empty;
        string price = string.Empty;

        // If the product has no mobile point entry, the product ID and price stay empty, and the
        // message is still shown.
        if (GameData.PurchasingProduct.ChannelSpecials.ContainsKey(UIMobilePoint.CHANNEL_NAME))
        {
            productID = GameData.PurchasingProduct.ChannelSpecials[UIMobilePoint.CHANNEL_NAME].ProductID;
            price = GameData.PurchasingProduct.PriceText;
        }

        string serveNumber = string.Empty;
        if (GameData.DParameters.ContainsKey(MOBILEPOINT_SERVENUMBER))
        {
            serveNumber = GameData.DParameters[MOBILEPOINT_SERVENUMBER];
        }

        string msg = string.Format(TextConst.S(1170), productID, serveNumber);

        // Only the confirm callback opens UIMobilePoint and closes this panel; no cancel action is
        // passed.
        UIBase<UIMessage>.Get.ShowMessage(price, msg, () => 
        {
            UIBase<UIMobilePoint>.Visible = true;
            OnClose();
        }, null, false);
    }

    public void OnClose()
    {
        UIBase<UIPayChannel>.Visible = false;
    }
}
