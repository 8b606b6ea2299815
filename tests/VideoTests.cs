using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Stubs;
using UnityEngine;
using Xunit;

public class VideoTests : GameFixture
{
    public override void Dispose()
    {
        Host.Stop();
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
        base.Dispose();
    }

    // Starts the game in a device language, skips the UI tutorial if the home screen shows it, and
    // opens the video lobby's hot video page from the home screen's Videos button.
    static void OpenLobby(string language, bool online = true, bool server = true)
    {
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", language);
        Host.Start(online, server);
        Host.Wait(20);
        if (UITutorial.Visible)
        {
            Host.Back();
            Host.Press("UIMessage/ButtonYes");
            Host.Wait(1);
        }
        Assert.True(Host.Press("ButtonVideo"));
        Host.Wait(2);
        Assert.True(Host.Press("ToggleHotVideo"));
        Host.Wait(1);
    }

    static UIVideoComponent Video { get { return UIVideo.Get.GetComponent<UIVideoComponent>(); } }

    static UILobby_BigVideo[] Frames()
    {
        return UILobby.Get.MainComponent.SBigScroll.GetComponentsInChildren<UILobby_BigVideo>();
    }

    static UILobby_DownloadItem[] Rows()
    {
        return UILobby.Get.MainComponent.STableScroll.GetComponentsInChildren<UILobby_DownloadItem>();
    }

    // A tap on the object, as NGUI sends it.
    static void Click(Component c)
    {
        c.gameObject.SendMessage("OnPress", true);
        c.gameObject.SendMessage("OnPress", false);
        c.gameObject.SendMessage("OnClick");
        Engine.Tick();
    }

    // A drag of the progress slider's thumb to value.
    static void Seek(float value)
    {
        UICamera.Slide(Video.SliderProgressBar, value);
        Engine.Run(0.1f);
    }

    static void TickUntil(Func<bool> done)
    {
        for (int i = 0; i < 5000 && !done(); i++) Engine.Tick();
        Assert.True(done());
    }

    // A download runs on its own thread in real time: frames go on until the video is saved (ten seconds at most).
    static void WaitForDownload(int id)
    {
        for (var clock = System.Diagnostics.Stopwatch.StartNew(); !GameData.UserAndVideo.GetUserData(id).IsDownloadDone && clock.Elapsed.TotalSeconds < 10; System.Threading.Thread.Sleep(1))
            Engine.Tick();
        Host.Wait(0.5f);
    }

    static string VideoFile(int id)
    {
        return Path.Combine(Application.persistentDataPath, ".Video" + id + ".mp4");
    }

    [Fact]
    public void LobbyShowsATabPerChannelWithItsVideoFramesAndPlaysAfterTheCnConfirmation()
    {
        OpenLobby("ChineseSimplified");

        SeasonTab[] tabs = UILobby.Get.MainComponent.SHotVideo.GridTab.GetComponentsInChildren<SeasonTab>();
        Assert.Equal(new[] { "第一季", "第二季", "第三季" }, tabs.Select(t => t.LabelName.text));
        Assert.Equal(new[] { false, false, true }, tabs.Select(t => t.LabelLookAhead.enabled));
        UILobby_BigVideo[] frames = Frames();
        Assert.Equal(new[] { "01-01", "01-02", "01-03" }, frames.Select(f => f.LabelNumber.text));
        Assert.Equal("皮皮和大池塘", frames[0].LabelTitle.text);
        Assert.Equal("自然", frames[0].LabelKind.text);
        Assert.NotNull(frames[0].TextureThumbnail.mainTexture);

        // The list is rebuilt for each tab in the same place.
        float x = UILobby.Get.MainComponent.SBigScroll.transform.localPosition.x;
        Click(tabs[1].ToggleTab);
        frames = Frames();
        Assert.Equal(new[] { "02-01", "02-02", "02-03" }, frames.Select(f => f.LabelNumber.text));
        Assert.Equal(4, frames[0].ID);
        Host.Wait(0.2f);
        Assert.Equal(x, UILobby.Get.MainComponent.SBigScroll.transform.localPosition.x);

        // Streaming in CN asks first.
        Click(frames[0].ButtonPlay);
        Assert.Contains(TextConst.S(1136), Host.Screen());
        Host.Press("UIMessage/ButtonYes");
        Host.Wait(2);

        Assert.True(UIVideo.Visible);
        Assert.False(UILobby.Visible);
        Assert.Equal(Host.Server.Url + "video/4.mp4", Video.Video.url);
        Assert.True(Video.Video.isPlaying);
        // The video screen was the one preloaded while the loading screen showed.
        Assert.True(Singleton<ResourceMgr>.Get.DUIPrefab.ContainsKey("UIVideo"));
    }

    [Fact]
    public void VideoControlsPauseSkipSeekLockAndFadeTheBars()
    {
        OpenLobby("English");
        Click(Frames()[0].ButtonPlay);
        Host.Wait(2);
        UIVideoComponent v = Video;
        Assert.True(v.Video.isPlaying);
        Assert.Equal("01:00", v.LabelTotalTime.text);

        // Paused, time stands; the slider, +20 s and -20 s move it and the timer label follows.
        Assert.True(Host.Press("UIVideo/ButtonPlay"));
        Assert.False(v.Video.isPlaying);
        Seek(0.5f);
        Assert.Equal(30.0, v.Video.time, 3);
        Assert.Equal("00:30", v.LabelCurrentTime.text);
        Host.Wait(2);
        Assert.Equal(30.0, v.Video.time, 3);
        Host.Press("UIVideo/ButtonNext");
        Host.Wait(0.1f);
        Assert.Equal(50.0, v.Video.time, 3);
        Host.Press("UIVideo/ButtonPre");
        Host.Wait(0.1f);
        Assert.Equal("00:30", v.LabelCurrentTime.text);
        Assert.False(v.Video.isPlaying);

        // Locked, the bars hide and a screen tap does nothing until unlocked.
        Host.Press("UIVideo/ButtonLock");
        Assert.True(v.ButtonUnlock.gameObject.activeSelf);
        Assert.Equal(0f, v.TextureTopBar.alpha);
        Host.Press("UIVideo/ButtonScreen");
        Assert.Equal(0f, v.TextureTopBar.alpha);
        Host.Press("UIVideo/ButtonUnlock");
        Assert.False(v.ButtonUnlock.gameObject.activeSelf);
        Assert.Equal(1f, v.TextureTopBar.alpha);

        // Playing, the bars fade after 6 s; a tap on the screen brings them back.
        Host.Press("UIVideo/ButtonPlay");
        Assert.True(v.Video.isPlaying);
        Host.Wait(5);
        Assert.Equal(1f, v.TextureBottomBar.alpha);
        Host.Wait(3);
        Assert.Equal(0f, v.TextureBottomBar.alpha);
        Host.Press("UIVideo/ButtonScreen");
        Assert.Equal(1f, v.TextureBottomBar.alpha);

        Host.Press("UIVideo/ButtonDone");
        Assert.False(UIVideo.Visible);
        Assert.True(UILobby.Visible);
        Assert.False(v.Video.isPlaying);
    }

    [Fact]
    public void SubtitlesFollowTheVideoAndTheToggleHidesAndShowsThem()
    {
        OpenLobby("ChineseSimplified");
        Click(Frames()[0].ButtonPlay);
        Host.Press("UIMessage/ButtonYes");
        TickUntil(() => UIVideo.Visible && Video.Video.time >= 2);
        UILabel text = Video.Subtitle.LabelText;
        Assert.True(text.gameObject.activeInHierarchy);
        Assert.Equal("你好，我是皮皮！", text.text);
        TickUntil(() => Video.Video.time >= 4.5);
        Assert.Equal("今天我们去哪里玩呢？", text.text);

        Host.Press("UIVideo/ButtonSubtitle");
        Assert.False(text.gameObject.activeInHierarchy);
        TickUntil(() => Video.Video.time >= 6.5);
        Host.Press("UIVideo/ButtonSubtitle");
        Host.Wait(0.1f);
        Assert.True(text.gameObject.activeInHierarchy);
        Assert.Equal("一起来看看吧！", text.text);

        // Past the last cue the subtitle clears.
        TickUntil(() => Video.Video.time >= 9);
        Assert.False(text.gameObject.activeInHierarchy);
    }

    [Fact]
    public void PlaylistPlaysTheNextQueuedVideoAtTheEndThenClosesBackToTheLobby()
    {
        OpenLobby("English");
        UIVideo.Get.PlayPlaylist(new List<int> { 1, 2 });
        Host.Wait(2);
        Assert.Equal(1, UIVideo.Get.ID);

        // +20 s up to the end ends the video.
        for (int i = 0; i < 3; i++)
        {
            Host.Press("UIVideo/ButtonNext");
            Host.Wait(0.1f);
        }
        Host.Wait(2);
        Assert.Equal(2, UIVideo.Get.ID);
        Assert.Equal(Host.Server.Url + "video/2.mp4", Video.Video.url);
        Assert.True(Video.Video.isPlaying);

        Host.Wait(61);
        Assert.False(UIVideo.Visible);
        Assert.True(UILobby.Visible);
    }

    [Fact]
    public void FavouriteMarkedFromAFrameIsListedAndUnmarkedAfterConfirmation()
    {
        OpenLobby("English");
        // One tap on the heart flips its toggle and runs its button, as in the scene.
        UILobby_BigVideo frame = Frames()[1];
        Click(frame.ToggleFavorite);
        Click(frame.ButtonFavorite);
        Assert.Contains(string.Format(TextConst.S(1139), "The Lost Egg"), Host.Screen());
        Assert.True(GameData.UserAndVideo.GetUserData(2).IsFavorite);

        Click(UILobby.Get.MainComponent.ToggleFavorite);
        UILobby_BigVideo[] list = Frames();
        Assert.Equal(string.Format(TextConst.S(1138), 1), UILobby.Get.MainComponent.SFavoriteVideo.LabelFavoriteCount.text);
        Assert.Equal(new[] { "The Lost Egg" }, list.Select(f => f.LabelTitle.text));
        Assert.True(list[0].ToggleFavorite.value);

        // Unmarking asks first: No keeps it, Yes removes it.
        Click(list[0].ToggleFavorite);
        Click(list[0].ButtonFavorite);
        Assert.Contains(TextConst.S(1137), Host.Screen());
        Host.Press("UIMessage/ButtonNo");
        Assert.True(list[0].ToggleFavorite.value);
        Assert.True(GameData.UserAndVideo.GetUserData(2).IsFavorite);

        Click(list[0].ToggleFavorite);
        Click(list[0].ButtonFavorite);
        Host.Press("UIMessage/ButtonYes");
        Host.Wait(2);
        Assert.Contains(string.Format(TextConst.S(1140), "The Lost Egg"), Host.Screen());
        Assert.Empty(Frames());
        Assert.False(GameData.UserAndVideo.GetUserData(2).IsFavorite);

        // Removing one moves the next into its frame, shown with that video's own download state.
        GameData.UserAndVideo.SetIsFavorite(1, true);
        GameData.UserAndVideo.SetIsFavorite(3, true);
        GameData.UserAndVideo.GetUserData(3).IsDownloadDone = true;
        UILobby.Get.MainComponent.SFavoriteVideo.ShowFavoriteList();
        Click(Frames()[0].ToggleFavorite);
        Click(Frames()[0].ButtonFavorite);
        Host.Press("UIMessage/ButtonYes");
        Assert.Equal(3, Frames()[0].ID);
        Assert.Equal(EVideoLock.LocalWatch, Frames()[0].LockKind);
    }

    [Fact]
    public void DownloadedVideoIsSavedUnderPersistentDataAndPlaysOfflineWhereAStreamedOneCannot()
    {
        OpenLobby("ChineseSimplified");
        UILobby_BigVideo frame = Frames()[2];
        Click(frame.ButtonDownload);
        Assert.Contains(TextConst.S(1135), Host.Screen());
        Host.Press("UIMessage/ButtonYes");
        Assert.Equal(EVideoLock.Downloading, frame.LockKind);
        Assert.True(frame.ProgressBar.activeSelf);
        Assert.Equal(string.Format(TextConst.S(1144), 0), frame.LabelProgress.text);
        WaitForDownload(3);

        Assert.Equal(EVideoLock.LocalWatch, frame.LockKind);
        Assert.False(frame.ButtonDownload.gameObject.activeSelf);
        Assert.Equal(65536, new FileInfo(VideoFile(3)).Length);
        Assert.True(GameData.UserAndVideo.GetUserData(3).IsDownloadDone);

        // Offline with no server: the downloaded video plays from its file without asking.
        OpenLobby("ChineseSimplified", online: false, server: false);
        Click(Frames()[2].ButtonPlay);
        Host.Wait(2);
        Assert.True(UIVideo.Visible);
        Assert.Equal(Application.persistentDataPath + "/.Video3.mp4", Video.Video.url);
        Assert.True(Video.Video.isPlaying);
        Host.Press("UIVideo/ButtonDone");

        // A video that was not downloaded cannot be read: the player closes back to the lobby.
        Click(Frames()[0].ButtonPlay);
        Host.Press("UIMessage/ButtonYes");
        Host.Wait(2);
        Assert.False(UIVideo.Visible);
        Assert.True(UILobby.Visible);
    }

    [Fact]
    public void DownloadManagerListsTheDownloadsWithTheirSizeAndDeletesOneOrTheSelected()
    {
        OpenLobby("English");
        // Two downloads as DownloadMgr leaves them: the file and the flag.
        File.WriteAllBytes(VideoFile(1), new byte[1024 * 1024]);
        File.WriteAllBytes(VideoFile(5), new byte[1536 * 1024]);
        GameData.UserAndVideo.GetUserData(1).IsDownloadDone = true;
        GameData.UserAndVideo.GetUserData(5).IsDownloadDone = true;
        GameData.UserAndVideo.Save();

        Assert.True(Host.Press("ToggleDownloadMgr"));
        UILobby_DownloadMgr page = UILobby.Get.MainComponent.SDownloadMgr;
        Assert.Equal(new[] { "01-01", "02-02" }, Rows().Select(r => r.LabelSeason.text));
        Assert.Equal(new[] { "Peep and the Big Pond", TextConst.S(4005) }, Rows().Select(r => r.LabelName.text));
        Assert.Equal("2MB", page.LabelCapacity.text);
        // The view counts come from the AQY open API (shown only off AQY).
        Assert.Contains("api/file/videoListForExternal", Host.AQY.Requests);

        Click(Rows()[0].ButtonDelete);
        Assert.Contains(TextConst.S(1016), Host.Screen());
        Host.Press("UIMessage/ButtonYes");
        Assert.False(File.Exists(VideoFile(1)));
        Assert.False(GameData.UserAndVideo.GetUserData(1).IsDownloadDone);
        Assert.Equal(new[] { "02-02" }, Rows().Select(r => r.LabelSeason.text));
        Assert.Equal("1MB", page.LabelCapacity.text);

        Click(Rows()[0].ToggleSelect);
        Assert.True(page.SelectedGroup.activeSelf);
        Assert.Equal("1", page.LabelSelectedCount.text);
        Click(page.ButtonDeleteSelected);
        Host.Press("UIMessage/ButtonYes");
        Assert.False(File.Exists(VideoFile(5)));
        Assert.Empty(Rows());
        Assert.Equal("0MB", page.LabelCapacity.text);
        Assert.False(page.SelectedGroup.activeSelf);
        GameData.UserAndVideo.Delete();                         // with no record saved, Load starts empty
        GameData.UserAndVideo.Load();
        Assert.Empty(GameData.UserAndVideo.DUser);
    }

    [Fact]
    public void DownloadResumesAPartialFileAndACancelledOneIsNotMarkedDone()
    {
        OpenLobby("English");
        // A partial file is extended from where it stopped, not fetched again.
        File.WriteAllBytes(VideoFile(1), Enumerable.Repeat((byte)7, 1000).ToArray());
        Click(Frames()[0].ButtonDownload);
        WaitForDownload(1);
        byte[] file = File.ReadAllBytes(VideoFile(1));
        Assert.Equal(65536, file.Length);
        Assert.Equal(7, file[999]);
        Assert.Equal(0, file[1000]);
        Assert.True(GameData.UserAndVideo.GetUserData(1).IsDownloadDone);

        // Cancelled (the progress bar's cancel button) as its transfer starts.
        UILobby_BigVideo frame = Frames()[1];
        Click(frame.ButtonDownload);
        TickUntil(() => Singleton<DownloadMgr>.Get.IsInSchedule(2));
        Engine.Tick();
        frame.OnCancel();
        Host.Wait(2);
        Assert.False(Singleton<DownloadMgr>.Get.IsInSchedule(2));
        Assert.Equal(EVideoLock.OnlineWatch, frame.LockKind);
        Assert.False(GameData.UserAndVideo.GetUserData(2).IsDownloadDone);

        // Cancelled while it waits for its url: nothing is fetched.
        Click(frame.ButtonDownload);
        Host.Wait(0.5f);
        frame.OnCancel();
        Host.Wait(3);
        Assert.Equal(EVideoLock.OnlineWatch, frame.LockKind);
        Assert.False(GameData.UserAndVideo.GetUserData(2).IsDownloadDone);

        // Asked again, it completes.
        Click(frame.ButtonDownload);
        WaitForDownload(2);
        Assert.Equal(EVideoLock.LocalWatch, frame.LockKind);
        Assert.Equal(65536, new FileInfo(VideoFile(2)).Length);
    }
}
