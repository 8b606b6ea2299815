using System.IO;
using System.Linq;
using Stubs;
using UnityEngine;
using Xunit;

public class StartTests : GameFixture
{
    public override void Dispose()
    {
        Host.Stop();
        base.Dispose();
    }

    [Fact]
    public void StartUpReachesHomeWithTheServersNewerTablesAndBackAsksToQuit()
    {
        Host.Start();
        // A splash of two groups: a key pressed after the last one, while the next scene loads, shows none again.
        InGameSplash splash = (InGameSplash)Object.FindObjectOfType(typeof(InGameSplash));
        CanvasGroup second = new GameObject("Splash2").AddComponent<CanvasGroup>();
        second.transform.SetParent(splash.transform);
        splash.splashGroups = new[] { splash.splashGroups[0], second };
        Host.Wait(11.3f);
        Host.Back();
        Assert.False(splash.splashGroups[0].gameObject.activeSelf || second.gameObject.activeSelf);
        Host.Wait(20);

        Assert.True(UIGameAndVideo.Visible);
        string[] asked = Host.Server.Requests;
        Assert.Equal("dataversion", asked[0]);
        Assert.Contains("gamedata/video.json", asked);
        Assert.DoesNotContain("gamedata/shop.json", asked);
        // The downloaded table is parsed and saved: its urls name the stand-in.
        Assert.StartsWith(Host.Server.Url + "video/", GameData.VideoData[0].IQYVideoIDCN);
        Assert.Contains(Host.Server.Url, File.ReadAllText(Path.Combine(DataPath, "GameData", "video.json")));

        // The first start shows the UI tutorial: the back key offers to skip it first.
        Host.Back();
        Host.Press("UIMessage/ButtonYes");
        Host.Back();
        Assert.Contains(1021.S(), Host.Screen());
        Host.Press("UIMessage/ButtonYes");
        Host.Wait(1);
        Assert.True(Engine.QuitRequested);
    }

    // A data server whose first news.json request is never answered and which has no parameters.json.
    sealed class StallingServer : LoopbackServer
    {
        bool stalled;

        protected override void Answer(System.Net.HttpListenerContext context, string path)
        {
            if (path != "gamedata/news.json") Reply(context, 404, "Not Found");
            else if (stalled) Reply(context, 200, "[{\"Quantity\":7}]");
            else stalled = true;
        }
    }

    [Fact]
    public void AStalledTableIsAskedForAgainAndOneThatKeepsFailingIsLeftOutOfTheSavedVersions()
    {
        using (var server = new StallingServer())
        {
            server.Start();
            System.Environment.SetEnvironmentVariable("GAME_DATA_URL", server.Url);
            bool finished = false;
            FileMgr.Get.LoadServerDataVersion("[{\"FileName\":\"news\",\"Version\":99},{\"FileName\":\"parameters\",\"Version\":99}]");
            FileMgr.Get.CheckServerDataVersion(() => finished = true);
            Engine.Run(40);

            Assert.True(finished);
            Assert.Equal(7, GameData.NewsQuantity);
            Assert.Equal(new[] { "gamedata/news.json", "gamedata/parameters.json", "gamedata/news.json", "gamedata/parameters.json", "gamedata/parameters.json" }, server.Requests);
            // parameters.json was not fetched: its new version is not kept, so the next start asks for it again.
            Assert.DoesNotContain("parameters", File.ReadAllText(Path.Combine(DataPath, "GameData", "dataversion.json")));
        }
    }

    [Fact]
    public void OfflineStartUpLoadsTheLocalTables()
    {
        Host.Start(online: false);
        Host.Wait(20);

        Assert.True(UIGameAndVideo.Visible);
        Assert.Empty(Host.Server.Requests);
        Assert.Equal("http://data-cn.example:21000/video/1.mp4", GameData.VideoData[0].IQYVideoIDCN);
        Assert.True(TextConst.HasText(1021));
    }
}
