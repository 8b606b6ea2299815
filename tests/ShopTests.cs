/*
 * Drives the whole game through the Player host to check the games list, the finish and next
 * screens, purchases and coins, settings, the back key, the loading timeout and the tutorial.
 * ShopFixture gives each test a fresh process with an Sdk back-end, and tests set its channel and
 * order state before calling Home. The Sdk records each Buy, GetOrderState and ext-method call so
 * tests can assert what the game asked of it. Count reads how often a request reached the data
 * server. Most tests call Home first, because presses only find buttons once home is up and the
 * tutorial has been skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RENNOTIA;
using Stubs;
using UnityEngine;
using Xunit;

// Issue 5 from the Player host: games list, finish and next, purchases and coins, settings and the small
// screens. Each test is a new process. Where this build's 360 channel ("qs") opens everything, the SDK
// back-end reports a channel that is not 360 and the game takes its own locked paths.
public abstract class ShopFixture : GameFixture
{
    // The SDK back-end: the Default layer on a chosen channel, recording what the game asks of it.
    protected class Sdk : SOLMEVIOInterfaceDefault
    {
        /// <summary>
        /// Tests change Channel before Home, so Login and GetChannelName both report it. OrderState
        /// is what GetOrderState hands back, and it stays "failed" unless a test sets it.
        /// </summary>
        public string Channel = "qs", OrderState = "failed";
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// The game's callback entity. Buy and GetOrderState call it directly, so the game gets the
        /// SDK's answer before those calls return.
        /// </summary>
        static SOLMEVIOCallbackEntity Game { get { return SOLMEVIO.getCallbackEntity(); } }
        public override string GetChannelName() { return Channel; }
        /// <summary>
        /// On "qs" the OpenID is left empty and any other channel signs in as player-1 before the
        /// default login runs. The finish tests rely on this: with no OpenID no score is uploaded.
        /// </summary>
        public override void Login() { SGData.OpenID = Channel == "qs" ? string.Empty : "player-1"; base.Login(); }
        /// <summary>
        /// Buy always reports RESULT_OK at once, so whether anything is credited depends on the
        /// order check and the server that follow.
        /// </summary>
        public override void Buy(string id) { Calls.Add("Buy " + id); Game.OnPay(SOLMEVIOResult.RESULT_OK); }
        /// <summary>
        /// Answers OK with the configured State, which lets a test make the SDK claim delivery
        /// while the data server has no payment.
        /// </summary>
        public override void GetOrderState(string id) { Calls.Add("GetOrderState"); Game.OnOrderState(SOLMEVIOResult.RESULT_OK, new SOLMEVIOOrderState { State = OrderState }); }
        /// <summary>
        /// Records the name, a space and the args, then defers to the Default layer; the restore
        /// test looks for its entry in this list.
        /// </summary>
        public override SOLMEVIOExtMethodReturn RunExtMethod(string name, string args) { Calls.Add(name + " " + args); return base.RunExtMethod(name, args); }
    }

    /// <summary>
    /// One Sdk per test instance, installed by the constructor's NewProcess.
    /// </summary>
    protected readonly Sdk sdk = new Sdk();

    protected ShopFixture() { NewProcess(sdk); }
    /// <summary>
    /// Stops the host before the base cleanup, then resets the process with no SDK so nothing from
    /// this test carries into the next.
    /// </summary>
    public override void Dispose() { Host.Stop(); base.Dispose(); NewProcess(null); }

    // Start, reach home, skip the UI tutorial and open the games list on a tab (1-3) if asked.
    protected void Home(int tab = 0)
    {
        Host.Start();
        // Twenty seconds covers the start screen and data check before home appears.
        Host.Wait(20);
        Assert.True(UIGameAndVideo.Visible);
        // Back over the running tutorial raises its skip prompt, and Yes skips it, which leaves
        // home usable.
        Host.Back();
        Press("ButtonYes");
        // Tab 0, the default, stays on home with no games list open.
        if (tab == 0) return;
        Press("ButtonGame");
        // Tab buttons are named with a 1-based index, the same as the tab argument.
        Press("ToggleTab#" + tab);
    }

    /// <summary>
    /// Fails with the missing button's name when Host.Press finds nothing to press.
    /// </summary>
    protected static void Press(string name) { Assert.True(Host.Press(name), "no " + name); }
    protected static string Message { get { return UIMessage.Get.GetComponent<UIMessageComponent>().LabelMessage.text; } }
    protected static string Hint { get { return UIHint.Get.GetComponent<UIHintComponent>().LabelText.text; } }
    /// <summary>
    /// Counts exact matches among the request paths the server has received so far.
    /// </summary>
    protected static int Count(string request) { return Host.Server.Requests.Count(r => r == request); }
    /// <summary>
    /// The lock kinds of the open tab's big frames in hierarchy order, so index 0 is the first
    /// stage shown.
    /// </summary>
    protected static EGameLock[] Locks() { return UIGames.Get.GetComponentsInChildren<UIGamesBigFrame>().Select(f => f.LockKind).ToArray(); }
}

public class GamesListTests : ShopFixture
{
    [Fact]
    public void TabsFillFramesAndPlayOpensTheStagesGameThenBackReturns()
    {
        Home();
        Press("ButtonGame");
        // Tab labels appear in this order.
        Assert.Equal(new[] { "Games", "Puzzles", "Memory Games" }, UIGames.Get.GetComponentsInChildren<SeasonTab>().Select(t => t.LabelName.text));
        GameData.DStageData[10].Description = 0;               // a stage without a description hides its info button
        Press("ToggleTab#3");
        // The third tab holds exactly three frames.
        Assert.Equal(3, Locks().Length);
        Press("ToggleTab#1");
        Assert.All(UIGames.Get.GetComponentsInChildren<UIGamesBigFrame>(), f => Assert.True(f.ButtonMoreInfo.gameObject.activeSelf));
        Assert.Equal("House Hunt", UIGames.Get.GetComponentsInChildren<UIGamesBigFrame>()[2].LabelName.text);
        Assert.Equal(Enumerable.Repeat(EGameLock.Play, 12), Locks());        // 360: every stage open
        // The third frame is House Hunt, and playing it sets stage 3.
        Press("ButtonPlay#3");
        Assert.True(UILoading.Visible);
        // Loading shows first, and the game screen replaces it within two seconds.
        Host.Wait(2);
        Assert.True(UIHouseHunt.Visible && !UIGames.Visible && !UILoading.Visible);
        Assert.Equal(3, GameData.PlayingStageID);
        // Back from the game returns to the games list, not to home.
        Host.Back();
        Assert.True(UIGames.Visible && !UIHouseHunt.Visible);
    }

    [Fact]
    public void OffThe360ChannelLocksFollowTheRecordAndEachLockAnswersItsWay()
    {
        // Set before Home so that both the login and the lock rules see a channel other than 360.
        sdk.Channel = "sg";
        Home();
        GameData.DStageData[6].VideoOpen = new[] { 1 };        // the shipped table locks no stage behind a video
        Press("ButtonGame");
        Press("ToggleTab#1");
        // Quest is the lock kind shown for the video lock set above on the sixth stage.
        Assert.Equal(new[] { EGameLock.Play, EGameLock.Play, EGameLock.Play, EGameLock.Play, EGameLock.Coin,
            EGameLock.Quest, EGameLock.Pay, EGameLock.Pay }, Locks().Take(8));
        Press("ButtonPlay#6");                                  // video-locked: a yes-only message naming the video
        Assert.Equal("Watch \"Peep and the Big Pond\" to unlock this game.", Message);
        Assert.False(UIMessage.Get.GetComponent<UIMessageComponent>().ButtonNo.gameObject.activeSelf);
        Press("ButtonYes");
        Assert.False(UIMessage.Visible);
        Press("ButtonPlay#5");                                  // silver-priced
        Assert.Equal("Use silver coins to unlock Night Light.", Message);
        Press("ButtonYes");
        // Yes on the coin message does not start the game by itself, so Night Light stays closed.
        Host.Wait(2);
        Assert.False(UINightLight.Visible);
    }
}

public class FinishTests : ShopFixture
{
    /// <summary>
    /// Which of the finish screen's three stars are active, left to right.
    /// </summary>
    static bool[] ShownStars() { return UIFinish.Get.GetComponent<UIFinishComponent>().UIStars.Select(s => s.activeSelf).ToArray(); }

    /// <summary>
    /// Sets LastScene to a non-video stage so SetFinishData scores against it, with close as the
    /// close callback. Passing increment as true makes a lower score count as better, as stage 1
    /// shows below.
    /// </summary>
    static UIFinishComponent Finish(int stage, float score, bool increment, EventDelegate.Callback close = null)
    {
        GameData.LastScene = new TLastScene(true) { StageID = stage, IsVideo = false };
        UIFinish.Get.SetFinishData(null, close, score, increment);
        return UIFinish.Get.GetComponent<UIFinishComponent>();
    }

    [Fact]
    public void FinishShowsBestAndStarsAndUploadsANewBestThenNextRunsItsButtons()
    {
        sdk.Channel = "sg";                                     // signed in with an OpenID
        Home();
        int closed = 0, next = 0;
        UIFinishComponent c = Finish(12, 4, false, () => closed++);        // as Fish Swish ends
        // Half a second lets the screen settle and the upload go out.
        Host.Wait(0.5f);
        // A new best hides the score label, shows the best on top and raises the mask.
        Assert.Equal(("Best: 4 right", false, true), (c.LabelTop.text, c.LabelScore.gameObject.activeSelf, c.Mask.activeSelf));
        Assert.Equal(new[] { true, false, false }, ShownStars());
        // One upload for the new best, and the record now holds 4 for stage 12.
        Assert.Equal((1, 4f), (Count("uploadstagescore"), GameData.GameRecord.GetStageScore(12, false)));
        Press("UIFinish/ButtonClose");
        Assert.True(closed == 1 && !UIFinish.Visible);
        // SetNext takes the next action first and the close action second; ButtonNext runs only
        // the first, so closed stays at 1.
        UINext.Get.SetNext(() => next++, () => closed++);      // as the puzzle offers the next picture
        Press("ButtonNext");
        Assert.True(next == 1 && closed == 1 && !UINext.Visible);
    }

    [Fact]
    public void BestFollowsTheGamesDirectionAndNothingIsUploadedWithoutOpenID()
    {
        Home();                                                 // 360: no OpenID
        UIFinishComponent c = Finish(12, 0, false);             // higher is better, nothing right yet
        Assert.Equal(("You got 0 right!", "Best: 0 right"), (c.LabelScore.text, c.LabelTop.text));
        UIFinish.Get.OnClose();
        // This first run sets 12 hops as the best. The later 15 is worse, so the best stays 12 and
        // only the second and third stars show.
        Finish(1, 12, true);                                    // Hop To It: fewer hops is better
        UIFinish.Get.OnClose();
        c = Finish(1, 15, true);
        Assert.Equal(("You hopped 15 times!", "Fewest hops: 12"), (c.LabelScore.text, c.LabelTop.text));
        Assert.Equal(new[] { false, true, true }, ShownStars());
        // A second's wait confirms no upload went out, because the 360 login leaves the OpenID
        // empty.
        Host.Wait(1);
        Assert.Equal(0, Count("uploadstagescore"));
    }
}

public class PurchaseTests : ShopFixture
{
    [Fact]
    public void PayScreenBuysThroughTheSdkAndTheServerCreditsNothingUnpaid()
    {
        sdk.Channel = "sg";
        sdk.OrderState = "delivered";                           // the SDK's word; the data server has no payment
        Home(tab: 1);
        // The first lock button on tab 1 opens the pay screen for Round and Round, which the
        // checks below tie to product 101 and stage 7.
        Press("ButtonLock#1");                                  // Round and Round, a paid stage
        Assert.Equal("US$1.99", UIPay.Get.GetComponent<UIPayComponent>().LabelPrice[0].text);
        Press("UIPay/ButtonOK");
        Host.Wait(1);
        // The game buys through the SDK and then asks it for the order state.
        Assert.True(sdk.Calls.Contains("Buy 101") && sdk.Calls.Contains("GetOrderState"));
        // One buyproduct request reaches the server. Despite the SDK's delivered state, stage 7
        // stays closed and its frame stays Pay.
        Assert.Equal(1, Count("buyproduct"));
        Assert.Equal("The purchase was not completed.", Hint);
        Assert.False(GameData.GameRecord.CheckStageOpen(7));
        Assert.Equal(EGameLock.Pay, Locks()[6]);
    }

    [Fact]
    public void CarrierBillingSendsACodeAndTheRefusedChargeCreditsNothing()
    {
        // On this channel, OK on the pay screen opens a channel picker instead of going straight
        // to the SDK.
        sdk.Channel = "mobilepoint";
        Home(tab: 1);
        Press("ButtonLock#1");
        Press("UIPay/ButtonOK");
        Assert.True(UIPayChannel.Visible && !UIPay.Visible);
        Press("ButtonMobilePoint");
        Assert.Contains("10086", Message);
        Assert.Contains("MP199", Message);
        Press("ButtonYes");
        UIMobilePointComponent m = UIMobilePoint.Get.GetComponent<UIMobilePointComponent>();
        // The inputs are set by value, and then the buttons send the code request and the charge.
        m.InputPhoneNumber.value = "13800000000";
        Press("ButtonGetVerificationCode");
        Host.Wait(1);
        m.InputVerificationCode.value = "123456";
        Press("UIMobilePoint/ButtonOK");
        Host.Wait(1);
        // One code request and one charge reach the server; with the charge refused, no
        // buymobileproduct follows.
        Assert.Equal((1, 1, 0), (Count("api/single/smscode"), Count("api/single/consume"), Count("buymobileproduct")));
        Assert.Equal("Payment failed (code 402).", Hint);
        Assert.False(GameData.GameRecord.CheckStageOpen(7));
    }

    [Fact]
    public void AddSilverFliesCoinsInAndSilverBuysAStageThroughTheServer()
    {
        sdk.Channel = "sg";
        Home(tab: 1);
        UIMenuComponent menu = UIMenu.Get.GetComponent<UIMenuComponent>();
        // Counts the active children under the menu animation's parent, which are the coins in
        // flight.
        Func<int> flying = () => UIMenu.Get.GetComponent<UIMenuAnimation>().UIParent.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        Press("ButtonSilver#5");                                // Night Light costs 20 silver; the record has none
        Assert.Equal("Not enough silver coins.", Hint);
        // Adding silver sets the label to 100 at once and sends 40 coins flying, and all of them
        // are gone two seconds later.
        Press("ButtonAddSilver");
        Host.Wait(0.2f);
        Assert.Equal(("100", 40), (menu.LabelSilver.text, flying()));
        Host.Wait(2);
        Assert.Equal(0, flying());
        Press("ButtonSilver#5");
        Assert.Equal("Spend 20 silver coins to unlock Night Light?", Message);
        Press("ButtonYes");
        // A second request while the first is pending gets the wait hint, and the count below
        // shows only one buystage went out.
        TransactionMgr.Get.AskBuyStage(new TSpendCoin(5, (int)ECoinType.Silver));    // one coin purchase at a time
        Assert.Equal("A purchase is in progress. Please wait.", Hint);
        Host.Wait(0.5f);
        Assert.Equal((1, "80", 0), (Count("buystage"), menu.LabelSilver.text, flying()));     // a spend flies nothing
        Assert.Equal(EGameLock.Play, Locks()[4]);
    }

    [Fact]
    public void ShopOffersTheGoldProductsAndAnUnpaidBuyCreditsNothing()
    {
        // On the 360 channel.
        Home();
        Press("ButtonBuyGold");
        // ButtonBuy is zero-based while the press name is one-based, so index 1 and #2 are the
        // same product.
        UIShopButton second = UIShop.Get.GetComponent<UIShopComponent>().ButtonBuy[1];
        Assert.Equal(("300", "US$4.99"), (second.LabelGold.text, second.LabelPrice.text));
        Press("ButtonBuy#2");
        Host.Wait(1);
        // The server gets one buygold, but the record and the label both stay at zero gold.
        Assert.Equal((1, 0, "0"), (Count("buygold"), GameData.GameRecord.Gold, UIMenu.Get.GetComponent<UIMenuComponent>().LabelGold.text));
    }
}

public class SettingsTests : ShopFixture
{
    /// <summary>
    /// Clears the language override before and after each test, so only a test that sets it changes
    /// the device language.
    /// </summary>
    public SettingsTests() { Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null); }
    public override void Dispose() { base.Dispose(); Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null); }

    /// <summary>
    /// Each child of the audio manager is one sound, named after it.
    /// </summary>
    static IEnumerable<Transform> Audio { get { return Singleton<AudioMgr>.Get.transform.Cast<Transform>(); } }
    static bool Playing(string name) { return Audio.Any(t => t.name == name && t.GetComponent<AudioSource>().isPlaying); }

    [Fact]
    public void MuteIsSavedAndAppliedAtTheNextStart()
    {
        Home();
        Assert.True(Playing("Home"));
        Press("ButtonSetting");
        Press("ToggleMusic");
        Assert.False(Playing("Home"));
        Press("UISetting/ButtonClose");
        Assert.False(UISetting.Visible);
        // The mute has to survive this restart through the saved settings.
        Host.Stop();
        NewProcess(sdk);                                        // the next start, on the same device
        Host.Start();
        Host.Wait(20);
        Assert.True(GameData.Setting.MuteMusic);
        Assert.False(Playing("Home"));
        Press("ButtonSetting");
        // The first audio toggle reads true while the music is muted.
        Assert.True(UISetting.Get.GetComponent<UISettingComponent>().ToggleAudios[0].value);
        Press("ToggleMusic");
        Assert.True(Playing("Home"));
    }

    [Fact]
    public void ChinaBuildTakesTheDevicesLanguageAndLinksPrivacyAndRestore()
    {
        // Set before Home so the first start reads it.
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "ChineseSimplified");
        Home();
        Assert.Equal(ELanguage.CN, GameData.Setting.Language);
        Press("ButtonSetting");
        UISettingComponent c = UISetting.Get.GetComponent<UISettingComponent>();
        Assert.False(c.UILanguage.activeSelf);                  // no language picker on the China build
        Assert.True(c.ToggleLanguages[(int)ELanguage.CN].value);
        // Choosing English changes neither the language nor the saved Language key.
        c.ToggleLanguages[(int)ELanguage.EN].value = true;
        Assert.Equal(ELanguage.CN, GameData.Setting.Language);
        Assert.False(PlayerPrefs.HasKey("Language"));
        Assert.Equal("[u]隐私政策[/u]", c.ButtonPrivacyPolicy.GetComponentInChildren<UILabel>().text);
        Press("ButtonPrivacyPolicy");
        Assert.Equal(SGNetwork.URL_PrivacyPolicy, Application.lastOpenedURL);
        Press("ButtonRestore");
        // Restore reaches the SDK as the restore ext method.
        Assert.Contains("restore ", sdk.Calls);
    }

    [Fact]
    public void BackKeyClosesTheTopLayerFirstAndAnswersMessagesNo()
    {
        Home();
        Press("ButtonBuyGold");
        Press("ButtonSetting");
        // Back closes only the top layer, the settings over the shop.
        Host.Back();
        Assert.True(UIShop.Visible && !UISetting.Visible);
        // A second Back closes the shop without raising any message.
        Host.Back();
        Assert.False(UIShop.Visible || UIMessage.Visible);
        Press("ButtonGame");
        Host.Back();
        Assert.True(UIGameAndVideo.Visible && !UIGames.Visible);
        Press("ButtonGame");                                    // at 25 frames a second, one press is still one back
        Engine.Step = 0.04f;
        // The finally restores the normal step even if Back throws.
        try { Host.Back(); } finally { Engine.Step = 0.02f; }
        Assert.True(UIGameAndVideo.Visible && !UIGames.Visible && !UIMessage.Visible);
        Host.Back();                                            // the quit prompt, yes or no
        Assert.Equal("Do you want to quit the game?", Message);
        Assert.True(UIMessage.Get.GetComponent<UIMessageComponent>().ButtonNo.gameObject.activeSelf);
        // Back on the quit prompt answers No, so no quit is requested.
        Host.Back();
        Assert.False(UIMessage.Visible || Engine.QuitRequested);
        Host.Back();                                            // a message shown over another answers alone
        // The Yes position is captured while the two-button quit prompt is up, for the comparison
        // below.
        Vector3 yesAt = UIMessage.Get.GetComponent<UIMessageComponent>().ButtonYes.transform.localPosition;
        object got = null;
        int yes = 0;
        // The last argument reaches the callback on Yes, here 1.
        UIMessage.Get.ShowMessage("Delete", "Delete it?", o => got = o, null, 1);
        Press("ButtonYes");
        Assert.True(Equals(got, 1) && !Engine.QuitRequested);
        // With Play over Delete, Yes runs only Play's callback, so got keeps its earlier 1.
        UIMessage.Get.ShowMessage("Delete", "Delete it?", o => got = o, null, 2);
        UIMessage.Get.ShowMessage("Play", "Play it?", () => yes++);
        Press("ButtonYes");
        Assert.True(Equals(got, 1) && yes == 1);
        UIMessage.Get.ShowMessage("Play", "Play it?", () => yes++);
        // A notice over Play answers alone, so Play's callback does not run.
        UIMessage.Get.ShowMessage("Notice", "News");
        Press("ButtonYes");
        Assert.Equal(1, yes);
        UIMessage.Get.ShowMessage("Notice", "News");
        UIMessage.Get.ShowMessage("Play", "Play it?", () => yes++);
        // Play shown over the notice puts its Yes back where the quit prompt had it.
        Assert.Equal(yesAt, UIMessage.Get.GetComponent<UIMessageComponent>().ButtonYes.transform.localPosition);
        // No closes what is left without running Play.
        Press("ButtonNo");
        Assert.False(UIMessage.Visible || yes != 1);
        // The quit prompt opens again, and this time Yes requests the quit.
        Host.Back();
        Press("ButtonYes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LoadingHidesItselfAfterItsTimeoutButNotOnTheBackKeyDuringTheStart()
    {
        // No Home here, because the test watches the start itself.
        Host.Start();
        while (!UILoading.Visible) Host.Wait(0.1f);             // the data check behind the start screen
        Assert.True(UIStart.Visible);
        // Back during the start leaves loading up.
        Host.Back();
        Assert.True(UILoading.Visible);
        Host.Wait(20);
        UILoading.Visible = true;                               // as UIGames.PlayGame shows it
        // The timeout falls between 89 and 91 seconds after loading is shown.
        Host.Wait(89);
        Assert.True(UILoading.Visible);
        Host.Wait(2);
        Assert.False(UILoading.Visible);
    }

    [Fact]
    public void TutorialPointsAtVideosBlocksGamesAndASkipIsSaved()
    {
        Host.Start();
        // Home is not called, so after 25 seconds home is reached with the tutorial still running.
        Host.Wait(25);
        UITutorialComponent t = UITutorial.Get.GetComponent<UITutorialComponent>();
        Assert.True(UITutorial.Visible && t.TapHand.activeSelf);
        Assert.False(t.SlideHand.activeSelf || t.PanHand.activeSelf || t.UpHand.activeSelf);
        // The tap hand sits on the video button.
        Assert.Equal(UIGameAndVideo.Get.GetComponent<UIGameAndVideoComponent>().ButtonVideo.transform.localPosition, t.TapHand.transform.localPosition);
        Assert.Equal("Tap here to watch videos!", t.LabelHint.text);
        Assert.Equal(5, Audio.Count(a => a.name.StartsWith("tutorial")));     // tutorial1 to 5 in turn
        // Games stays blocked while the tutorial runs.
        Press("ButtonGame");
        Assert.False(UIGames.Visible);
        Host.Back();
        Assert.Equal("Skip the tutorial?", Message);
        Press("ButtonYes");
        Assert.False(UITutorial.Visible);
        // Skipping saves all three flags in the form shown.
        Assert.Equal("[true,true,true]", PlayerPrefs.GetString("UITutorialFlag"));
        Press("ButtonGame");
        Assert.True(UIGames.Visible);
    }
}
