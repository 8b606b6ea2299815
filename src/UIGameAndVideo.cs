/*
 * Runs a screen with a video button and a game button on top of UIBase. InitComponent wires the
 * buttons, hooks account changes so they record whether a phone number is bound, and draws the kid
 * face. OnShow hooks kid changes, shows the banner, plays music and parents the menu. Until the
 * third tutorial flag is set, it also places the tutorial hand and chains voice clips. OnVideo
 * saves the first channel as the last video scene and hands over to the lobby after short delays;
 * OnGame opens the games screen unless the tutorial is running, and OnHide drops the kid-change
 * hook.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameAndVideo : UIBase<UIGameAndVideo>
{
    private UIGameAndVideoComponent mComponent;
    private List<UILabel> seasonNameList = new List<UILabel>();

    /// <summary>
    /// Index of the next tutorial voice: values 0 to 4 play tutorial1 to tutorial5, and OnVideo
    /// sets it to 5 to end the chain.
    /// </summary>
    private int mTutorialCount = 0;

    private string mPathSubVideoChannel = "Prefab/UI/Sub/VideoChannel";   

    protected override void InitComponent()
    {
        // The screen survives being hidden unless SetDestroyWhenHide changes this flag.
        DestroyWhenHide = false;

        RENNOTIA.SGNetwork.OnAccountChange = checkPhoneBind;
      
        mComponent = gameObject.GetComponent<UIGameAndVideoComponent>();
        mComponent.ButtonVideo.SetCallback(OnVideo);
        mComponent.ButtonGame.SetCallback(OnGame);
        mComponent.ButtonParentCenter.gameObject.SetActive(false);
        mComponent.LabelName.gameObject.SetActive(false);
        RefreshUI();
    }

    protected override void InitText()
    {
        for (int i = 0; i < seasonNameList.Count; ++i)
        {
            // Label i takes the name of channel i, so ChannelListData needs at least as many
            // entries as the list has labels.
            seasonNameList[i].text = GameData.ChannelListData[i].Name;
        }
    }

    protected override void OnHide()
    {
        // Once the hook is cleared, kid changes stop refreshing this screen until OnShow or
        // OnParentCenter sets it again.
        RENNOTIA.SGNetwork.OnKidChange = null;
    }

    protected override void OnShow()
    {
        RENNOTIA.SGNetwork.OnKidChange = refreshKid;
        Singleton<SGUSDKCallback>.Get.ShowBanner(true);
        
        if (UIBase<UILoading>.Visible)
            UIBase<UILoading>.Visible = false;

        InitDefaultText(gameObject);
        Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM);

        // The menu is parented under this screen at the panel's depth.
        UIBase<UIMenu>.Get.SetParent(transform, mComponent.Panel.depth, true);
        RefreshUI();
        if (isShowTutorial())
        {
            UIBase<UITutorial>.Get.SetParent(transform);
            UIBase<UITutorial>.Get.SetTutorialPanel(0);
            // The video sprite is drawn one depth above the tutorial background, so it stays
            // visible over it.
            mComponent.SpriteVideo.depth = UIBase<UITutorial>.Get.BGDepth + 1;
            UIBase<UITutorial>.Get.SetHandPosition(0, mComponent.ButtonVideo.transform.localPosition);
            Vector3 handPos = mComponent.ButtonVideo.transform.localPosition;
            // The hint sits 60 units left of and 353 units below the video button's local
            // position.
            handPos.x -= 60.0f;
            handPos.y -= 353.0f;
            UIBase<UITutorial>.Get.SetHintPosition(0, handPos);
            onTutorialVoice();
        }
        else
            mComponent.SpriteVideo.depth = 2;
    }

    void onTutorialVoice()
    {
        // Counts outside 0 to 4 end the chain; after tutorial5 the count is 5, so no further call
        // is scheduled.
        if (mTutorialCount < 0 || mTutorialCount > 4)
        {
            return;
        }

        string voiceName = string.Format("tutorial{0}", (mTutorialCount + 1));
        float length = Singleton<AudioMgr>.Get.PlayVoice(voiceName, "Tutorial/");
        ++mTutorialCount;
        // The next call waits for the length PlayVoice returned, so clips play back to back:
        // tutorial1, then tutorial2 when it ends, and so on up to tutorial5.
        Invoke("onTutorialVoice", length);
    }
    
    bool isShowTutorial()
    {

        // On Android TV the tutorial is marked skipped and hidden, but the return value below
        // still depends only on the flags.
        if(Platform.IsAndroidTV){
            UIBase<UITutorial>.Get.SetTutorialSkip();
            UIBase<UITutorial>.Visible = false;
        }

        // The tutorial shows when the flags are null, have fewer than three entries, or have a
        // false third entry.
        if (GameData.UITutorialFlag == null || GameData.UITutorialFlag.Count < 3 || !GameData.UITutorialFlag[2])
            return true;
        else
            return false;
    }

    IEnumerator WaitToggleChange(int listNo)
    {
        yield return new WaitForSeconds(0.05f);

        // The last scene is rewritten and saved only when it is not a video scene or has a
        // different stage ID.
        if (!GameData.LastScene.IsVideo || GameData.LastScene.StageID != listNo)
        {
            GameData.LastScene = new TLastScene(true)
            {
                StageID = listNo,
                IsVideo = true,
            };
            GameData.SaveLastScene();
        }

        // Any temporary UI other than the lobby is released before the lobby is shown.
        if(!Singleton<UI2D>.Get.IsEqualTempUI<UILobby>())
        {
            Singleton<UI2D>.Get.ReleaseTempUI();
        }
        UIBase<UILobby>.Visible = true;
        // This screen hides 0.2 seconds after the lobby becomes visible.
        yield return new WaitForSeconds(0.2f);
        UIBase<UIGameAndVideo>.Visible = false;
        yield break;
    }

    public void RefreshUI()
    {
        // The sprite name is "Kid_0" plus KidFace, so a KidFace of "3" gives "Kid_03"; a null or
        // empty KidFace falls back to "Kid_00". All four sprites get the same name, so the button
        // looks the same in every state.
        if (!string.IsNullOrEmpty(RENNOTIA.SGData.KidFace))
        {
            string sprite = "Kid_0" + RENNOTIA.SGData.KidFace;
            mComponent.SpriteFace.spriteName = sprite;
            mComponent.ButtonFace.normalSprite = sprite;
            mComponent.ButtonFace.hoverSprite = sprite;
            mComponent.ButtonFace.pressedSprite = sprite;
        }
        else
        {
            mComponent.SpriteFace.spriteName = "Kid_00";
            mComponent.ButtonFace.normalSprite = "Kid_00";
            mComponent.ButtonFace.hoverSprite = "Kid_00";
            mComponent.ButtonFace.pressedSprite = "Kid_00";
        }
    }

    void checkPhoneBind(RENNOTIA.SGMember member)
    {
        // A phone counts as bound only for a non-null member whose Phone is not empty.
        GameData.IsBindPhone = (member != null && !string.IsNullOrEmpty(member.Phone));
    }

    private void refreshKid(string kidName, string kidFace)
    {
        RefreshUI();
    }

    public void OnVideo()
    {
        if (ClassSingleton<TutorialFunction>.Get.IsTutorial)
        {
            // Setting the count to 5 makes any pending onTutorialVoice call return at once; the
            // voice is also stopped, any scheduled call cancelled, and tutorial step 0 marked
            // done.
            mTutorialCount = 5;
            Singleton<AudioMgr>.Get.StopVoice();
            if (IsInvoking("onTutorialVoice"))
                CancelInvoke("onTutorialVoice");
            UIBase<UITutorial>.Get.SetTutorialDone(0);
        }

        // Always the first channel, so an empty ChannelListData throws here.
        int stageID = GameData.ChannelListData[0].ID;
        StartCoroutine(WaitToggleChange(stageID));
    }

    public void OnGame()
    {
        if (ClassSingleton<TutorialFunction>.Get.IsTutorial)
        {
            // During the tutorial the game button only logs and changes nothing.
            Debug.Log("please tap the video button.");
            return;
        }
        else
        {
            // Hides both this screen and the lobby before showing the games screen.
            UIBase<UIGameAndVideo>.Visible = false;
            UIBase<UILobby>.Visible = false;
            UIBase<UIGames>.Visible = true;
        }
    }

    public void OnParentCenter()
    {
        // The kid-change hook is set again before the parental lock opens, because OnHide may have
        // cleared it.
        RENNOTIA.SGNetwork.OnKidChange = refreshKid;
        RENNOTIA.SGNetwork.Get.IsChinaVersion = RENNOTIA.SGData.IsChinaVersion;

        // CN and TW map to their counterparts; every other language falls back to EN.
        switch (GameData.Setting.Language)
        {
            case ELanguage.CN:
                RENNOTIA.SGTextConst.Language = RENNOTIA.ESGLanguage.CN;
                break;
            case ELanguage.TW:
                RENNOTIA.SGTextConst.Language = RENNOTIA.ESGLanguage.TW;
                break;
            default:
                RENNOTIA.SGTextConst.Language = RENNOTIA.ESGLanguage.EN;
                break;
        }

        RENNOTIA.UIParentalLock.Visible = true;
    }

    public void SetDestroyWhenHide(bool destroyWhenHide)
    {
        DestroyWhenHide = destroyWhenHide;
    }
}
