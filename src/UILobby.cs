/*
 * Drives the lobby screen: wires the back button and three page toggles, swaps the hot-video,
 * favorite and download groups, and forwards text and download-status refreshes to the current
 * page. Playing runs DoPlay, an optional confirmation, checkToPlay, a 0.4 second wait, loading
 * UIVideo, then waitPlay, with the id carried in mTempVideoID. While a tutorial runs, page changes
 * are blocked and the back button offers to skip it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILobby : UIBase<UILobby> {
    private UILobbyComponent mComponent = null;

    // Video id to play.
    private int mTempVideoID = 0;
    
    /// <summary>
    /// Chooses which page receives InitText and CheckVideoStatus; it is HotVideo at start and
    /// changes only when a page toggle turns on.
    /// </summary>
    private EUILobbyPage mPage;
    public UILobbyComponent MainComponent {
        get { return mComponent; }
    }

    protected override void InitComponent() {
        DestroyWhenHide = false;
        mComponent = gameObject.GetComponent<UILobbyComponent>();
        
        mComponent.ButtonBack.SetCallback(OnGameAndVideo);
        // Toggles call back by method name with their own sprite, which each handler brightens or
        // dims.
        mComponent.ToggleHotVideo.SetCallback(this, "OnHotVideo", mComponent.ToggleHotVideo.GetComponent<UISprite>());
        mComponent.ToggleFavorite.SetCallback(this, "OnFavoriteMgr", mComponent.ToggleFavorite.GetComponent<UISprite>());
        mComponent.ToggleDownloadMgr.SetCallback(this, "OnDownloadMgr", mComponent.ToggleDownloadMgr.GetComponent<UISprite>());
    }
    protected override void InitData() {
        GameData.UserAndVideo.InitUserData();
        mPage = EUILobbyPage.HotVideo;
    }

    protected override void InitText() {
        if (mComponent == null) {
            return;
        }
        switch (mPage)
        {
            case EUILobbyPage.HotVideo:         mComponent.SHotVideo.InitText(); break;
            case EUILobbyPage.Favorite:         mComponent.SFavoriteVideo.InitText(); break;
            case EUILobbyPage.DownloadMgr:      mComponent.SDownloadMgr.InitText(); break;
            default:                            break;
        }
    }
    protected override void OnShow() {
        init();
        InitDefaultText(gameObject);
        Singleton<SGUSDKCallback>.Get.ShowBanner(true);
        UIMenu.Get.SetParent(transform, mComponent.Panel.depth);
        Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM);
    }

    private void init() {
        if (UILoading.Visible) {
            UILoading.Visible = false;
        }
    }

    // Show loading, then play video for ID.
    private void checkToPlay(object videoId) {
        // Takes object because DoPlay also hands it to UIMessage as a confirmation callback with
        // the id as argument. The id waits in mTempVideoID since waitPlay takes no parameter, so a
        // second call before loading ends plays only the later id.
        UILoading.Visible = true;
        mTempVideoID = System.Convert.ToInt32(videoId);
        StartCoroutine(waitLoading());
    }

    private IEnumerator waitLoading() {
        // Loading stays up at least 0.4 seconds before UIVideo is requested; LoadUI then calls
        // waitPlay.
        yield return new WaitForSeconds(0.4f);
        Singleton<ResourceMgr>.Get.LoadUI("UIVideo", waitPlay);
    }

    // Play Video for ID
    private void waitPlay() {
        // A one-item playlist; the same 720 argument goes to GetVideoURL in UILobby_BigVideo.
        UIVideo.Get.PlayPlaylist(new List<int>(new int[] { mTempVideoID }), 720);
    }

    // Before01: 按鈕 Play
    public void DoPlay(int id) {
		// Downloaded videos play at once; otherwise the CN system language asks first, with OK
		// running checkToPlay on the id, and any other language plays directly.
		var currVideo = GameData.UserAndVideo.GetUserData(id);

		if(currVideo.IsDownloadDone)
		{
			checkToPlay(id);
		}
		else if (GameData.SysLang == ELanguage.CN)
		{
			UIMessage.Get.ShowMessage(TextConst.S(1134), TextConst.S(1136), checkToPlay, null, id);
		}
		else
		{
			checkToPlay(id);
		}

    }

    private void checkNews() {
        // Prompts only when there is at least one news item, 1.4 seconds later; confirming opens
        // news through UIMenu.
        if (GameData.NewsQuantity > 0) {
            StartCoroutine( waitNews() );
        }
    }
    private IEnumerator waitNews() {
        yield return new WaitForSeconds(1.4f);
        askNews();
    }
    private void askNews() {
        UIMessage.Get.ShowMessage(TextConst.S(1036), TextConst.S(1026), openNews);
    }
    private void openNews() {
        UIMenu.Get.OnNews();
    }


    // Lobby: 「回頁面首頁」點擊
    public void OnGameAndVideo() {
        // During the tutorial, confirming skips and hides it, and the game-and-video screen is not
        // opened in that case.
        if (UITutorial.Visible) {
            UIMessage.Get.ShowMessage(TextConst.S(1134), TextConst.S(1025), () => {
                UITutorial.Get.SetTutorialSkip();
                UITutorial.Visible = false;
            });
        } else {
            Singleton<UI2D>.Get.TempUI = this;
            UIGameAndVideo.Visible = true;
        }
    }

    // Lobby: 「聖地導覽」點擊
    public void OnHotVideo(UISprite sprite) {
        // On: select the page, full alpha, only the hot group shown. Off: half alpha, except
        // during a tutorial, where the sprite stays as it is. Unlike the other two toggles, the
        // tutorial check here sits in the off branch.
        if (mComponent.ToggleHotVideo.value) {
            mPage = EUILobbyPage.HotVideo;
            sprite.color = new Color(1, 1, 1, 1);
            
            mComponent.HotVideoGroup.SetActive(true);
            mComponent.FavoriteGroup.SetActive(false);
            mComponent.DownloadGroup.SetActive(false);
            mComponent.SHotVideo.ShowHotVideo();
        }
        else {
            if (ClassSingleton<TutorialFunction>.Get.IsTutorial) {
                return;
            }
            sprite.color = new Color(1, 1, 1, 0.5f);
        }
    }

    // Lobby: 「全部收藏」點擊
    public void OnFavoriteMgr(UISprite sprite) {
        if (mComponent.ToggleFavorite.value) {
            // During a tutorial nothing changes: page, sprite and groups stay as they were.
            if (ClassSingleton<TutorialFunction>.Get.IsTutorial) {
                return;
            }
            mPage = EUILobbyPage.Favorite;
            sprite.color = new Color(1, 1, 1, 1);
            
            mComponent.HotVideoGroup.SetActive(false);
            mComponent.FavoriteGroup.SetActive(true);
            mComponent.DownloadGroup.SetActive(false);
            mComponent.SFavoriteVideo.ShowFavoriteList();
        }
        else {
            sprite.color = new Color(1, 1, 1, 0.5f);
        }
    }

    // Lobby: 「我的下載」點擊
    public void OnDownloadMgr(UISprite sprite) {
        if (mComponent.ToggleDownloadMgr.value) {
            if (ClassSingleton<TutorialFunction>.Get.IsTutorial) {
                return;
            }
            mPage = EUILobbyPage.DownloadMgr;
            sprite.color = new Color(1, 1, 1, 1);
            
            mComponent.HotVideoGroup.SetActive(false);
            mComponent.FavoriteGroup.SetActive(false);
            mComponent.DownloadGroup.SetActive(true);
            mComponent.SDownloadMgr.ShowDownloadMgr();
        }
        else {
            sprite.color = new Color(1, 1, 1, 0.5f);
        }
    }

    // Lobby: 轉橫瀏覽下載視頻狀態
    public void CheckVideoStatus() {
        // Only the hot-video and favorite pages refresh; on the download page this does nothing.
        switch (mPage) {
            case EUILobbyPage.HotVideo:         mComponent.SHotVideo.CheckVideoStatus();      break;
            case EUILobbyPage.Favorite:         mComponent.SFavoriteVideo.CheckVideoStatus(); break;
            default:                            break;
        }
    }
}
