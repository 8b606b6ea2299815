using RENNOTIA;
using System;
using UnityEngine;

public class UIPay : UIBase<UIPay>
{
    private const int SERIAL_NUMBER = 6;

    private UIPayComponent mComponent;
    private TStageData mNowStage;
    private TShopData mNowShop;
    private TShopData mUnlockAll { get { return GameData.DShopData[199]; } }
    private int mIndex;

    protected override void InitComponent ()
    {
        mComponent = gameObject.GetComponent<UIPayComponent>();

        UIButtonExt.SetCallback(mComponent.ButtonSubmit, OnSubmit);
        UIButtonExt.SetCallback(mComponent.ButtonOK, OnOk);
        UIButtonExt.SetCallback(mComponent.ButtonCancel, OnCancel);

        for (int i = 0; i < mComponent.ToggleProducts.Length; i++)
        {
            int index = i;
            UIButtonExt.SetCallback(mComponent.ToggleProducts[i].GetComponent<UIButton>(), this, "OnProduct", index);
        }

        mComponent.ToggleProducts[1].gameObject.SetActive(false);
        mComponent.ToggleProducts[2].gameObject.SetActive(false);
        mComponent.ToggleProducts[3].gameObject.SetActive(false);
    }

    protected override void InitData()
    {
    }

    protected override void OnShow()
    {
        InitDefaultText(gameObject);
        initToggle();
        initToggleText();
        OnProduct(mIndex);

		Invoke("showMask", 0.2f);
    }

    private void initToggle()
    {
        mComponent.GridOptionGroup.enabled = false;
        mComponent.ToggleProducts[0].Set(true, false);
        mIndex = 0;
        mComponent.TransformLine[0].gameObject.SetActive(false);
    }

    private void initToggleText()
    {
        if (mNowShop != null)
        {
            mComponent.LabelPrice[0].text = mNowShop.PriceText;
            mComponent.PayData[0].Data = mNowShop;
        }
    }

    public void OnResume()
    {
    }

    private void showMask()
    {
        mComponent.Mask.SetActive(true);
    }

    private string getGameTitle()
    {
        switch (mNowStage.Kind)
        {
            case 2:
                return string.Format("{0}:{1}", TextConst.S(2011), TextConst.S(mNowStage.Title));
            case 3:
                return string.Format("{0}:{1}", TextConst.S(2010), TextConst.S(mNowStage.Title));
            default:
                string title = string.Empty;
                if (mNowShop.UnlockMultiStage == null)
                {
                    title = TextConst.S(mNowStage.Title);
                }
                else if (mNowStage.ChannelProduct != 0)
                {
                    for (int i = 0; i < mNowShop.UnlockMultiStage.Length; i++)
                    {
                        int id = mNowShop.UnlockMultiStage[i];
                        if (GameData.DStageData.ContainsKey(id))
                        {
                            if (string.IsNullOrEmpty(title))
                            {
                                title = TextConst.S(GameData.DStageData[id].Title);
                            }
                            else
                            {
                                title = string.Format("{0}, {1}", title, TextConst.S(GameData.DStageData[id].Title));
                            }
                        }
                    }
                }
                return title;
        }
    }

    public void OnProduct(int index)
    {
        mIndex = index;

        switch (index)
        {
            case 0:
            case 1:
                GameData.PurchasingProduct = mComponent.PayData[index].Data;
                break;
            default:
                break;
        }
    }

    public void OnSubmit()
    {
        string key = mComponent.InputSerialNumber.value;

        if (string.IsNullOrEmpty(key))
        {
            UIBase<UIHint>.Get.ShowHint(TextConst.S(1158), EHint.Warn);
            return;
        }
        else if(key.Length != SERIAL_NUMBER)
        {
            UIBase<UIHint>.Get.ShowHint(TextConst.S(1159), EHint.Warn);
            return;
        }

        followWeChat(key);
    }

    public void OnOk()
    {
        if(mIndex == 0 || mIndex == 1)
        {
            if (SOLMEVIO.GetChannelName() == "mobilepoint")
            {
                UIBase<UIPayChannel>.Visible = true;
                Visible = false;
            }
            else
            {
                DoSGPay();
            }
        }
        else if (mIndex == 2)
        {
			openPackage("com.tencent.mm");
            Visible = false;
        }
        else
        {
            if (GameData.IsBindPhone)
            {
                followWeChat("520168");
            }
            else
            {
                SGUIBase<UIParentalLock>.Visible = true;
            }
        }
    }

    public void OnCancel()
    {
        Visible = false;
    }

    public static void DoSGPay()
    {
        SOLMEVIO.Buy(GameData.PurchasingProduct.ID.ToString());
    }

    public void ShowPay(TStageData data)
    {
        mNowStage = data;
        int id = mNowStage.ChannelProduct;
        if (GameData.DShopData.ContainsKey(id))
        {
            mNowShop = GameData.DShopData[id];
        }

        Visible = true;
    }

    private void followWeChat(string key)
    {
        WWWForm form = new WWWForm();
        form.AddField("GameKey", SGSDKConst.GameKey);
        form.AddField("OpenID", GameData.OpenID);
        form.AddField("Key", key);
        Singleton<NetworkMgr>.Get.Command("followwechat", waitFollowWeChat, form);
    }

    private void waitFollowWeChat(bool ok, WWW www)
    {
        if (ok)
        {
            GameData.GameRecord = JsonConvertWrapper.DeserializeObject<TGameRecord>(www.text);
            UIBase<UIGames>.Get.SetButtonLock();
            UIBase<UIPay>.Visible = false;
            UIBase<UIHint>.Get.ShowHint(TextConst.S(1150), EHint.Normal);
        }
        else
        {
            if (www.text.Contains("Key error."))
            {
                UIBase<UIHint>.Get.ShowHint(TextConst.S(1157), EHint.Warn);
            }
        }
    }

    private SGPayRequest initWeChatPayReq()
    {
        SGPayRequest req = new SGPayRequest
        {
            OrderID = string.Format("wx{0}", UnityEngine.Random.Range(100000000, 999999999)),
            ProductName = GameData.PurchasingProduct.Name,
            Price = GameData.PurchasingProduct.Price,
            ProductID = "wx_diamond",
            PaymentChannel = EPaymentChannel.WeChat.ToString(),
            ProductDesc = "Product Description......",
            U8NotifyUrl = "http://pay.example:8080/pay/callback/1706",
            trade_type = "APP",
            spbill_create_ip = "203.0.113.10",
            nonce_str = UnityEngine.Random.Range(100000000, 999999999).ToString()
        };

        return req;
    }

    private static string getPaymentChannel()
    {
        string channel = EPaymentChannel.WeChat.ToString();
        string name = SOLMEVIO.GetChannelName();

        switch (name)
        {
            case "googleplay":
                channel = EPaymentChannel.GooglePay.ToString();
                break;
            case "appstore":
                channel = EPaymentChannel.AppStore.ToString();
                break;
            default:
                break;
        }

        return channel;
    }

    private void openPackage(string pkgName)
    {
#if UNITY_ANDROID
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager"))
                {
                    using (AndroidJavaObject launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
                    {
                        if (launchIntent != null)
                        {
                            jo.Call("startActivity", launchIntent);
                        }
                    }
                }
            }
        }
#endif
    }
}
