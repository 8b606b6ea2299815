/*
 * Runs the top menu bar. InitComponent binds the buttons, and InitCoin fills the gold and silver
 * labels from GameData.GameRecord. The buttons open the settings or shop windows, or ask the
 * server for silver and keep the larger silver value. PlayAnimation turns coin differences into
 * UIMenuAnimation flights that end at the on-screen gold or silver icon. Every member reads
 * mComponent, so InitComponent must run before any of them.
 */
using UnityEngine;
using UnityEngine.Networking;

public class UIMenu : UIBase<UIMenu>
{
    private UIMenuComponent mComponent;
    private UIMenuAnimation mAnimation;

    protected override void InitComponent()
    {
        // The component is looked up on this same GameObject and is never reassigned afterwards.
        mComponent = gameObject.GetComponent<UIMenuComponent>();
        mComponent.ButtonSetting.SetCallback(OnSetting);
        mComponent.ButtonLogin.SetCallback(OnLogin);
        mComponent.ButtonBuyGold.SetCallback(OnBuyGold);
        mComponent.ButtonAddSilver.SetCallback(OnAddSilver);

        mComponent.ButtonNews.SetCallback(OnNews);
        // The news button starts hidden; nothing in this class turns it back on.
        mComponent.ButtonNews.gameObject.SetActive(false);
    }

    protected override void InitData()
    {
        InitCoin();
        RefreshUI();
    }

    public void InitCoin()
    {
        // The labels show the plain integer text; the Gold and Silver setters below write to the
        // same labels.
        mComponent.LabelGold.text = GameData.GameRecord.Gold.ToString();
        mComponent.LabelSilver.text = GameData.GameRecord.Silver.ToString();
    }

    protected override void OnShow()
    {
    }

    public void RefreshUI()
    {
    }

    public void OnSetting()
    {
        UIBase<UISetting>.Visible = true;
    }

    public void OnNews()
    {
        // Clicking news hides the unread count label and stores the read state through
        // GameData.SaveNews.
        mComponent.LabelNewsQuantity.gameObject.SetActive(false);

        GameData.SaveNews();
    }

    public void OnLogin()
    {
        RENNOTIA.SOLMEVIO.Login();
    }

    public void OnBuyGold()
    {
        UIBase<UIShop>.Visible = true;
    }

    public void OnAddSilver()
    {
        // The form sends GameKey and OpenID, and waitAddSilver handles the reply to the
        // "addsilver" command.
        var form = new WWWForm();
        form.AddField("GameKey", SGSDKConst.GameKey);
        form.AddField("OpenID", GameData.OpenID);
        Singleton<NetworkMgr>.Get.Command("addsilver", waitAddSilver, form);
    }

    private void waitAddSilver(bool ok, WWW www)
    {
        // A failed request or an empty body is ignored without any message to the player.
        if (ok && !string.IsNullOrEmpty(www.text))
        {
            var record = JsonConvertWrapper.DeserializeObject<TGameRecord>(www.text);
            // Silver can only go up here: with local 500 and server 300 nothing changes, while
            // server 800 leads to SetSilver(800).
            if (GameData.GameRecord.Silver < record.Silver)
            {
                GameData.SetSilver(record.Silver);
            }
        }
    }

    public void SetParent(Transform trans, int depth, bool showLine = true)
    {
        // The depth is set one above the given depth so this panel draws over the caller's panel.
        mComponent.Panel.depth = depth + 1;

        Visible = true;
        // After reparenting, position and scale are reset so the menu sits at the origin of trans
        // at unit scale.
        transform.parent = trans;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        mComponent.UILine.SetActive(showLine);
        // Turning the settings button off and then on makes Unity run its disable and enable
        // handlers again.
        mComponent.ButtonSetting.gameObject.SetActive(false);
        mComponent.ButtonSetting.gameObject.SetActive(true);
    }

    #region animation
    public void PlayAnimation(TCoinDiff resDiff)
    {
        // The call goes to UIMenuAnimation.Play, which drops it if an earlier play is still
        // running.
        Animation.Play(convert(resDiff));
    }

    private UIMenuAnimation.Resource convert(TCoinDiff resDiff)
    {
        // The start point comes from the caller; the end point is where the matching icon is on
        // screen now.
        return new UIMenuAnimation.Resource
        {
            Res = resDiff.Res,
            Value = resDiff.DiffValue,
            WorldStartPoint = resDiff.WorldStartPoint,
            WorldEndPoint = getResPosition(resDiff.Res)
        };
    }

    public void PlayAnimation(params TCoinDiff[] resDiff)
    {
        Animation.Play(convert(resDiff));
    }

    /// <summary>
    /// The result array has the same length as the input, and the entries are in the same order.
    /// </summary>
    private UIMenuAnimation.Resource[] convert(TCoinDiff[] resDiff)
    {
        var result = new UIMenuAnimation.Resource[resDiff.Length];
        for (var i = 0; i < resDiff.Length; i++)
        {
            result[i] = new UIMenuAnimation.Resource
            {
                Res = resDiff[i].Res,
                Value = resDiff[i].DiffValue,
                WorldStartPoint = resDiff[i].WorldStartPoint,
                WorldEndPoint = getResPosition(resDiff[i].Res)
            };
        }

        return result;
    }

    private Vector3 getResPosition(UIMenuAnimation.ERes res)
    {
        switch (res)
        {
            case UIMenuAnimation.ERes.Gold:
                return mComponent.UIGold.transform.position;
            case UIMenuAnimation.ERes.Silver:
                return mComponent.UISilver.transform.position;
            default:
                // Any resource type other than gold or silver flies to the world origin.
                return Vector3.zero;
        }
    }

    private UIMenuAnimation Animation
    {
        // The component is fetched on first use and cached in mAnimation.
        get { return mAnimation ?? (mAnimation = GetComponent<UIMenuAnimation>()); }
    }
    #endregion

    /// <summary>
    /// These write-only setters change only the label text and leave GameData untouched.
    /// </summary>
    public int Gold
    {
        set { mComponent.LabelGold.text = value.ToString(); }
    }

    public int Silver
    {
        set { mComponent.LabelSilver.text = value.ToString(); }
    }
}
