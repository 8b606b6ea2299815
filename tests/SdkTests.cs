/*
 * Drives the game's SDK handling from the back-end's side. The constructor installs a fresh
 * SdkBackEnd through NewProcess, and each test then calls the callback entity's On methods
 * directly, as the SDK would. Simulated time moves on through Engine.Tick, Engine.Run or WaitFor.
 * The tests then check the game's state (SGData, GameData, visible screens, Host.Screen text)
 * together with the requests the back-end recorded. Most tests start with InitSdk, and Dispose
 * stops any host or data server a test started before resetting the process with no back-end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RENNOTIA;
using Stubs;
using UnityEngine;
using Xunit;

/// <summary>
/// The SDK layer: the callbacks the SDK back-end makes through SOLMEVIO's callback entity, the SDK
/// screens on the back key, the share panels and the statistics. The test plays the SDK back-end:
/// it answers Init, Login and Logout as the Default layer does and keeps every request the game
/// sends, since the Default layer drops them.
/// </summary>
public class SdkTests : GameFixture
{
    /// <summary>
    /// Each request is kept as one space-joined string, so an empty part leaves a doubled space, as
    /// in "LogEvent 7 Account Login  201", and assertions must match that exact text.
    /// GetTreasureList drops its filter and ShareScreen keeps only the file name and kind.
    /// RunExtMethod still answers through the Default layer after recording.
    /// </summary>
    class SdkBackEnd : SOLMEVIOInterfaceDefault
    {
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Count matches whole strings, so Count("GetOrderState ") counts only polls sent with an
        /// empty order id, and polls for "A1" are not among them.
        /// </summary>
        public int Count(string call) { return Calls.Count(c => c == call); }
        void Add(params object[] parts) { Calls.Add(string.Join(" ", parts)); }
        public override void GetOrderState(string id) { Add("GetOrderState", id); }
        public override void GetTreasureList(string filter) { Add("GetTreasureList"); }
        public override void StartGame() { Add("StartGame"); }
        public override void StopGame() { Add("StopGame"); }
        public override void LogScreen(string ui) { Add("LogScreen", ui); }
        public override void LogEvent(int id, string category, string action, string label, int value) { Add("LogEvent", id, category, action, label, value); }
        public override void ShareScreen(string path, string title, string content, string kind) { Add("ShareScreen", Path.GetFileName(path), kind); }
        public override void NotifyFuncRequestResult(string func, string id, string result) { Add("Notify", func, id, result); }
        public override SOLMEVIOExtMethodReturn RunExtMethod(string name, string args) { Add("RunExtMethod", name, args); return base.RunExtMethod(name, args); }
    }

    readonly SdkBackEnd sdk = new SdkBackEnd();
    DataServer server;

    public SdkTests()
    {
        // xUnit builds a new instance for every test, so each test hands its own empty back-end to
        // NewProcess.
        NewProcess(sdk);
    }

    public override void Dispose()
    {
        // The host and data server exist only for the tests that started them. NewProcess(null)
        // runs after base.Dispose and drops this back-end.
        if (Host.Server != null) Host.Stop();
        if (server != null) server.Dispose();
        base.Dispose();
        NewProcess(null);
    }

    /// <summary>
    /// The entity is fetched from SOLMEVIO on every use rather than kept.
    /// </summary>
    static SOLMEVIOCallbackEntity Callbacks { get { return SOLMEVIO.getCallbackEntity(); } }

    // The SDK set up as LobbyStart does it, with the shipped tables loaded.
    void InitSdk()
    {
        FileMgr.Get.LoadFileResource();
        SGUSDKCallback.Get.SOLMEVIOInitialize();
        // Clearing last removes the RunExtMethod requests that initialization sends (see the first
        // test), so assertions see only what the test itself causes.
        sdk.Calls.Clear();
    }

    static void WaitFor(Func<bool> done, float seconds = 10f)
    {
        // Ticks in steps of Engine.Step until done is true or the time budget is spent. On timeout
        // it returns quietly, and the caller's next Assert reports the failure. For example, with
        // 10 s and a step of 0.02 it ticks at most about 500 times.
        for (float t = 0; t < seconds && !done(); t += Engine.Step) Engine.Tick();
    }

    [Fact]
    public void InitSendsTheWidgetAndLanguageExtMethodsOnlyOnSuccess()
    {
        ELanguage language = GameData.Setting.Language;
        // The language is CN only while initializing, which is where changeLanguage gets zh-cn. It
        // is restored at once, so the rest of the test keeps the previous language.
        GameData.Setting.Language = ELanguage.CN;
        SGUSDKCallback.Get.SOLMEVIOInitialize();
        GameData.Setting.Language = language;
        Assert.True(SGData.IsInit);
        Assert.Equal(new[] { "RunExtMethod autoShowWidget false", "RunExtMethod changeLanguage zh-cn" }, sdk.Calls);

        // IsInit and the calls are reset so the test can see that a failed OnInit neither sets
        // IsInit nor sends either ext method.
        SGData.IsInit = false;
        sdk.Calls.Clear();
        Callbacks.OnInit(SOLMEVIOResult.RESULT_FAIL);
        Assert.False(SGData.IsInit);
        Assert.Empty(sdk.Calls);
    }

    [Fact]
    public void LoginBindsThePhoneAndShowsHomeAndACancelledLoginIsAskedAgainAfterASecond()
    {
        InitSdk();
        // A non-empty phone number on the account is what the IsBindPhone check below relies on.
        Callbacks.OnLogin(SOLMEVIOResult.RESULT_OK, new SOLMEVIOAccount { Phone = "13800000000" });
        Engine.Tick();

        Assert.True(SGData.IsLogin);
        Assert.True(GameData.IsBindPhone);
        Assert.True(UIGameAndVideo.Visible);
        // Which screens log themselves depends on the screens that open, so LogScreen entries are
        // filtered out. The login event, the treasure list request and StartGame must come in this
        // order.
        Assert.Equal(new[] { "LogEvent 7 Account Login  201", "GetTreasureList", "StartGame" }, sdk.Calls.Where(c => !c.StartsWith("LogScreen")));

        // A cancelled login is asked again after about a second: not yet at 0.9 s, but done by 1.1
        // s.
        SGData.IsLogin = false;
        Callbacks.OnLogin(SOLMEVIOResult.RESULT_CANCELLED, null);
        Engine.Run(0.9f);
        Assert.False(SGData.IsLogin);
        Engine.Run(0.2f);
        Assert.True(SGData.IsLogin);
    }

    [Fact]
    public void LogoutGoesBackToTheStartScreenAndLogsInAgainAtItsAnimationEnd()
    {
        Host.Start();
        // Host.Start runs the whole game; WaitFor gives it up to 30 s of simulated time to reach
        // the game-and-video screen.
        WaitFor(() => UIGameAndVideo.Visible, 30f);
        Assert.True(UIGameAndVideo.Visible);
        // Binding is set here so the test can see that logout clears it.
        GameData.IsBindPhone = true;

        Callbacks.OnLogout(SOLMEVIOResult.RESULT_OK);
        Engine.Tick();
        Assert.True(UIStart.Visible);
        Assert.False(UIGameAndVideo.Visible);
        Assert.False(GameData.IsBindPhone);
        Assert.Contains("LogEvent 8 Account Logout  1", sdk.Calls);

        Host.Wait(2.5f);   // the start animation's end event (UIStart's data)
        Assert.True(SGData.IsLogin);
        Assert.True(UIGameAndVideo.Visible);
        Assert.False(UIStart.Visible);
    }

    [Fact]
    public void PaidOrderIsPolledEveryTwoSecondsTenTimesAndAFailedStateStopsIt()
    {
        InitSdk();
        Callbacks.OnPay(SOLMEVIOResult.RESULT_OK);
        // Ten polls two seconds apart span 18 s, so all ten are out by 19 s. Two more seconds add
        // none and leave nothing scheduled.
        Engine.Run(19f);
        Assert.Equal(10, sdk.Count("GetOrderState "));
        Engine.Run(2f);
        Assert.Equal(10, sdk.Count("GetOrderState "));
        Assert.False(SGUSDKCallback.Get.IsInvoking("checkOrderState"));

        sdk.Calls.Clear();
        // Five seconds give three polls. The failed state then stops polling, so thirty more
        // seconds add none, and a RESULT_FAIL state with a null order starts nothing again.
        Callbacks.OnPay(SOLMEVIOResult.RESULT_OK);
        Engine.Run(5f);
        Callbacks.OnOrderState(SOLMEVIOResult.RESULT_OK, new SOLMEVIOOrderState { State = "failed" });
        Callbacks.OnOrderState(SOLMEVIOResult.RESULT_FAIL, null);
        Engine.Run(30f);
        Assert.Equal(3, sdk.Count("GetOrderState "));

        // A cancelled payment shows text 1180 on screen and schedules no polling.
        Callbacks.OnPay(SOLMEVIOResult.RESULT_CANCELLED);
        Assert.Contains(TextConst.S(1180), Host.Screen());
        Assert.False(SGUSDKCallback.Get.IsInvoking("checkOrderState"));
    }

    [Fact]
    public void AcceptedOrderIsPolledByItsIdAndDeliveredAsksTheServerWhichAnswersUnpaid()
    {
        InitSdk();
        // The local server serves the shipped GameData folder. GAME_DATA_URL is set before SetHost
        // reads FileMgr.URL.
        server = new DataServer(Path.Combine(AppContext.BaseDirectory, "Resources", "GameData"));
        server.Start();
        Environment.SetEnvironmentVariable("GAME_DATA_URL", server.Url);
        NetworkMgr.Get.SetHost(FileMgr.URL);
        GameData.PurchasingProduct = GameData.DShopData[101];
        // An empty stage record lets the test check that an unpaid answer opens nothing.
        GameData.GameRecord = new TGameRecord { Stages = new Dictionary<int, TStageRecord>() };

        Callbacks.OnOrderState(SOLMEVIOResult.RESULT_OK, new SOLMEVIOOrderState { State = "accepted", OrderID = "A1" });
        // An accepted order is polled by its own id, twice within 2.1 s.
        Engine.Run(2.1f);
        Assert.Equal(2, sdk.Count("GetOrderState A1"));

        // A delivered order stops polling and sends buyproduct to the server. The server answers
        // unpaid, which shows text 1180 and adds no stage.
        Callbacks.OnOrderState(SOLMEVIOResult.RESULT_OK, new SOLMEVIOOrderState { State = "delivered", OrderID = "A1" });
        Assert.False(SGUSDKCallback.Get.IsInvoking("checkOrderState"));
        WaitFor(() => UIHint.Visible);

        Assert.Contains("buyproduct", server.Requests);
        Assert.Contains(TextConst.S(1180), Host.Screen());
        Assert.Empty(GameData.GameRecord.Stages);
    }

    [Fact]
    public void ExtMethodCodesClearTheTokenLogInAgainOrShowTheSdkMessage()
    {
        InitSdk();
        GameData.Setting.Token = "token";
        // Code 31 clears the token only on RESULT_OK. A failed result leaves it as it was.
        Callbacks.OnExtMethod(SOLMEVIOResult.RESULT_FAIL, new SOLMEVIOExtMethodResult { Code = 31 });
        Assert.Equal("token", GameData.Setting.Token);
        Callbacks.OnExtMethod(SOLMEVIOResult.RESULT_OK, new SOLMEVIOExtMethodResult { Code = 31 });
        Assert.Equal("", GameData.Setting.Token);
        // The default "unsaved" would come back if the key were missing, so an empty string shows
        // the cleared token was saved.
        Assert.Equal("", PlayerPrefs.GetString(ESave.Token.ToString(), "unsaved"));
        // After code 31 there is no new login, even two seconds later.
        Engine.Run(2f);
        Assert.False(SGData.IsLogin);

        // Code 1003 logs in again within 1.1 s.
        Callbacks.OnExtMethod(SOLMEVIOResult.RESULT_OK, new SOLMEVIOExtMethodResult { Code = 1003 });
        Engine.Run(1.1f);
        Assert.True(SGData.IsLogin);

        // Any other code shows text 1181 filled with the code and the SDK's message, here "1126"
        // and "Parents only".
        Callbacks.OnExtMethod(SOLMEVIOResult.RESULT_OK, new SOLMEVIOExtMethodResult { Code = 1126, Message = "Parents only" });
        Engine.Run(1.1f);
        Assert.Contains(string.Format(TextConst.S(1181), 1126, "Parents only"), Host.Screen());
    }

    [Fact]
    public void RestoreCookieOpensTheRestoredStagesAndChangedChildDataRefreshesTheFace()
    {
        InitSdk();
        Dictionary<string, TChannelspec> specials = GameData.DShopData[103].ChannelSpecials;
        // Product 103 gets an appstore product id so that the restored list can name it.
        specials["appstore"] = new TChannelspec { Name = "appstore", ProductID = "com.peep.pack" };
        GameData.GameRecord = new TGameRecord();

        // The key is spelt as the game reads it. That one id opens stages 14 and 15 and nothing
        // else.
        string restored = "{\"Data\":{\"ProductiDs\":[\"com.peep.pack\"]}}";
        Callbacks.OnExtMethod(SOLMEVIOResult.RESULT_OK, new SOLMEVIOExtMethodResult { Cookie = "Restore", Message = restored });
        Assert.True(GameData.GameRecord.Stages[14].Open);
        Assert.True(GameData.GameRecord.Stages[15].Open);
        Assert.Equal(2, GameData.GameRecord.Stages.Count);
        // The extra channel entry is removed again so the shared shop table is left as loaded.
        specials.Remove("appstore");
        Assert.Contains(TextConst.S(1166), Host.Screen());

        UIGameAndVideo.Visible = true;
        // A KidFace of "3" maps to the sprite "Kid_03". The change is applied after a delay, not
        // during the callback, and has taken effect by 0.5 s.
        SGData.KidFace = "3";
        Callbacks.OnExtMethod(SOLMEVIOResult.RESULT_OK, new SOLMEVIOExtMethodResult { Cookie = "changeChildData" });
        UISprite face = UIGameAndVideo.Get.GetComponent<UIGameAndVideoComponent>().SpriteFace;
        Assert.NotEqual("Kid_03", face.spriteName);
        Engine.Run(0.5f);
        Assert.Equal("Kid_03", face.spriteName);
    }

    [Fact]
    public void ScreenshotRequestIsCapturedCopiedAndAnsweredAndLogoutRequestLogsOut()
    {
        InitSdk();
        string folder = Path.Combine(DataPath, "sdk", "shots");
        // A cancelled request neither captures nor creates the folder.
        Callbacks.OnFuncRequest(SOLMEVIOResult.RESULT_CANCELLED, "screenshot", "7", folder);
        Engine.Tick();
        Assert.False(Directory.Exists(folder));

        // A screenshot request first writes ScreenShot.png under DataPath, then copies it into the
        // requested folder. It answers through NotifyFuncRequestResult with the same function, id
        // and result.
        Callbacks.OnFuncRequest(SOLMEVIOResult.RESULT_FUNC_REQUEST, "screenshot", "7", folder);
        Engine.Tick();
        Assert.True(File.Exists(Path.Combine(DataPath, "ScreenShot.png")));
        Assert.True(File.Exists(Path.Combine(folder, "ScreenShot.png")));
        Assert.Equal(new[] { "Notify screenshot 7 RESULT_FUNC_REQUEST" }, sdk.Calls);

        SGData.IsLogin = true;
        UIGameAndVideo.Visible = true;
        // A logout request takes effect during the callback, without a tick: the player is logged
        // out and the start screen is back.
        Callbacks.OnFuncRequest(SOLMEVIOResult.RESULT_FUNC_REQUEST, "logout", "8", "");
        Assert.False(SGData.IsLogin);
        Assert.True(UIStart.Visible);
    }

    [Fact]
    public void TreasureListIsReportedUnlessCancelled()
    {
        InitSdk();
        // The list's only effect is the game's log.
        TextWriter console = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        Callbacks.OnTreasureList(SOLMEVIOResult.RESULT_CANCELLED, new SOLMEVIOTreasure { Name = "Gem", Count = 1 });
        Callbacks.OnTreasureList(SOLMEVIOResult.RESULT_ITEM, null);
        Callbacks.OnTreasureList(SOLMEVIOResult.RESULT_ITEM, new SOLMEVIOTreasure { Name = "Star", Count = 3 });
        // Console.Error is restored before the asserts, so a failing assertion does not leave it
        // redirected. The cancelled entry and the null item must add nothing to the log.
        Console.SetError(console);
        Assert.DoesNotContain("Name:Gem", log.ToString());
        Assert.Contains("Treasure Name:Star, Count:3", log.ToString());
    }

    [Fact]
    public void PauseStopsAndResumeStartsTheGameOfASignedInPlayerAndQuitStopsIt()
    {
        // The LobbyStart component is what turns pause, resume and quit into SDK calls.
        new GameObject("LobbyStart").AddComponent<LobbyStart>();
        Engine.Pause(true);
        Engine.Pause(false);
        // With nobody logged in, pausing and resuming send nothing.
        Assert.Empty(sdk.Calls);

        SGData.IsLogin = true;
        Engine.Pause(true);
        Engine.Pause(false);
        Engine.Quit();
        // Once logged in, pause sends StopGame, resume sends StartGame and quit sends StopGame
        // again.
        Assert.Equal(new[] { "StopGame", "StartGame", "StopGame" }, sdk.Calls);
    }

    [Fact]
    public void BackKeyClosesTheSdkScreensInTurnAndTheRestScreenCallsTheParentalLock()
    {
        InitSdk();
        new GameObject("LobbyStart").AddComponent<LobbyStart>();
        Engine.Tick();
        LobbyStart.IsSDK = true;    // as SGUSDKCallback.onShowUIMask sets it while an SDK overlay is up
        sdk.Calls.Clear();
        SGRest.Visible = true;
        UIParentalLock.Visible = true;
        UIUserCenter.Visible = true;
        SGMessageBox.Visible = true;
        // Each SDK screen logs its own name to the SDK as it is shown, in the order shown.
        Assert.Equal(new[] { "LogScreen SGRest", "LogScreen UIParentalLock", "LogScreen UIUserCenter", "LogScreen SGMessageBox" }, sdk.Calls);

        var shown = new List<string>();
        // Each entry records the visibility of the message box, user center, lock and rest screen
        // after one Back press. The fourth press finds only the rest screen, which reopens the
        // lock, and the fifth closes the lock again.
        for (int i = 0; i < 5; i++)
        {
            Host.Back();
            shown.Add(string.Join(",", SGMessageBox.Visible, UIUserCenter.Visible, UIParentalLock.Visible, SGRest.Visible));
        }
        // Message box, user center and lock close in turn; the rest screen stays and calls the lock again.
        Assert.Equal(new[] { "False,True,True,True", "False,False,True,True", "False,False,False,True", "False,False,True,True", "False,False,False,True" }, shown);
        // The presses were all taken by the SDK screens: the start screen is still shown and no
        // UIMessage opened.
        Assert.True(UIStart.Visible);
        Assert.False(UIMessage.Visible);
    }

    [Fact]
    public void SharePanelsAskShowTheCaptureAndSendItToTheChosenTarget()
    {
        InitSdk();
        bool goOn = false;
        SGShareMessageBox.ShowMessage(EShareMessage.Painting, () => goOn = true);
        Assert.True(SGShareMessageBox.Visible);
        // The share button runs the callback given to ShowMessage and closes the box.
        SGShareMessageBox.Get.GetComponent<SGShareMessageBoxComponent>().ButtonShare.onClick.Invoke();
        Assert.True(goOn);
        Assert.False(SGShareMessageBox.Visible);

        // The share panel opens one tick later and holds the capture as its texture.
        Engine.Tick();
        Assert.True(SGShare.Visible);
        Assert.NotNull(SGShare.Get.GetComponent<SGShareComponent>().ScreenShot.texture);

        SGShare.Get.GetComponent<SGShareComponent>().ButtonShare.onClick.Invoke();
        // The menu opens one tick after its button, with share group 4 active.
        Engine.Tick();
        Assert.True(SGShareMenu.Visible);
        Assert.True(SGShareMenu.Get.GetComponent<SGShareMenuComponent>().ShareGroups[4].activeSelf);
        SGShareMenu.Get.GetComponent<SGShareMenuComponent>().ButtonShares[1].onClick.Invoke();
        // Target button 1 sends the second capture, ScreenShot2.png, as kind timeline within 0.6
        // s, and closes the menu.
        Engine.Run(0.6f);
        Assert.Contains("ShareScreen ScreenShot2.png timeline", sdk.Calls);
        Assert.False(SGShareMenu.Visible);

        // A successful share result closes the panel. After that, ShowMessage for Painting runs
        // its callback at once and shows no box.
        Callbacks.OnShareScreen(SOLMEVIOResult.RESULT_OK, "");
        Assert.False(SGShare.Visible);
        goOn = false;
        SGShareMessageBox.ShowMessage(EShareMessage.Painting, () => goOn = true);
        Assert.True(goOn);
        Assert.False(SGShareMessageBox.Visible);
    }

    [Fact]
    public void StatisticEventsReachTheSdkWithTheirTableRowAndOfflineOnlyTheCustomOnesAreDropped()
    {
        InitSdk();
        // Showing a screen logs its name, as the SDK screens do.
        UIHint.Visible = true;
        Assert.Equal(new[] { "LogScreen UIHint" }, sdk.Calls);
        sdk.Calls.Clear();
        // A missing value is sent as 0: PlayGame becomes "LogEvent 11 Game Play 5 0".
        Statistic.Get.LogEvent((int)EStatistic.PlayGame, "5");
        Statistic.Get.LogEvent((int)EStatistic.FinishGame, "5", 80);
        // Id 99 has no table row and is not sent.
        Statistic.Get.LogEvent(99);
        // Once offline, RestartGame is not sent, while the tutorial skip still is, with an empty
        // label.
        Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
        Statistic.Get.LogEvent((int)EStatistic.RestartGame, "5", 1);
        Statistic.Get.LogEvent((int)EStatistic.F23_NewbieTutorialSkip);

        Assert.Equal(new[] { "LogEvent 11 Game Play 5 0", "LogEvent 13 Game Finish 5 80", "LogEvent 23 Tutorial Skip  0" }, sdk.Calls);
    }
}
