/*
 * A video frame whose buttons and progress bar follow its EVideoLock state. Setting LockKind to
 * Downloading starts a chain: a one second wait, a URL request for the video, a storage check, and
 * then scheduling with DownloadMgr or reattaching to a download already scheduled. Progress
 * reports come back to onDownloadProgress, which advances the bar, switches to LocalWatch on
 * completion, or cancels on a negative value.
 */
using System.Collections;
using UnityEngine;

public class UILobby_BigVideo : MonoBehaviour {
    private const string LOCK_SPRITENAME = "Icon_Lock";
    private const string PLAY_SPRITENAME = "Icon_Play";

    public UITexture TextureThumbnail;
    public UIToggle ToggleFavorite;
    public UIToggle ToggleSelect;
    public UIButton ButtonPlay;
    public UIButton ButtonDownload;
    public UIButton ButtonFavorite;
    public UILabel LabelKind;
    public UILabel LabelNumber;
    public UILabel LabelTitle;
    public UILabel LabelProgress;
    public UISprite SpriteProgress;
    public GameObject ProgressBar;
    private EVideoLock mLockKind;

    public int ID { get; set; }

    public EVideoLock LockKind {
        get { return mLockKind; }
        set {
            mLockKind = value;

            // Each state rewrites which buttons show; Downloading leaves the play button as it was
            // and replaces the download button with the progress bar at 0.
            switch (mLockKind) {
                case EVideoLock.Lock:           ProgressBar.SetActive(false); ButtonDownload.gameObject.SetActive(false);
                                                ButtonPlay.gameObject.SetActive(true);
                                                ButtonPlay.SetSprite(LOCK_SPRITENAME);
                                                break;
                case EVideoLock.OnlineWatch:    ProgressBar.SetActive(false);
                                                ButtonPlay.gameObject.SetActive(true);
                                                ButtonPlay.SetSprite(PLAY_SPRITENAME);
                                                ButtonDownload.gameObject.SetActive(true);
                                                break;
                case EVideoLock.Downloading:    ButtonDownload.gameObject.SetActive(false); setProgress(0);
                                                StartCoroutine(waitDownloadURL());
                                                break;
                case EVideoLock.LocalWatch:     ProgressBar.SetActive(false); ButtonDownload.gameObject.SetActive(false);
                                                ButtonPlay.gameObject.SetActive(true);
                                                ButtonPlay.SetSprite(PLAY_SPRITENAME);
                                                break;
                default:                        break;
            }
        }
    }

    private IEnumerator waitDownloadURL() {
        yield return new WaitForSeconds(1f);
        // The video is read by ID only after the wait, so ID must be a key of DVideoData by then.
        TVideoData videoData = GameData.DVideoData[ID];
        ClassSingleton<VideoURLMgr>.Get.GetVideoURL(videoData.VideoID, waitURL, 720);
    }

    // Set for Video data, VideoURL check internet.
    // If internetURL size > phone size, cancel.
    private void waitURL(string url) {
        Debug.LogFormat("Big Video, url:{0}", url);
        // An empty URL or too little storage both fall back to OnlineWatch with a notice. If
        // DownloadMgr already has this ID scheduled, as when the page is rebuilt mid-download,
        // only the progress callback is swapped in, so the download is not scheduled twice.
        if (string.IsNullOrEmpty(url)) {
            UIHint.Get.ShowHint(TextConst.S(1022), EHint.Warn);
            LockKind = EVideoLock.OnlineWatch;
        }
        else if (!HttpDownLoad.IsStoreSpaceEnough(url)) {
            LockKind = EVideoLock.OnlineWatch;
            UIMessage.Get.ShowMessage(TextConst.S(1134), TextConst.S(1038));
        }
        else {
            if (Singleton<DownloadMgr>.Get.IsInSchedule(ID)) {
                Singleton<DownloadMgr>.Get.UpdateCallbackFunction(ID, onDownloadProgress);
            } else {
                Singleton<DownloadMgr>.Get.DownloadSchedule(ID, onDownloadProgress);
            }
        }
    }

    // Progress Bar for Video.
    private void setProgress(float progress) {
        ProgressBar.SetActive(true);
        SpriteProgress.fillAmount = progress;

        // Truncates: 0.456 fills the bar to 0.456 and shows 45 in the text.
        int percent = (int)(progress * 100);
        LabelProgress.text = string.Format(TextConst.S(1144), percent);
    }

    // Download Video for Progress.
    private void onDownloadProgress(float progress) {
        // A value of 1 or more finishes, a negative value cancels with a warning, and anything in
        // between moves the bar.
        if (1 <= progress) {
            LockKind = EVideoLock.LocalWatch;
        }
        else if (progress < 0) {
            OnCancel();
            UIHint.Get.ShowHint(TextConst.S(1182), EHint.Warn);
        }
        else {
            setProgress(progress);
        }
    }

    // Not Download Video, cancel Callback Function.
    public void RemoveDownloadCallback() {
        Singleton<DownloadMgr>.Get.RemoveCallbackFunction(ID);
    }
    public bool IsInDownloadSchedule() {
        return Singleton<DownloadMgr>.Get.IsInSchedule(ID);
    }
    
    // Event: Button OnCancel, 
    public void OnCancel() {
        Statistic.Get.LogEvent((int)EStatistic.DownloadCancel, ID.ToString());
        // Stops a pending waitDownloadURL, so a cancel during the one second wait cannot still
        // schedule the download.
        StopAllCoroutines();
        Singleton<DownloadMgr>.Get.CancelDownload(ID);
        LockKind = EVideoLock.OnlineWatch;
    }
}
