/*
 * Fills the lobby's hot video page. It builds one season tab per channel, then fills big video
 * cards from the selected playlist and wires each card's favourite, play and download buttons back
 * here by index. ShowHotVideo is the entry point: it builds the tabs on the first call only,
 * refreshes the tab text, switches the lobby to the big scroll layout, fills the cards and runs
 * the tutorial step. The card list and the video list are read at the same index, so one callback
 * index reaches both. Choosing a different channel tab refills the cards, and CheckVideoStatus
 * sets each card's lock state.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI class handler for HotVideo
/// </summary>
public class UILobby_HotVideo : MonoBehaviour
{
    private const string SUB_SEASONTAB = "Prefab/UI/Sub/SeasonTab";

    private List<SeasonTab> mTabList;
    private List<UILobby_BigVideo> mBigVideoList;
    private List<TVideoData> mVideoList;
    /// <summary>
    /// ID of the playlist on show. init starts it at 1, and OnTab replaces it with a channel's ID,
    /// so it is compared with ChannelListData IDs, not with tab positions.
    /// </summary>
    private int mPlaylistNo;

    public UIGrid GridTab;

    /// <summary>
    /// initial variables
    /// </summary>
    private void init()
    {
        mPlaylistNo = 1;

        mTabList = new List<SeasonTab>();

        // The prefab is loaded once and cloned per channel, so position i in ChannelListData
        // becomes tab index i. initTabText and OnTab rely on that order to reach the same channel.
        GameObject prefabTab = Resources.Load(SUB_SEASONTAB) as GameObject;
        for (int i = 0; i < GameData.ChannelListData.Length; i++)
        {
            GameObject objTab = GameObject.Instantiate(prefabTab);
            objTab.transform.SetParent(GridTab.transform);
            objTab.transform.localScale = Vector3.one;
            SeasonTab tab = objTab.GetComponent<SeasonTab>();

            int tabIndex = i;
            tab.ToggleTab.SetCallback(this, "OnTab", tabIndex);

            mTabList.Add(tab);
        }
        // Laid out once, after every tab has been parented to the grid.
        GridTab.Reposition();
    }
    /// <summary>
    /// initial Tab Text
    /// </summary>
    private void initTabText()
    {
        // Assumes mTabList holds one tab per channel, as init built it.
        for (int i = 0; i < GameData.ChannelListData.Length; i++)
        {
            mTabList[i].LabelName.text = GameData.ChannelListData[i].Name;
            mTabList[i].LabelLookAhead.text = TextConst.S(1024);
            // The look-ahead label is always given its text but is shown only for channels flagged
            // IsLookAhead.
            mTabList[i].LabelLookAhead.enabled = GameData.ChannelListData[i].IsLookAhead;
        }
    }

    /// <summary>
    /// initial scrollview
    /// </summary>
    private void initScroll()
    {
        // The hot video page uses the big card scroll and hides the table scroll.
        UIBase<UILobby>.Get.MainComponent.BigScrollGroup.SetActive(true);
        UIBase<UILobby>.Get.MainComponent.TableScrollGroup.SetActive(false);
    }

    /// <summary>
    /// download callback
    /// </summary>
    /// <param name="videoIndex">video index</param>
    private void checkToDownload(object videoIndex)
    {
        // The index arrives boxed. OnDownload passes it straight in, or hands it to ShowMessage as
        // the data for this callback.
        int idx = Convert.ToInt32(videoIndex);
        // Marks the card as downloading and logs a download start event under the video's ID.
        mBigVideoList[idx].LockKind = EVideoLock.Downloading;
        Statistic.Get.LogEvent((int)EStatistic.DownloadStart, mBigVideoList[idx].ID.ToString());
    }
    /// <summary>
    /// video item handler
    /// </summary>
    private void initVideoItem()
    {
        // Reads the current playlist and asks the big scroll for that many cards; the loop below
        // walks the returned cards and reads the video at the same index.
        mVideoList = GameData.UserAndVideo.GetPlaylist_Video(mPlaylistNo);
        int amount = mVideoList.Count;

        mBigVideoList = UIBase<UILobby>.Get.MainComponent.SBigScroll.GetBigVideos(amount);
        for (int i = 0; i < mBigVideoList.Count; i++)
        {
            UILobby_BigVideo bigVideo = mBigVideoList[i];

            int videoID = mVideoList[i].ID;
            bigVideo.ID = videoID;
            bigVideo.LabelKind.text = TextConst.S(mVideoList[i].Description);
            bigVideo.LabelTitle.text = TextConst.S(mVideoList[i].Title);

            // Format - 01-01
            bigVideo.LabelNumber.text = string.Format("{0:00}-{1:00}", mVideoList[i].ListNo, mVideoList[i].Episode);

            // Thumbnail
            bigVideo.TextureThumbnail.mainTexture = ClassSingleton<ThumbnailMgr>.Get.GetVideoThumbnail(mVideoList[i].Thumbnail);

            // Copied per card so each button callback carries its own position, which OnFavorite,
            // OnPlay and OnDownload use to index both lists.
            int index = i;
            TUserData data = GameData.UserAndVideo.GetUserData(videoID);
            // A video with no user data yet is not a favourite.
            bigVideo.ToggleFavorite.value = data != null && data.IsFavorite;
            
            bigVideo.ButtonFavorite.SetCallback(this, "OnFavorite", index);
            bigVideo.ButtonPlay.SetCallback(this, "OnPlay", index);
            bigVideo.ButtonDownload.SetCallback(this, "OnDownload", index);
        }
        // The status check runs after the cards are filled. It also creates user records for
        // videos that have none.
        CheckVideoStatus();
        // Layout and scroll reset are deferred to a coroutine instead of running in the same frame
        // as the fill.
        StartCoroutine(ScrollViewReposition());
    }
    /// <summary>
    /// video item ScrollView Reposition
    /// </summary>
    /// <returns></returns>
    private IEnumerator ScrollViewReposition()
    {
        // Waits 0.1 seconds of scaled game time before repositioning the grid and resetting the
        // scroll.
        yield return new WaitForSeconds(0.1f);
        UIBase<UILobby>.Get.MainComponent.SBigScroll.Grid.Reposition();
        UIBase<UILobby>.Get.MainComponent.SBigScroll.Scroll.ResetPosition();
        // The scroll view is placed at x 70 each time, so rebuilding the list does not move it.
        UIBase<UILobby>.Get.MainComponent.SBigScroll.transform.localPosition = new Vector3(70f, 0, 0);
    }

    /// <summary>
    /// initial tutorial step 1 & 2
    /// </summary>
    private void initTutorial()
    {
        // Tutorial steps run only while the tutorial is active. The number of entries in
        // UITutorialFlag chooses the step, and any count other than 1 or 2 shows nothing.
        if (!ClassSingleton<TutorialFunction>.Get.IsTutorial)
        {
            return;
        }
        switch (GameData.UITutorialFlag.Count)
        {
            case 1:
                // Step 1 waits for the player to scroll. When the scroll stops, OnStopMovingScroll
                // completes this step and moves on to step 2.
                UIBase<UILobby>.Get.MainComponent.SBigScroll.Scroll.onStoppedMoving = OnStopMovingScroll;
                UIBase<UITutorial>.Get.SetParent(transform);
                UIBase<UITutorial>.Get.SetTutorialPanel(1);
                UIBase<UITutorial>.Get.SetHandPosition(1, Vector3.zero);
                UIBase<UITutorial>.Get.SetHintPosition(1, new Vector3(0, 300f));
                break;

            case 2:
                // Step 2 removes the scroll handler so more scrolling cannot fire it again. It
                // resets the scroll so that the hand position computed below matches the cards.
                UIBase<UILobby>.Get.MainComponent.SBigScroll.Scroll.onStoppedMoving = null;
                UIBase<UILobby>.Get.MainComponent.SBigScroll.Scroll.ResetPosition();
                UIBase<UITutorial>.Get.SetParent(transform);
                UIBase<UITutorial>.Get.SetTutorialPanel(2);
                // The hand position adds three local offsets: the scroll view, the first card and
                // that card's play button. At least one card must exist.
                Vector3 pos = UIBase<UILobby>.Get.MainComponent.SBigScroll.Scroll.transform.localPosition +
                    mBigVideoList[0].transform.localPosition + mBigVideoList[0].ButtonPlay.transform.localPosition;
                UIBase<UITutorial>.Get.SetHandPosition(2, pos);
                UIBase<UITutorial>.Get.SetHintPosition(2, new Vector3(0, 300f));
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// remove Download callback
    /// </summary>
    void OnDisable()
    {
        // Before the first fill there are no cards, so there are no download callbacks to remove.
        if (mBigVideoList == null)
        {
            return;
        }
        for (int i = 0; i < mBigVideoList.Count; i++)
        {
            mBigVideoList[i].RemoveDownloadCallback();
        }
    }

    /// <summary>
    /// init tab & big video text
    /// </summary>
    public void InitText()
    {
        // Only refreshes UI that is already built. Before the first ShowHotVideo both lists are
        // null and nothing happens.
        if (mTabList == null || mBigVideoList == null)
        {
            return;
        }
        initTabText();
        // Only the kind and title labels are looked up again through TextConst; the number label
        // and thumbnail are left as they are.
        for (int i = 0; i < mBigVideoList.Count; i++)
        {
            UILobby_BigVideo bigVideo = mBigVideoList[i];
            bigVideo.LabelKind.text = TextConst.S(mVideoList[i].Description);
            bigVideo.LabelTitle.text = TextConst.S(mVideoList[i].Title);
        }
    }
    /// <summary>
    /// show hot video
    /// </summary>
    public void ShowHotVideo()
    {
        // Tabs are created on the first call only; later calls reuse them and refresh their text.
        if (mTabList == null)
        {
            init();
        }
        initTabText();
        initScroll();
        initVideoItem();
        initTutorial();
    }

    /// <summary>
    /// when stop Moving Scroll
    /// </summary>
    public void OnStopMovingScroll()
    {
        // Once the flag count reaches 2 or more, step 1 is over and later scroll stops are
        // ignored.
        if (GameData.UITutorialFlag.Count >= 2)
        {
            return;
        }
        // Marks step 1 done, then calls initTutorial again so that whatever step the new flag
        // count selects is shown.
        UIBase<UITutorial>.Get.SetTutorialDone(1);
        initTutorial();
    }
    /// <summary>
    /// when Slide Animation End
    /// </summary>
    public void OnSlideAniEnd()
    {
        UIBase<UITutorial>.Get.EnableBGCollider = false;
    }

    /// <summary>
    /// click tab callback
    /// </summary>
    /// <param name="index">index</param>
    public void OnTab(int index)
    {
        // tutorial
        if (ClassSingleton<TutorialFunction>.Get.IsTutorial)
        {
            return;
        }

        // A tab whose toggle is off gets its label shrunk to 35 and nothing else happens; the
        // selected tab's label grows to 60.
        if (!mTabList[index].ToggleTab.value)
        {
            mTabList[index].LabelName.fontSize = 35;        // 縮小
            return;
        }
        mTabList[index].LabelName.fontSize = 60;            // 放大

        // Cards are refilled only when the tab's channel differs from the playlist on show, so
        // picking the current tab again only resizes its label.
        if (mPlaylistNo != GameData.ChannelListData[index].ID)
        {
            mPlaylistNo = GameData.ChannelListData[index].ID;
            initVideoItem();
        }
    }
    /// <summary>
    /// set Favorite callback
    /// </summary>
    /// <param name="index">index</param>
    public void OnFavorite(int index)
    {
        // tutorial
        if (ClassSingleton<TutorialFunction>.Get.IsTutorial)
        {
            return;
        }
        // Indices past the card list are ignored.
        if (index >= mBigVideoList.Count)
        {
            return;
        }
        // The toggle's current value is taken as the new favourite state. It is stored by video ID
        // and saved at once, and a favourite being added is also logged. The hint text is chosen
        // by the state and formatted with the video's title.
        bool fav = mBigVideoList[index].ToggleFavorite.value;
        GameData.UserAndVideo.SetIsFavorite(mVideoList[index].ID, fav);
        GameData.UserAndVideo.Save();
        
        if (fav)
        {
            Statistic.Get.LogEvent((int)EStatistic.AddFavorite, mVideoList[index].ID.ToString());
            UIBase<UIHint>.Get.ShowHint(string.Format(TextConst.S(1139), TextConst.S(mVideoList[index].Title)), EHint.Normal);
        }
        else
        {
            UIBase<UIHint>.Get.ShowHint(string.Format(TextConst.S(1140), TextConst.S(mVideoList[index].Title)), EHint.Normal);
        }
    }
    /// <summary>
    /// click to play video callback
    /// </summary>
    /// <param name="index">index</param>
    public void OnPlay(int index)
    {
        // The index is checked against the video list, but it is then also used on the card list.
        if (index >= mVideoList.Count)
        {
            return;
        }
        // tutorial
        if (ClassSingleton<TutorialFunction>.Get.IsTutorial)
        {
            // During the tutorial, playing at step 1 or step 2 marks step 2 done and hides the
            // tutorial overlay. Playback then goes on as usual.
            if(GameData.UITutorialFlag.Count == 1 || GameData.UITutorialFlag.Count == 2)
            {
                UIBase<UITutorial>.Get.SetTutorialDone(2);
                UIBase<UITutorial>.Visible = false;
            }
        }
        // The played card is marked selected before the lobby starts playback of that video ID.
        mBigVideoList[index].ToggleSelect.value = true;
        UIBase<UILobby>.Get.DoPlay(mVideoList[index].ID);
    }
    /// <summary>
    /// click to Download callback
    /// </summary>
    /// <param name="index">index</param>
    public void OnDownload(int index)
    {
        // tutorial
        if (ClassSingleton<TutorialFunction>.Get.IsTutorial)
        {
            return;
        }
        if (index >= mBigVideoList.Count)
        {
            return;
        }
        // With ELanguage.CN, a confirmation message comes first, and its callback is
        // checkToDownload with the index as data. Other languages start the download at once.
        if (GameData.SysLang == ELanguage.CN)
        {
            UIBase<UIMessage>.Get.ShowMessage(TextConst.S(1134), 
                TextConst.S(1135), checkToDownload, null, index, false);
        }
        else
        {
            checkToDownload(index);
        }
    }

    /// <summary>
    /// check video status
    /// </summary>
    public void CheckVideoStatus()
    {
        // For each video, a user record is created with the current playlist number if none
        // exists. The lock state then follows this priority: a card in the download schedule shows
        // Downloading, a finished download shows LocalWatch, and anything else shows OnlineWatch.
        for (int i = 0; i < mVideoList.Count; i++)
        {
            int videoID = mVideoList[i].ID;
            TUserData userData;
            if (!GameData.UserAndVideo.DUser.ContainsKey(videoID))
            {
                userData = new TUserData(mPlaylistNo, videoID);
                GameData.UserAndVideo.SetUserData(userData);
            }
            else
            {
                userData = GameData.UserAndVideo.DUser[videoID];
            }

            if (mBigVideoList[i].IsInDownloadSchedule())
            {
                mBigVideoList[i].LockKind = EVideoLock.Downloading;
            }
            else if (userData.IsDownloadDone)
            {
                mBigVideoList[i].LockKind = EVideoLock.LocalWatch;
            }
            else
            {
                mBigVideoList[i].LockKind = EVideoLock.OnlineWatch;
            }
        }
    }
}
