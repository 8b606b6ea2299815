/*
 * Runs the downloaded-videos page: it lists every downloaded video in table rows, shows total disk
 * use, and deletes one video or a selected set after a confirmation. ShowDownloadMgr initializes
 * lazily, clears the selection, rebuilds the rows and requests view counts once; counts arrive in
 * OnStatisticsData, from YouTube through a callback or from the AQY player directly, and are
 * cached by video id. The selection is kept as ids, so it survives the row rebuild after a single
 * delete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILobby_DownloadMgr : MonoBehaviour {
    private static Color BG1 = new Color32(243, 240, 188, 255);
    private static Color BG2 = new Color32(220, 216, 167, 255);
    public UILabel LabelCapacity;
    public UILabel LabelSelectedCount;
    public GameObject SelectedGroup;
    public UIButton ButtonDeleteSelected;
    public UILabel LabelViewCount;

    private List<UILobby_DownloadItem> mDownloadItemList;
    private List<TUserData> mUserList;

    /// <summary>
    /// Ids of rows whose select toggle is on; drives the selected-count group and delete-selected.
    /// </summary>
    private HashSet<int> mSelectItemSet;
    private Dictionary<int, TVideoStatistics> mVideoStatisticsDic;

    public struct TVideoStatistics {
        public int ViewCountTW;
        public int ViewCountCN;
        public int ViewCountEN;

        /// <summary>
        /// CN and TW pick their own count; every other language falls back to the EN count.
        /// </summary>
        public int ViewCount {
            get {
                switch (GameData.Setting.Language) {
                    case ELanguage.CN:      return ViewCountCN;
                    case ELanguage.TW:      return ViewCountTW;
                    default:                return ViewCountEN;
                }
            }
        }
    }

    private void init() {
        mDownloadItemList = new List<UILobby_DownloadItem>();
        mVideoStatisticsDic = new Dictionary<int, TVideoStatistics>();
        mSelectItemSet = new HashSet<int>();
        ButtonDeleteSelected.SetCallback(OnDeleteSelected);
        // On the AQY platform the view count label is hidden and no YouTube callback is
        // registered; getViewCount then returns an empty string for every row.
        if (!Platform.IsUseAQY) {
            Singleton<YoutubeSearch>.Get.Init();
            Singleton<YoutubeSearch>.Get.VideosStatisticsCallback = OnStatisticsData;
            LabelViewCount.gameObject.SetActive(true);
        }
        else {
            LabelViewCount.gameObject.SetActive(false);
        }
    }

    // Search All View Count.
    private void initViewCount() {
        // Requests counts only while the cache is empty, so later shows reuse it. The AQY path
        // fills the cache at once, while YouTube replies later through the callback set in init.
        if (0 == mVideoStatisticsDic.Count) {
            if (Platform.IsUseAQY) {
                OnStatisticsData(ClassSingleton<AQYPlayer>.Get.AQYVideoStatistics());
            }
            else {
                Singleton<YoutubeSearch>.Get.YoutubeVideoStatistics(GameData.UserAndVideo.GetAllYoutubeID());
            }
        }
    }

    // Youtube API
    private void updateViewCount() {
        if (null == mUserList || null == mDownloadItemList) {
            return;
        }

        int count = mUserList.Count;
        for (int i = 0; i < count; ++i) {
            UILobby_DownloadItem item = mDownloadItemList[i];
            int id = mUserList[i].ID;

            item.LabelViewCount.text = getViewCount(id);
        }
    }
    private string getViewCount(int id) {
        if (Platform.IsUseAQY) {
            return string.Empty;
        }

        // An id with no cached entry shows 0.
        if (!mVideoStatisticsDic.ContainsKey(id)) {
            return "0";
        }
        return mVideoStatisticsDic[id].ViewCount.ToString();
    }

    // Show in Scroll Download Animate.
    private void initScroll() {
        UILobby.Get.MainComponent.BigScrollGroup.gameObject.SetActive(false);
        UILobby.Get.MainComponent.TableScrollGroup.gameObject.SetActive(true);
    }
    private void initDownloadItem() {
        // Rows are fetched for exactly the downloaded count and row i shows mUserList[i]; a row
        // whose id is missing from DVideoData keeps whatever it showed before.
        mUserList = GameData.UserAndVideo.GetDownloadedList();
        int count = mUserList.Count;
        mDownloadItemList = UILobby.Get.MainComponent.STableScroll.GetDownloadItem(count);
        for (int i = 0; i < count; ++i) {
            UILobby_DownloadItem item = mDownloadItemList[i];
            int id = mUserList[i].ID;
            if (!GameData.DVideoData.ContainsKey(id)) {
                continue;
            }

            TVideoData video = GameData.DVideoData[id];
            item.ID = id;
            // Alternating backgrounds: row 0 gets BG1, row 1 BG2, row 2 BG1 again.
            if (0 == (i % 2)) {
                item.SpriteBG.color = BG1;
            }
            else {
                item.SpriteBG.color = BG2;
            }
            // Two-digit season-episode label: ListNo 3 and Episode 7 give 03-07.
            item.LabelSeason.text = string.Format("{0:00}-{1:00}", video.ListNo, video.Episode);
            item.LabelName.text = TextConst.S(video.Title);
            item.LabelSubject.text = TextConst.S(video.Description);
            item.LabelViewCount.text = getViewCount(id);

            int idx = i;
            // Restores the toggle from the id set and binds callbacks to the row index, so after a
            // rebuild each row reports its new position.
            item.ToggleSelect.value = mSelectItemSet.Contains(id);
            item.ToggleSelect.SetCallback(this, "OnSelect", idx);
            item.ButtonDelete.SetCallback(this, "OnDelete", idx);
            item.ButtonDelete.SetLabel(TextConst.S(1106));
        }
        countAllDownloadFile();
        // Every rebuild hides the selection group; doDelete and doDeleteAll call checkSelectedItem
        // afterwards to show it again while ids remain selected.
        SelectedGroup.SetActive(false);
        UILobby.Get.MainComponent.STableScroll.Grid.Reposition();
        UILobby.Get.MainComponent.STableScroll.Scroll.ResetPosition();
    }

    // Database for download, API for Analyies.
    private void doDelete(object videoIndex) {
        // idx refers to mUserList as it was when the confirmation opened. The file is deleted from
        // persistentDataPath, the record marked not downloaded and saved, and the id dropped from
        // the selection before the rows are rebuilt, which shifts later rows up by one.
        int idx = Convert.ToInt32(videoIndex);
        int id = mUserList[idx].ID;
        mUserList[idx].Delete(Application.persistentDataPath);
        mUserList[idx].IsDownloadDone = false;
        GameData.UserAndVideo.Save();
        Statistic.Get.LogEvent((int)EStatistic.DownloadDelete, id.ToString());
		if(mSelectItemSet.Contains(id))
		{
			mSelectItemSet.Remove(id);
		}
        initDownloadItem();
        checkSelectedItem();
    }

    // Clear and Redo, Show in Download.
    private void doDeleteAll() {
        int count = mSelectItemSet.Count;
        int[] selectedIDs = new int[count];
        // The selected ids are copied to an array first, ids without user data are skipped, and
        // data is saved once after all deletions.
        mSelectItemSet.CopyTo(selectedIDs);

        for (int i = 0; i < count; ++i) {
            TUserData userData = GameData.UserAndVideo.GetUserData(selectedIDs[i]);
            if (null == userData) {
                continue;
            }
            userData.Delete(Application.persistentDataPath);
            userData.IsDownloadDone = false;
            Statistic.Get.LogEvent((int)EStatistic.DownloadDelete, selectedIDs[i].ToString());
        }
        mSelectItemSet.Clear();
        GameData.UserAndVideo.Save();
        initDownloadItem();
        checkSelectedItem();
    }

    // Show for Count, Toggle.
    private void checkSelectedItem() {
        if (0 == mSelectItemSet.Count) {
            SelectedGroup.SetActive(false);
            return;
        }

        SelectedGroup.SetActive(true);
        LabelSelectedCount.text = mSelectItemSet.Count.ToString();
    }

    // Count for all Video.
    private void countAllDownloadFile() {
        List<TUserData> downloadedList = GameData.UserAndVideo.GetDownloadedList();
        long size = 0;
        for (int i = 0; i < downloadedList.Count; ++i) {
            size += downloadedList[i].GetFileSize(Application.persistentDataPath);
        }

        // Bytes to MB.
        size /= 1024 * 1024;
        LabelCapacity.text = string.Format("{0}MB", size);
    }

    // It can change Language Setting.
    public void InitText() {
        // Only relabels language-dependent text; colors, toggles and the season label stay as
        // built.
        if (null == mUserList || null == mDownloadItemList) {
            return;
        }

        int count = mUserList.Count;
        for (int i = 0; i < count; ++i) {
            UILobby_DownloadItem item = mDownloadItemList[i];
            int id = mUserList[i].ID;
            if (!GameData.DVideoData.ContainsKey(id)) {
                continue;
            }

            TVideoData video = GameData.DVideoData[id];
            item.LabelName.text = TextConst.S(video.Title);
            item.LabelSubject.text = TextConst.S(video.Description);
            item.LabelViewCount.text = getViewCount(id);
            item.ButtonDelete.SetLabel(TextConst.S(1106));
        }
    }

    // First Download Manager for Video.
    public void ShowDownloadMgr() {
        // init runs only on the first show, while the row list is still null; each show then
        // clears the selection before rebuilding the rows.
        if (null == mDownloadItemList) {
            init();
        }
        initScroll();
        
        mSelectItemSet.Clear();
        initDownloadItem();
        initViewCount();
    }

    // Event: Item Toggle.
    public void OnSelect(int index) {
        if (index >= mDownloadItemList.Count) {
            return;
        }
        int id = mDownloadItemList[index].ID;

        // Memory for item setting.
        if (mDownloadItemList[index].ToggleSelect.value) {
            mSelectItemSet.Add(id);
        }
        else if (mSelectItemSet.Contains(id)) {
            mSelectItemSet.Remove(id);
        }
        checkSelectedItem();
    }

    // Event: Delete Item, Setting Index
    public void OnDelete(int index) {
        if (index >= mDownloadItemList.Count) {
            return;
        }
        // The row index rides along as the confirmation argument and reaches doDelete as an
        // object.
        UIMessage.Get.ShowMessage(TextConst.S(1106), TextConst.S(1016), doDelete, null, index);
    }

    // Event: Button Delete Selected Item.
    public void OnDeleteSelected() {
        if (0 == mSelectItemSet.Count) {
            return;
        }
        UIMessage.Get.ShowMessage(TextConst.S(1106), TextConst.S(1016), doDeleteAll);
    }

    // Youtube API: Callback ViewCount
    public void OnStatisticsData(List<TVideoStatisticsData> data) {
        // Builds an entry for every video in GameData.VideoData, matching reply ids against the
        // video's three per-language ids, AQY or YouTube by platform. With an empty reply every
        // count stays 0; when several reply items match the same field, the last one wins.
        for (int i = 0; i < GameData.VideoData.Length; ++i) {
            int id = GameData.VideoData[i].ID;
            // A later reply (the page was shown again before the first one came) starts the id afresh.
            mVideoStatisticsDic[id] = new TVideoStatistics();

            TVideoStatistics tempVideoCount = mVideoStatisticsDic[id];
            for (int j = 0; j < data.Count; ++j) {
                if (Platform.IsUseAQY) {
                    if (data[j].ID == GameData.VideoData[i].IQYVideoIDTW) {
                        tempVideoCount.ViewCountTW = data[j].ViewCount;
                    }
                    if (data[j].ID == GameData.VideoData[i].IQYVideoIDCN) {
                        tempVideoCount.ViewCountCN = data[j].ViewCount;
                    }
                    if (data[j].ID == GameData.VideoData[i].IQYVideoIDEN) {
                        tempVideoCount.ViewCountEN = data[j].ViewCount;
                    }
                }
                else {
                    if (data[j].ID == GameData.VideoData[i].YoutubeVideoIDTW) {
                        tempVideoCount.ViewCountTW = data[j].ViewCount;
                    }
                    if (data[j].ID == GameData.VideoData[i].YoutubeVideoIDCN) {
                        tempVideoCount.ViewCountCN = data[j].ViewCount;
                    }
                    if (data[j].ID == GameData.VideoData[i].YoutubeVideoIDEN) {
                        tempVideoCount.ViewCountEN = data[j].ViewCount;
                    }
                }
                // The struct is a copy, so it is written back to the dictionary after each reply
                // item.
                mVideoStatisticsDic[id] = tempVideoCount;
            }
        }
        updateViewCount();
    }
}
