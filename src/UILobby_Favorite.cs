/*
 * Runs the favorites page: it fills pooled frames from UILobby_BigScroll with the user's favorite
 * videos, sets each frame's lock state from the download schedule and local files, and binds
 * favorite, play and download buttons by row index. Removing a favorite rebuilds the frames and
 * then reruns CheckVideoStatus, as showing the page does. While the page is disabled, frames drop
 * their download callbacks; showing it again sets them to Downloading, which reattaches to any
 * download still scheduled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UILobby_Favorite : MonoBehaviour {
    private List<UILobby_BigVideo> mBigVideoList;
    private List<TUserData> mUserList;
    public UILabel LabelFavoriteCount;

    // Set Scroll Active
    private void initScroll() {
        UILobby.Get.MainComponent.BigScrollGroup.gameObject.SetActive(true);
        UILobby.Get.MainComponent.TableScrollGroup.gameObject.SetActive(false);
    }

    // Fill the favorite video frames.
    private void initFavoriteItem() {
        // Frame i shows mUserList[i]; an id missing from DVideoData leaves that frame as it was.
        mUserList = GameData.UserAndVideo.GetFavoritesList();
        int count = mUserList.Count;
        LabelFavoriteCount.text = string.Format(TextConst.S(1138), count);
        mBigVideoList = UILobby.Get.MainComponent.SBigScroll.GetBigVideos(count);

        for (int i = 0; i < count; ++i) {
            UILobby_BigVideo video = mBigVideoList[i];
            int id = mUserList[i].ID;
            if (!GameData.DVideoData.ContainsKey(id)) {
                continue;
            }

            TVideoData videoData = GameData.DVideoData[id];
            video.ID = id;
            video.LabelKind.text = TextConst.S(videoData.Description);
            video.LabelTitle.text = TextConst.S(videoData.Title);
            video.LabelNumber.text = string.Format("{0:00}-{1:00}", videoData.ListNo, videoData.Episode);
            video.TextureThumbnail.mainTexture = ClassSingleton<ThumbnailMgr>.Get.GetVideoThumbnail(videoData.Thumbnail);
            

            int idx = i;
            // Every frame here is a favorite, so its toggle always starts on.
            video.ToggleFavorite.value = true;
            video.ButtonFavorite.SetCallback(this, "OnFavorite", idx);
            video.ButtonPlay.SetCallback(this, "OnPlay", idx);
            video.ButtonDownload.SetCallback(this, "OnDownload", idx);
        }

        // The grid is repositioned and the scroll reset 0.1 seconds later, not in this call.
        StartCoroutine(ScrollViewReposition());
    }


    private IEnumerator ScrollViewReposition()
    {
        yield return new WaitForSeconds(0.1f);

        UILobby.Get.MainComponent.SBigScroll.Grid.Reposition();
        UILobby.Get.MainComponent.SBigScroll.Scroll.ResetPosition();
        // After the reset the scroll is placed at x 70 and y 0.
        UILobby.Get.MainComponent.SBigScroll.transform.localPosition = new Vector3(70f, 0,0);
    }



    // Check Favorite Var,
    // Database for ID.
    private void checkToRemoveFavorite(object videoIndex) {
        // idx indexes mUserList as it was when the confirmation opened; the title for the hint is
        // read before the rebuild replaces that list.
        int idx = System.Convert.ToInt32(videoIndex);
        GameData.UserAndVideo.SetIsFavorite(mUserList[idx].ID, false);
        GameData.UserAndVideo.Save();
        UIHint.Get.ShowHint(string.Format(TextConst.S(1140), TextConst.S(GameData.DVideoData[mUserList[idx].ID].Title)), EHint.Normal);
        initFavoriteItem();
        CheckVideoStatus();
    }

    // Send Statistic.
    private void checkToDownload(object videoIndex) {
        int idx = System.Convert.ToInt32(videoIndex);
        // Setting Downloading makes the frame fetch the URL and schedule the download itself.
        mBigVideoList[idx].LockKind = EVideoLock.Downloading;
        Statistic.Get.LogEvent((int)EStatistic.DownloadStart, mBigVideoList[idx].ID.ToString());
    }

#region Event

    private void OnDisable() {
        // Only the progress callbacks are removed; no download is cancelled here.
        if (null == mBigVideoList) {
            return;
        }
        for (int i = 0; i < mBigVideoList.Count; ++i) {
            mBigVideoList[i].RemoveDownloadCallback();
        }
    }
#endregion

#region Event

    // It can change Language Setting.
    public void InitText() {
        // Relabels only the count, kind and title; numbers and thumbnails stay as built.
        if (null == mUserList || null == mBigVideoList) {
            return;
        }

        int count = mUserList.Count;
        LabelFavoriteCount.text = string.Format(TextConst.S(1138), count);

        for (int i = 0; i < mBigVideoList.Count; ++i) {
            int id = mUserList[i].ID;
            if (!GameData.DVideoData.ContainsKey(id)) {
                continue;
            }
            TVideoData videoData = GameData.DVideoData[id];
            UILobby_BigVideo video = mBigVideoList[i];
            video.LabelKind.text = TextConst.S(videoData.Description);
            video.LabelTitle.text = TextConst.S(videoData.Title);
        }
    }

    // Event: Check for Favorite init showing.
    public void ShowFavoriteList() {
        initScroll();
        initFavoriteItem();
        CheckVideoStatus();
    }

    // Event: Button OnFavorite.
    // Remove Favorite List.
    public void OnFavorite(int index) {
        if (index >= mBigVideoList.Count) {
            return;
        }

        // Cancelling switches the favorite toggle back on, so declining leaves the frame looking
        // favorited.
        UIMessage.Get.ShowMessage(TextConst.S(1134), TextConst.S(1137), checkToRemoveFavorite, () => {
            mBigVideoList[index].ToggleFavorite.value = true;
        }, index);
    }

    // Event: Button OnPlay.
    public void OnPlay(int index) {
        // Checks the index against mUserList, then marks the frame selected before handing the id
        // to UILobby.DoPlay.
        if (index >= mUserList.Count) {
            return;
        }

        mBigVideoList[index].ToggleSelect.value = true;
        UILobby.Get.DoPlay(mUserList[index].ID);
    }

    // Event: Button OnDownload.
    // Download for Ask. CN language shows a Message first.
    public void OnDownload(int index) {
        if (index >= mBigVideoList.Count) {
            return;
        }

        // The index reaches checkToDownload unchanged either way, as an object after the
        // confirmation.
        if (GameData.SysLang == ELanguage.CN) {
            UIMessage.Get.ShowMessage(TextConst.S(1134), TextConst.S(1135), checkToDownload, null, index);
        } else {
            checkToDownload(index);
        }
    }

    // Switch Video Status.
    public void CheckVideoStatus() {
        // Order of checks: a scheduled download wins over a finished one, which wins over online
        // viewing; mUserList and mBigVideoList must line up index by index, as initFavoriteItem
        // leaves them.
        for (int i = 0; i < mUserList.Count; ++i) {
            int id = mUserList[i].ID;
            if (mBigVideoList[i].IsInDownloadSchedule()) {
                mBigVideoList[i].LockKind = EVideoLock.Downloading;
            }
            else if (mUserList[i].IsDownloadDone) {
                mBigVideoList[i].LockKind = EVideoLock.LocalWatch;
            }
            else { 
                 mBigVideoList[i].LockKind = EVideoLock.OnlineWatch;
            }
        }
    }
#endregion
}
