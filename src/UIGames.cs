/*
 * Drives the game selection screen. It builds one tab per GameData.StageTabeData entry. Choosing a
 * tab filters GameData.StageData by Kind into mNowStageData, reuses or instantiates enough big
 * frames, fills them, and records each stage ID's frame index in mIDToIndex. SetButtonLock then
 * gives each frame a lock kind from login state, unlock records, silver cost and video flags, and
 * OnGames walks a similar chain of checks when a play button is pressed. Starting a game waits in
 * a coroutine, maps the stage ID to a UI name and asks ResourceMgr to load it; the load callback
 * shows that game and hides this screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RENNOTIA;

public class UIGames : UIBase<UIGames>
{
    const string PATH_SUB_BIGFRAME = "Prefab/UI/Sub/GameFrame_02";
    const string PATH_SUB_BIGCELL = "Prefab/UI/Sub/GameBigCell";
    const string SUB_STAGETAB = "Prefab/UI/Sub/StageTab";
    const int MAX_CELL_GAMES = 12;
    UIGamesComponent mComponent;

    List<UIGamesButton> mGameSmallFrames;
    /// <summary>
    /// Pooled frames that only grow: surplus frames are deactivated rather than destroyed, so Count
    /// can exceed mNowStageData.Count and every loop over the current page must use
    /// mNowStageData.Count.
    /// </summary>
    List<UIGamesBigFrame> mGameBigFrames;
    List<TStageData> mNowStageData; //目前關卡的列表
    /// <summary>
    /// Cleared and refilled in initFrameData on each page change; the index it stores is shared by
    /// mNowStageData and mGameBigFrames, so lookups by ID only reach stages on the active tab.
    /// </summary>
    Dictionary<int, int> mIDToIndex;  // 快速ID到位置
    /// <summary>
    /// One SeasonTab per GameData.StageTabeData entry, in the same order; list index plus one is
    /// the EUIGamesPage value used by OnTab.
    /// </summary>
    List<SeasonTab> mTabList;

    bool mIsBigView;
    /// <summary>
    /// The setter only retargets the drag scroll view and swaps the scale button sprite; the two
    /// scroll views themselves are shown and hidden by OnScale and init.
    /// </summary>
    public bool IsBigView
    {
        get { return mIsBigView; }
        set
        {
            mIsBigView = value;

            if (value)
            {
                mComponent.DragScrollView.scrollView = mComponent.ScrollViewBig;
                UIButtonExt.SetSprite(mComponent.ButtonScale, "Less");
            }
            else
            {
                mComponent.DragScrollView.scrollView = mComponent.ScrollViewSmall;
                UIButtonExt.SetSprite(mComponent.ButtonScale, "Plus");
            }
        }
    }

    /// <summary>
    /// Current tab; its integer value is compared with TStageData.Kind in getNowStage.
    /// </summary>
    EUIGamesPage mPage;
    GameObject mGameFramePrefab;

    /// <summary>
    /// Stage last handled by OnLock or OnGames.
    /// </summary>
    TStageData mStageData;
    /// <summary>
    /// Written in WaitToggleChange and read in openGame after the asynchronous UI load, so it
    /// carries the chosen stage ID across that load.
    /// </summary>
    int selectGameID;
    protected override void InitComponent()
    {
        DestroyWhenHide = false;
        mComponent = gameObject.GetComponent<UIGamesComponent>();
        UIButtonExt.SetCallback(mComponent.ButtonHome, OnHome);
        UIButtonExt.SetCallback(mComponent.ButtonScale, OnScale);
        UIButtonExt.SetCallback(mComponent.ButtonInfoMask, OnCloseMoreInfo);

        


        // Kept for createFrame, which instantiates it whenever a page needs more frames than the
        // pool holds.
        mGameFramePrefab = Resources.Load(PATH_SUB_BIGFRAME) as GameObject;

        var bigCellPrefab = Resources.Load(PATH_SUB_BIGCELL) as GameObject;
        var stageTab = Resources.Load(SUB_STAGETAB) as GameObject;

        mTabList = new List<SeasonTab>();
        // Tab i registers OnTab with argument i, which OnTab turns into page i + 1.
        for (int i = 0; i < GameData.StageTabeData.Length; i++) { 
            var tabObject = UnityEngine.Object.Instantiate(stageTab);
            tabObject.transform.SetParent(mComponent.GridTab.transform);
            tabObject.transform.localScale = Vector3.one;

            var tab = tabObject.GetComponent<SeasonTab>();
            tab.LabelName.text = GameData.StageTabeData[i].Name.ToString();

            tab.ToggleTab.SetCallback(this, "OnTab", i);
            mTabList.Add(tab);
        }

        // Must run after the tab loop, because init hides the tab bar when mTabList holds fewer
        // than two tabs.
        init();
    }

    /// <summary>
    /// Refreshes localized texts for the frames of the current page, and returns early if the
    /// component or the page list is not set up yet. It indexes mGameBigFrames by page position, so
    /// it relies on createFrame having made at least that many frames.
    /// </summary>
    protected override void InitText()
    {
        if (mComponent == null) return;
        if (mNowStageData == null) return;

        for (int i = 0; i < mNowStageData.Count; i++)
        {
            mGameBigFrames[i].LabelName.text = TextConst.S(mNowStageData[i].Title);

            // A SubTitle of 0 means no subtitle, so the label is hidden instead of showing text.
            if (mNowStageData[i].SubTitle != 0)
            {
                mGameBigFrames[i].LabelSubTitle.gameObject.SetActive(true);
                mGameBigFrames[i].LabelSubTitle.text = TextConst.S(mNowStageData[i].SubTitle);
            }
            else
            {
                mGameBigFrames[i].LabelSubTitle.gameObject.SetActive(false);
            }

            mGameBigFrames[i].LabelDescription.text = TextConst.S(mNowStageData[i].Description);
        }
    }

    /// <summary>
    /// Runs on every show: restarts the music, reparents the menu at this panel's depth, shows the
    /// banner and recomputes lock states, so login or purchase changes made elsewhere show on
    /// return.
    /// </summary>
    protected override void OnShow()
    {
        Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM);

        UIBase<UIMenu>.Get.SetParent(transform, mComponent.Panel.depth, true);

        Singleton<SGUSDKCallback>.Get.ShowBanner(true);
        InitDefaultText(gameObject);
        SetButtonLock();
    }

    /// <summary>
    /// Hides the banner that OnShow turned on.
    /// </summary>
    protected override void OnHide()
    {
        Singleton<SGUSDKCallback>.Get.ShowBanner(false);
    }
    //================================================================

    void init()
    {
        // Starts in big view; this assignment also points the drag scroll view at ScrollViewBig.
        IsBigView = true;
        // Only sets the default page; in this code frames are built by initPage, which is called
        // only from OnTab.
        mPage = EUIGamesPage.VideoGame;
        mNowStageData = new List<TStageData>();
        mIDToIndex = new Dictionary<int, int>();

        mGameBigFrames = new List<UIGamesBigFrame>();

        mComponent.ScrollViewBig.gameObject.SetActive(true);
        mComponent.ScrollViewSmall.gameObject.SetActive(false);

        // With zero or one tab the tab bar is hidden and the big scroll view is moved to y = 0 to
        // use the space.
        if (mTabList.Count < 2)
        {
            mComponent.UITab.SetActive(false);
            mComponent.ScrollViewBig.transform.localPosition = new Vector3(mComponent.ScrollViewBig.transform.localPosition.x,0,0);
        }
    }

    /// <summary>
    /// Order matters: the stage list must be filled before frames are sized to it, and frames must
    /// exist before initFrameData writes into them by index.
    /// </summary>
    void initPage()
    {
        getNowStage();
        createFrame();
        initFrameData();
    }

    /// <summary>
    /// 取和所選頁面相同主題的關數
    /// </summary>
    void getNowStage()
    {
        // Keeps GameData.StageData order; for example, page 2 collects every entry whose Kind is
        // 2.
        mNowStageData.Clear();
        int page = (int)mPage;
        for (int i = 0; i < GameData.StageData.Length; i++)
        {
            if (GameData.StageData[i].Kind != page) continue;
            mNowStageData.Add(GameData.StageData[i]);
        }
    }

    /// <summary>
    /// 依照mNowStageData給予框格
    /// </summary>
    void createFrame()
    {
        // Hides every pooled frame, then either reactivates the first length of them or, if the
        // pool is short, activates all and instantiates the difference. For example, 5 pooled and
        // 8 stages shows all 5 and adds 3 new frames; 8 pooled and 5 stages leaves frames 5 to 7
        // hidden.
        int length = mNowStageData.Count;
        for (int i = 0; i < mGameBigFrames.Count; i++)
            mGameBigFrames[i].gameObject.SetActive(false);

        if (mGameBigFrames.Count >= length)
        {
            for (int i = 0; i < length; i++)
                mGameBigFrames[i].gameObject.SetActive(true);
            return;
        }

        for (int i = 0; i < mGameBigFrames.Count; i++)
            mGameBigFrames[i].gameObject.SetActive(true);


        var needAdd = length - mGameBigFrames.Count;
        for (int i = 0; i < needAdd; i++)
        {
            var frameObject = GameObject.Instantiate(mGameFramePrefab);
            // Parented under ScrollViewBig so the UIGrid there lays it out in
            // ScrollViewReposition.
            frameObject.transform.SetParent(mComponent.ScrollViewBig.transform);
            frameObject.transform.localScale = Vector3.one;
            var frame = frameObject.GetComponent<UIGamesBigFrame>();

            mGameBigFrames.Add(frame);
        }
    }

    /// <summary>
    /// 用mNowStageData給予每格訊息
    /// </summary>
    void initFrameData()
    {
        // Cleared first because Dictionary.Add throws on an existing key; a stage ID listed twice
        // on one page would still throw at the Add below.
        mIDToIndex.Clear();

        for (int i = 0; i < mNowStageData.Count; ++i)
        {
            int id = mNowStageData[i].ID;
            //設定按鈕組件
            mGameBigFrames[i].ButtonPlay.SetCallback(this, "OnGames", id);

            mGameBigFrames[i].ButtonLock.SetCallback(this, "OnLock", id);

            mGameBigFrames[i].ButtonSilver.SetCallback(this, "OnSilver", id);
            mGameBigFrames[i].ButtonSilver.SetLabel(string.Format("{0}",mNowStageData[i].Silver));
            // A Description of 0 means there is no extra info, so the more-info button is hidden
            // and gets no callback.
            if (mNowStageData[i].Description == 0)
            {
                mGameBigFrames[i].ButtonMoreInfo.gameObject.SetActive(false);
            }
            else
            {
                mGameBigFrames[i].ButtonMoreInfo.gameObject.SetActive(true);
                mGameBigFrames[i].ButtonMoreInfo.SetCallback(this, "OnMoreInfo", id);
            }
            // Resets the selection toggle, info toggle and description panel, because a pooled
            // frame may still hold these states from a previous page.
            mGameBigFrames[i].ToggleFrame.Set(false, false);
            var toggle = mGameBigFrames[i].ButtonMoreInfo.GetComponent<UIToggle>();
            toggle.value = false;
            mGameBigFrames[i].GameObjectDescriptionGroup.SetActive(false);
            mGameBigFrames[i].SpriteThumbnail.spriteName = mNowStageData[i].Thumbnail;
            mGameBigFrames[i].LabelName.text = TextConst.S(mNowStageData[i].Title);

            if (mNowStageData[i].SubTitle != 0)
            {
                mGameBigFrames[i].LabelSubTitle.gameObject.SetActive(true);
                mGameBigFrames[i].LabelSubTitle.text = TextConst.S(mNowStageData[i].SubTitle);
            }
            else
            {
                mGameBigFrames[i].LabelSubTitle.gameObject.SetActive(false);
            }

            mGameBigFrames[i].LabelDescription.text = TextConst.S(mNowStageData[i].Description);

            mIDToIndex.Add(id, i);
        }

        // Layout is deferred: the coroutine waits 0.1 s before repositioning the grid, after the
        // newly activated frames are in place.
        StartCoroutine(ScrollViewReposition());
    }

    /// <summary>
    /// After the delay, lays out the grid children and resets the scroll position, then shifts the
    /// view 70 units right on x and forces y and z to 0.
    /// </summary>
    IEnumerator ScrollViewReposition()
    {
        yield return new WaitForSeconds(0.1f);

        UIGrid grid = mComponent.ScrollViewBig.gameObject.GetComponent<UIGrid>();
        grid.Reposition();
        mComponent.ScrollViewBig.ResetPosition();
        mComponent.ScrollViewBig.transform.localPosition = new Vector3(mComponent.ScrollViewBig.transform.localPosition.x + 70, 0, 0);
    }

    /// <summary>
    /// Waits sec seconds (1.4 or 0.2, chosen in PlayGame) and then maps the stage ID to a UI name.
    /// IDs 10, 16, 17 share one UI, as do 11, 14, 15; openGame tells them apart by level. An ID not
    /// listed leaves the name empty, so nothing is loaded.
    /// </summary>
    IEnumerator WaitToggleChange(int id, float sec)
    {
        yield return new WaitForSeconds(sec);

        var name = string.Empty;
        // Stored before the load so openGame, run from the load callback, knows which game to
        // show.
        selectGameID = id;
        switch (id)
        {
            case 1:
                name = "UIHopToIt";
                break;
            case 2:
                name = "UIWhichFish";
                break;
            case 3:
                name = "UIHouseHunt";
                break;
            case 4:
                name = "UIQuackSnacks";
                break;
            case 5:
                name = "UINightLight";
                break;
            case 6:
                name = "UISoundsLikeFun";
                break;
            case 7:
                name = "UIRoundAndRound";
                break;
            case 8:
                name = "UIPaintSplat";
                break;
            case 9:
                name = "UIShadowShapes";
                break;
            case 10:
            case 16:
            case 17:
                name = "UIMemoryGame";
                break;
            case 11:
            case 14:
            case 15:
                name = "UIPuzzle";
                break;
            case 12:
                name = "UIFishSwish";
                break;
            case 13:
                name = "UIQuacksApples";
                break;
            case 18:
                name = "UIHumAlong";
                break;
        }

        if (!string.IsNullOrEmpty(name))
        {
            Singleton<ResourceMgr>.Get.LoadUI(name, () => openGame());
        }
    }

    /// <summary>
    /// Shows the UI for selectGameID, and its cases must stay in step with the switch in
    /// WaitToggleChange. The loading screen is hidden in every case, including an unknown ID; only
    /// a known ID logs the event, updates the last scene and closes this screen.
    /// </summary>
    void openGame()
    {
        var isOk = true;
        switch (selectGameID)
        {
            case 1://UIHopToIt
                UIHopToIt.Visible = true;
                break;
            case 2:
                UIWhichFish.Visible = true;
                break;
            case 3:
                UIHouseHunt.Visible = true;
                break;
            case 4:
                UIQuackSnacks.Visible = true;
                break;
            case 5:
                UINightLight.Visible = true;
                break;
            case 6:
                UISoundsLikeFun.Visible = true;
                break;
            case 7:
                UIRoundAndRound.Visible = true;
                break;
            case 8:
                UIPaintSplat.Visible = true;
                break;
            case 9:
                UIShadowShapes.Visible = true;
                break;
            case 10:
                UIMemoryGame.Get.Play(UIMemoryGame.EMemoryLevel.Easy);
                break;
            case 16:
                UIMemoryGame.Get.Play(UIMemoryGame.EMemoryLevel.Normal);
                break;
            case 17:
                UIMemoryGame.Get.Play(UIMemoryGame.EMemoryLevel.Hard);
                break;
            case 11:
                UIPuzzle.Get.Play(UIPuzzle.EPuzzleLevel.Easy);
                break;
            case 14:
                UIPuzzle.Get.Play(UIPuzzle.EPuzzleLevel.Normal);
                break;
            case 15:
                UIPuzzle.Get.Play(UIPuzzle.EPuzzleLevel.Hard);
                break;
            case 12:
                UIFishSwish.Visible = true;
                break;
            case 13:
                UIQuacksApples.Visible = true;
                break;
            case 18:
                UIHumAlong.Visible = true;
                break;
            default:
                isOk = false;
                break;
        }

        UILoading.Visible = false;

        if (isOk)
        {
            Statistic.Get.LogEvent((int)EStatistic.PlayGame, selectGameID.ToString());

            // 只記錄最後一個選了的遊戲 如果 最後一個圖卡的關卡 不是該遊戲  或者 上次紀錄是影片  則 把玩樂時間設為 0
            if (GameData.LastScene.IsVideo || GameData.LastScene.StageID != selectGameID)
            {
                GameData.LastScene = new TLastScene(true) { StageID = selectGameID, IsVideo = false };
                GameData.SaveLastScene();
                GameData.PlayingSecond = 0;
            }

            UIGames.Visible = false;
        }
    }

    void doLogin()
    {
        SOLMEVIO.Login();
    }

    /// <summary>
    /// Callback from the message box opened in OnGames; it receives the stage ID as an object,
    /// ignores IDs not on the current page, and shakes the silver button only in big view.
    /// </summary>
    void hintSpendCoin( object gameId)
    {
        int id = Convert.ToInt32(gameId);
        if (!mIDToIndex.ContainsKey(id))
            return;

        int index = mIDToIndex[id];

        if (IsBigView)
        {
            mGameBigFrames[index].ShakeCoin();
        }
    }

    /// <summary>
    /// Precondition: id must be on the current page, since mIDToIndex is indexed directly. It
    /// selects the frame's toggle and picks a delay: 0.2 s when a temp UI exists and the last scene
    /// was this stage, otherwise 1.4 s with the loading screen shown.
    /// </summary>
    public void PlayGame(int id)
    {
        int index = mIDToIndex[id];
        mGameBigFrames[index].ToggleFrame.value = true;

        float sec = 1.4f;
        if (Singleton<UI2D>.Get.TempUI != null&&GameData.LastScene != null && GameData.LastScene.StageID == id) //是否為相同遊戲
        {
            sec = 0.2f;
        }
        else
        {
            UILoading.Visible = true;
        }

        StartCoroutine(WaitToggleChange(id,sec));
    }
    //==============================================================

    public void OnHome()
    {
        OnCloseMoreInfo();

        UIGames.Visible = false;
        UIGameAndVideo.Visible = true;
    }

    /// <summary>
    /// Flips the view and shows exactly one of the two scroll views to match.
    /// </summary>
    public void OnScale()
    {
        IsBigView = !IsBigView;

        if (IsBigView)
        {
            mComponent.ScrollViewBig.gameObject.SetActive(true);
            mComponent.ScrollViewSmall.gameObject.SetActive(false);
        }
        else
        {
            mComponent.ScrollViewBig.gameObject.SetActive(false);
            mComponent.ScrollViewSmall.gameObject.SetActive(true);
        }
        
    }
    /// <summary>
    /// 換頁鈕
    /// </summary>
    /// <param name="index">對應EUIGamesPage - 1</param>
    public void OnTab(int index)
    {
        // Returns unless this tab's toggle is on, so only the tab being selected rebuilds the
        // page.
        if (!mTabList[index].ToggleTab.value) return;
        var page = index + 1;

        // SetButtonLock must come after initPage, because it reads the new mNowStageData and
        // frames.
        mPage = EnumUtil.IntToEnum<EUIGamesPage>(page);
        initPage();

        SetButtonLock();
    }
    /// <summary>
    /// 鎖的圖表
    /// </summary>
    /// <param name="id">與mIDToIndex相同的ID </param>
    public void OnLock(int id)
    {
        Debug.LogFormat("OnLock: id:{0}", id);
        if (!GameData.DStageData.ContainsKey(id)) return;

        mStageData = GameData.DStageData[id];
        if (SGData.IsChinaVersion)
        {
            if (GameData.DShopData.ContainsKey(mStageData.ChannelProduct))
            {
                UIBase<UIPay>.Get.ShowPay(mStageData);
            }
        }
        else
        {
            if (GameData.DShopData.ContainsKey(mStageData.ChannelProduct))
            {
                UIBase<UIPay>.Get.ShowPay(mStageData);
            }
            else
            { 
                if( mStageData.Kind > 1 )
                    UIBase<UIPay>.Get.ShowPay(mStageData);
            }
        }
    }
    /// <summary>
    /// 進入遊戲
    /// </summary>
    /// <param name="id">與mIDToIndex相同的ID </param>
    public void OnGames(int id)
    {
        if (GameData.DStageData.ContainsKey(id))
        {
            var data = GameData.DStageData[id];
            mStageData = data;

            var isCanPlay = true;
            isCanPlay = SGData.IsLogin;
            if (!isCanPlay)  // 尚未登入
            {
                if (data.Login == 0)
                {
                    PlayGame(id);
                }
                else
                {
                    doLogin();
                }
            }
            else if (GameData.GameRecord.CheckStageOpen( data.ID ) || GameData.CheckVideoFlag(ref data.VideoOpen))
            {
                PlayGame(id);
            }
            else if (data.Silver > 0)  // 是否銀幣解
            {
                var content = string.Format(TextConst.S(1130), TextConst.S(data.Title));
                // id is passed as the callback argument, and hintSpendCoin converts it back to an
                // int.
                UIBase<UIMessage>.Get.ShowMessage(TextConst.S(1124), content, hintSpendCoin, null, id, true);
            }
            else if (data.VideoOpen != null && !GameData.CheckVideoFlag(ref data.VideoOpen))  //是否影片解
            {
                var videoName = string.Empty;
                // Finds the first unlocking video missing from the player's record and uses its
                // title; if that video has no DVideoData entry the name stays empty, and the loop
                // stops there anyway.
                for (int i = 0; i < data.VideoOpen.Length; i++)
                {
                    if (GameData.GameRecord.Videos == null || !GameData.GameRecord.Videos.ContainsKey(data.VideoOpen[i]))
                    {
                        if (GameData.DVideoData.ContainsKey(data.VideoOpen[i]))
                        {
                            videoName = TextConst.S(GameData.DVideoData[data.VideoOpen[i]].Title);
                        }

                        break;
                    }
                }

                var content = string.Format(TextConst.S(1123), videoName);
                UIBase<UIMessage>.Get.ShowMessage(TextConst.S(1124), content);
            }
            else
            {
                PlayGame(id);
            }
        }
    }

    /// <summary>
    /// Expects id to be in DStageData. It warns and stops when the silver balance is below the
    /// cost; otherwise it asks for confirmation and hands TransactionMgr.AskBuyStage a TSpendCoin
    /// that carries SetButtonLock, so locks can be refreshed after the purchase.
    /// </summary>
    public void OnSilver(int id)
    {
        TStageData data = GameData.DStageData[id];

        if (GameData.GameRecord.Silver < data.Silver)
        {
            UIBase<UIHint>.Get.ShowHint(TextConst.S(1129), EHint.Warn);
            return;
        }

        string content = string.Format(TextConst.S(1126), data.Silver, TextConst.S(data.Title));
        TSpendCoin info = new TSpendCoin(id, (int)ECoinType.Silver,SetButtonLock);

        UIBase<UIMessage>.Get.ShowMessage(TextConst.S(1124), content, ClassSingleton<TransactionMgr>.Get.AskBuyStage, null, info,false);
    }

    /// <summary>
    /// Same flow as OnSilver but for gold; when gold is short, it offers the menu's buy-gold action
    /// instead of a warning.
    /// </summary>
    public void OnGold(int id)
    {
        TStageData data = GameData.DStageData[id];
        //黃金不夠
        if (GameData.GameRecord.Gold < data.Gold)
        {
            UIBase<UIMessage>.Get.ShowMessage(TextConst.S(1127), TextConst.S(1128), UIBase<UIMenu>.Get.OnBuyGold, null, false);
            return;
        }

        string content = string.Format(TextConst.S(1125), data.Gold, TextConst.S(data.Title));
        TSpendCoin info = new TSpendCoin(id, (int)ECoinType.Gold, SetButtonLock);

        UIBase<UIMessage>.Get.ShowMessage(TextConst.S(1124), content, ClassSingleton<TransactionMgr>.Get.AskBuyStage, null, info, false);
    }

    /// <summary>
    /// Closes every open description panel and clears its info toggle so the toggle and the panel
    /// stay in agreement.
    /// </summary>
    public void OnCloseMoreInfo()
    {
        for (int i = 0; i < mGameBigFrames.Count; ++i)
        {
            if (mGameBigFrames[i].GameObjectDescriptionGroup.activeInHierarchy)
            {
                mGameBigFrames[i].GameObjectDescriptionGroup.SetActive(false);
                var toggle = mGameBigFrames[i].ButtonMoreInfo.gameObject.GetComponent<UIToggle>();
                toggle.value = false;
            }
        }
    }

    /// <summary>
    /// Works like an accordion: it closes every other open panel, then makes this frame's panel
    /// follow its own toggle. An open panel lets the name label use 3 lines, a closed one 2.
    /// </summary>
    public void OnMoreInfo(int id)
    {
        if (!mIDToIndex.ContainsKey(id))
            return;

        int index = mIDToIndex[id];
        var toggle = mGameBigFrames[index].ButtonMoreInfo.gameObject.GetComponent<UIToggle>();

        for (int i = 0; i < mGameBigFrames.Count; ++i)
        {
            if (i == index) continue;

            if (mGameBigFrames[i].GameObjectDescriptionGroup.activeInHierarchy)
            {
                mGameBigFrames[i].GameObjectDescriptionGroup.SetActive(false);
                mGameBigFrames[i].ButtonMoreInfo.gameObject.GetComponent<UIToggle>().value = false;
            }
        }

        var active = toggle.value;
        mGameBigFrames[index].GameObjectDescriptionGroup.SetActive(active);

        if (active)
        {
            mGameBigFrames[index].LabelName.maxLineCount = 3;
        }
        else
        {
            mGameBigFrames[index].LabelName.maxLineCount = 2;
        }

    }

    /// <summary>
    /// Sets a lock kind for each frame on the current page; frames beyond mNowStageData.Count are
    /// left as they are. Is360 forces Play. When not logged in, the stage's Login field picks Play
    /// or Login. Otherwise the order is: open or video flag set gives Play, nonzero silver gives
    /// Coin, unwatched unlocking video gives Quest, IsLock gives Pay, and anything else gives Play.
    /// </summary>
    public void SetButtonLock()
    {
        for (int i = 0; i < mNowStageData.Count; ++i)
        {
            var bigFrame = mGameBigFrames[i];
            var isLogin = true;
            isLogin = SGData.IsLogin;
            if (Platform.Is360)
            {
                bigFrame.LockKind = EGameLock.Play;
            }
            else if (!isLogin)
            {
                if (mNowStageData[i].Login == 0)
                {
                    bigFrame.LockKind = EGameLock.Play;
                }
                else
                {
                    bigFrame.LockKind = EGameLock.Login;
                }
            }
            else
            {
                TStageData data = mNowStageData[i];

                if (GameData.GameRecord.CheckStageOpen(data.ID) || GameData.CheckVideoFlag(ref data.VideoOpen))
                {
                    mGameBigFrames[i].LockKind = EGameLock.Play;
                }
                else if (data.Silver != 0)
                {
                    mGameBigFrames[i].LockKind = EGameLock.Coin;
                }
                else if (data.VideoOpen != null && !GameData.CheckVideoFlag(ref data.VideoOpen))
                {
                    bigFrame.LockKind = EGameLock.Quest;
                }
                else if (data.IsLock)
                {
                    mGameBigFrames[i].LockKind = EGameLock.Pay;
                }
                else
                {
                    mGameBigFrames[i].LockKind = EGameLock.Play;
                }
            }
        }
    }
}
