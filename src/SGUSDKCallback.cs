/*
 * A persistent singleton that receives the SOLMEVIO SDK callbacks and turns them into game state
 * and UI changes. It starts the SDK once, retries failed logins, loads the game record after
 * login, polls order state after a payment until a final state, reacts to ad events and unlocks
 * stages from restored purchases. Shared fields carry state between callbacks that arrive in any
 * order: the poll counter, the order ID and the banner flag. Delays run as coroutines, and order
 * polling uses Unity's name-based InvokeRepeating, so the object is kept alive across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using RENNOTIA;

public class SGUSDKCallback : Singleton<SGUSDKCallback>, SOLMEVIOCallbackEntity
{
    //           //
    //   Ad Key  //
    //           //
    
    private List<SOLMEVIOProduct> mProductList = new List<SOLMEVIOProduct>();
    private const string ADKEY = "YOUR_AD_KEY";
    private const string BANNER_SPACEID = "YOUR_BANNER_SPACE_ID";
    private const string INTERSTITIAL_SPACEID = "YOUR_INTERSTITIAL_SPACE_ID";
    private const string REWARD_SPACEID = "YOUR_REWARD_SPACE_ID";
    
    private const float BANNER_WIDTH_SCALE = 0.45f;
    private const float BANNER_SCALE = 0.17857143f;

    /// <summary>
    /// Set true on BannerShow and false on BannerClose in onADCallback.
    /// </summary>
    private bool mIsBannerLoaded = false;
    
    /// <summary>
    /// Receives SDKCall requests from onADCallback and waitVideoReady.
    /// </summary>
    private RENNOTIA.ADSDKAndroid mADSDK;


    private const bool USE_AD = false;
    
    /// <summary>
    /// IsInvoking, InvokeRepeating and CancelInvoke find the method by this string, so it must
    /// match the method name checkOrderState. If the method is renamed without this string, polling
    /// stops with no compile error.
    /// </summary>
    private const string CHECKORDERSTATE_FUN = "checkOrderState";  //訂單狀態
    /// <summary>
    /// -1 means no polling is running. checkOrderState adds one before testing, so calls see 0
    /// through 9 and query the SDK ten times; the eleventh call stops the polling. Each final order
    /// state resets this to -1.
    /// </summary>
    private int mGetOrderStateTries = -1;
    /// <summary>
    /// Set only when an order reaches "accepted". checkOrderState queries this ID on every tick.
    /// </summary>
    private string mOrderID = string.Empty;

    /// <summary>
    /// Waits 0.5 s, and drops to quality level 1 when graphics memory is under 480 MB. It waits
    /// another 0.5 s, then loads the next build scene. When IsChinaVersion is false, build index 1
    /// is skipped: from scene 0 it loads scene 2. SOLMEVIOInitialize sets the flag to true, so the
    /// skip happens only if other code clears it.
    /// </summary>
    public IEnumerator NextScene()
	{
        yield return new WaitForSeconds(0.5f);

        if (SystemInfo.graphicsMemorySize < 480)
        {
            QualitySettings.SetQualityLevel(1, true);
        }
		
        yield return new WaitForSeconds(0.5f);

        int nextSceneID = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1;
        if (!SGData.IsChinaVersion && nextSceneID == 1)
        {
            nextSceneID++;
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene(nextSceneID);
    }

    protected override void OnInit()
    {
        // Keeps this object across scene loads, so later SDK callbacks, started coroutines and
        // order polling are not lost when NextScene replaces the scene.
        DontDestroyOnLoad(gameObject);
    }

    private const int SPLASH_OPG = 1;

    /// <summary>
    /// The splash screen calls SOLMEVIOInitialize every time build scene 0 starts. This flag makes
    /// only the first call take effect.
    /// </summary>
    private bool mExecuted = false;

    public void SOLMEVIOInitialize()
	{
        if (!mExecuted)
        {
            mExecuted = true;

            // Registers this object as the callback target before Init, so the OnInit result has
            // somewhere to land.
            SOLMEVIO.initialize(this);

            SGData.IsChinaVersion = true;

            SGNetwork netClient = UISingleton<SGNetwork>.Get;
            netClient.IsChinaVersion = SGData.IsChinaVersion;

            // Game key and secret come from a Resources asset and are copied to static fields.
            // LoginSuccess later sends GameKey with the game record request. If the asset is
            // missing, the fields keep their earlier values and only an error is logged.
            RENNOTIA.SGSDKConst sgconst = Resources.Load<RENNOTIA.SGSDKConst>("SGSDKConst");
            if(sgconst != null)
            {
                SGSDKConst.GameKey = sgconst.GameKey;
                SGSDKConst.GameSecret = sgconst.GameSecret;
            }
            else
            {
                Debug.LogError("SGSDKConst not found!");
            }

            // Despite the variable name, this is a string of key=value pairs joined by '&', passed
            // to Init as it stands.
            string initJson = "gameServerClass=com.sg.util.SGGameServerPeep&game=Peep&localtion=beijing&widget=hidden";

            SOLMEVIO.Init(initJson, false);
            adInit();

          Debug.LogFormat("Channel Name:{0}", SOLMEVIO.GetChannelName());
        }
    }

    public void SGLogin()
    {
        Debug.Log("Do SGLogin.");

        SOLMEVIO.Login();
    }

    public void OnDebugInfo(string info)
    {

    }

    /// <summary>
    /// Nothing happens unless the result is RESULT_OK. The code and the cookie are checked
    /// separately, so one result can trigger both switches.
    /// </summary>
    public void OnExtMethod(SOLMEVIOResult resultCode, SOLMEVIOExtMethodResult result)
    {
        Debug.LogFormat("OnExtMethod, result:{0}", resultCode);

        if(resultCode == SOLMEVIOResult.RESULT_OK)
        {
            // Code 31 clears the saved token. Codes 1002 and 1003 clear it too and retry login
            // after a second. Code 1126 shows the SDK's message after a second.
            switch(result.Code)
            {
                case 31://code 31 :退出帳號
                    GameData.Setting.Token = string.Empty;
                    GameData.SaveToken();
                    break;
                case 1002://code 1002 :SGU取用遊戲玩家子帳號失敗，原因為此子帳號已遭鎖定
                case 1003://code 1003 :SGU取用遊戲玩家子帳號失敗，原因為此子帳號已被封鎖
                    GameData.Setting.Token = string.Empty;
                    GameData.SaveToken();
                    StartCoroutine(loginAgain());
                    break;
                case 1126://code 1126: 出現SGU文字request調用遊戲
                    StartCoroutine(onWaitMessage(result.Code, result.Message));
                    break;
            }

            // "Restore" passes the result message to IAPRestore as restore JSON. "changeChildData"
            // refreshes the visible panels after 0.4 s.
            switch(result.Cookie)
            {
                case "Restore":
                    Debug.Log("Restore ok!");
                    IAPRestore(result.Message);
                    break;
                case "changeChildData":
                    StartCoroutine(waitRefreshUI());
                    break;
            }
        }
    }



    /// <summary>
    /// Shared retry path for cancelled or failed logins and for codes 1002 and 1003. Each one
    /// schedules another login one second later; this code sets no limit on attempts.
    /// </summary>
    private IEnumerator loginAgain()
    {
        yield return new WaitForSeconds(1f);
        SGLogin();
    }

    public void OnInit(SOLMEVIOResult resultCode)
	{
        Debug.LogFormat("OnInit, result:{0}", resultCode);

        // After a good init, the SDK widget is hidden and the SDK is told the game's current
        // language.
        if (resultCode == SOLMEVIOResult.RESULT_OK)
        {
            SGData.IsInit = true;
            SOLMEVIO.RunExtMethod("autoShowWidget", "false");
            SOLMEVIO.RunExtMethod("changeLanguage", GameData.Setting.LanguageValue);
        }
    }
	
    public void OnLogin(SOLMEVIOResult resultCode, SOLMEVIOAccount account)
	{
        Debug.LogFormat("OnLogin, result:{0}, account is null:{1}", resultCode, account == null);

        // A cancelled or failed login schedules a retry. Any result other than these and RESULT_OK
        // is ignored.
        if (resultCode == SOLMEVIOResult.RESULT_CANCELLED
            || resultCode == SOLMEVIOResult.RESULT_FAIL)
        {
            StartCoroutine(loginAgain());
            return;
        }

        if (resultCode == SOLMEVIOResult.RESULT_OK)
        {
            Statistic.Get.LogEvent((int)EStatistic.AppStart, GameData.OpenID, 201);
            SGData.IsLogin = true;

            // Requests the treasure list; OnTreasureList only logs the answer.
            SOLMEVIO.GetTreasureList(string.Empty);

            // The SDK may report RESULT_OK with a null account: then no phone is bound.
            if(account != null && !string.IsNullOrEmpty(account.Phone))
            {
                GameData.IsBindPhone = true;
            }

            LoginSuccess();
        }
    }

    public void OnLogout(SOLMEVIOResult resultCode)
	{
        Debug.LogFormat("OnLogout, result:{0}", resultCode);

        if (resultCode == SOLMEVIOResult.RESULT_OK)
        {
            SGData.IsLogin = false;
            GameData.IsBindPhone = false;

            // The game-and-video panel is set to destroy when hidden, then hidden along with the
            // other game panels. This returns the player to the start screen.
            if (UIGameAndVideo.Visible)
            {
                UIGameAndVideo.Get.SetDestroyWhenHide(true);
                UIGameAndVideo.Visible = false;
            }
            UIPay.Visible = false;
			
            UILoading.Visible = false;
            UILobby.Visible = false;
            UIGames.Visible = false;
            UIStart.Visible = true;

            try
            {
                // The next login starts when the start screen's animation ends. A failure here is
                // only logged, so the logout statistic below is still recorded.
                UIStart.Get.OnAnimationFinish = SOLMEVIO.Login;
            }
            catch (Exception e)
            {
                Debug.LogWarningFormat("sgLogout exception: {0}", e.Message);
            }

            Statistic.Get.LogEvent((int)EStatistic.Logout, string.Empty, (int)EStatistic.LogoutAction_Logout);
        }
    }


    public void OnOrderInfo(SOLMEVIOResult resultCode, SOLMEVIOOrder order)
    {
    }

    /// <summary>
    /// Runs every 2 s through InvokeRepeating. The first tick fires at once, so the ten queries go
    /// out at 0, 2 … 18 s and polling stops at the 20 s tick. Each answer comes back through
    /// OnOrderState.
    /// </summary>
    private void checkOrderState()
    {
        mGetOrderStateTries++;
        if (mGetOrderStateTries < 10)
        {
            Debug.LogFormat("checkOrderState, try count:{0}, order ID:{1}", mGetOrderStateTries, mOrderID);
            SOLMEVIO.GetOrderState(mOrderID);
        }
        else
        {
            // Running out of tries cancels the repeat and resets the counter, so the next payment
            // starts a fresh count of ten.
            if (IsInvoking(CHECKORDERSTATE_FUN))
            {
                CancelInvoke(CHECKORDERSTATE_FUN);
            }
            mGetOrderStateTries = -1;
            //訂單狀態檢查失敗
            Debug.Log("show_msgbox_for_cannot_deliver_within_10_tries");
        }
    }

    /// <summary>
    /// Only RESULT_OK results are acted on, and for that code order_state must be non-null.
    /// </summary>
    public void OnOrderState(SOLMEVIOResult resultCode, SOLMEVIOOrderState order_state)
    {
        if (order_state != null)
        {
            Debug.LogFormat("OnOrderState, resultCode:{0}, state:{1}, orderid:{2}", resultCode, order_state.State, order_state.OrderID);
        }
        else
        {
            Debug.LogFormat("OnOrderState, order_state == null, resultCode:{0}", resultCode);
        }

        if (resultCode == SOLMEVIOResult.RESULT_OK)
        {
            // "accepted" stores the order ID and starts polling unless it is already running.
            // "succeeded" starts polling with whatever ID is stored. "confirming" and "delivering"
            // leave any polling running. "failed", "cheated" and "delivered" stop it and reset the
            // counter.
            if (order_state.State == "accepted")
            {//2 訂單處理中.訂單處理中
                mOrderID = order_state.OrderID;
                if (!IsInvoking(CHECKORDERSTATE_FUN))
                {
                    InvokeRepeating(CHECKORDERSTATE_FUN, 0f, 2f);
                }
            }
            else if (order_state.State == "confirming") //3 交易確認中.交易確認中
            {

            }
            else if (order_state.State == "succeeded")//16 交易成功等待發貨中.交易成功，等待發貨中
            {
                if (!IsInvoking(CHECKORDERSTATE_FUN))
                {
                    InvokeRepeating(CHECKORDERSTATE_FUN, 0f, 2f);
                }
            }
            else if (order_state.State == "failed")//5 交易失敗.嘗試付款失敗
            {
                // A failed payment ends polling, as "delivered" does.
                CancelInvoke(CHECKORDERSTATE_FUN);
                mGetOrderStateTries = -1;
                //購買未成功
                Debug.Log("show_msgbox_for_payment_failure");
            }
            else if (order_state.State == "cheated")//6 交易失敗，檢查不符.付款金額不符
            {
                CancelInvoke(CHECKORDERSTATE_FUN);
                mGetOrderStateTries = -1;
                //購買未成功
                Debug.Log("show_msgbox_for_not_fully_paid");
            }
            else if (order_state.State == "delivering")//17 傳送道具中.傳送道具中
            {

            }
            else if (order_state.State == "delivered")//20 發貨完成.發貨完成
            {
                if (IsInvoking(CHECKORDERSTATE_FUN))
                {
                    CancelInvoke(CHECKORDERSTATE_FUN);
                }
                mGetOrderStateTries = -1;

                // Only "delivered" hands the purchase to the game, and it does so after polling is
                // stopped. A later poll answer can't trigger a second hand-off from this state.
                GameData.SendBuyProduct(string.Empty, string.Empty);
            }
        }
    }

    public void OnPay(SOLMEVIOResult resultCode)
	{
        Debug.LogFormat("#### OnPay: resultCode={0} ####", resultCode);
        if (resultCode == SOLMEVIOResult.RESULT_OK)
        {
            // A successful payment starts polling with the stored order ID. Its answers then move
            // the order through OnOrderState.
            if (!IsInvoking(CHECKORDERSTATE_FUN))
            {
                InvokeRepeating(CHECKORDERSTATE_FUN, 0f, 2f);
            }
        }
        else if (resultCode == SOLMEVIOResult.RESULT_CANCELLED)
        {
            UIHint.Get.ShowHint(TextConst.S(1180), EHint.Warn);            
        }
        else if (resultCode == SOLMEVIOResult.RESULT_FAIL)
        {
        }
    }

    public void OnPlayerDetails(SOLMEVIOResult resultCode, SOLMEVIOPlayerDetails details)
	{

    }

    /// <summary>
    /// Collects products reported by the SDK. NO_NEED and CANCELLED results are dropped. Any other
    /// result, including RESULT_FAIL, adds a non-null product, and the same product is not checked
    /// for twice.
    /// </summary>
    public void OnProduct(SOLMEVIOResult resultCode, SOLMEVIOProduct product)
	{
        if (product != null)
        {
            Debug.LogFormat("OnProduct, result:{0}, product.ID:{1}, product.ProductID:{2}", resultCode, product.ID, product.ProductID);
        }
        else
        {
            Debug.LogFormat("OnProduct, result:{0}, product == null", resultCode);
        }

        if (resultCode == SOLMEVIOResult.RESULT_NO_NEED ||
            resultCode == SOLMEVIOResult.RESULT_CANCELLED)
        {
            return;
        }

        try
        {
            if(product != null)
                mProductList.Add(product);
        }
        catch (Exception e)
        {
            Debug.LogFormat("OnProduct Exception:{0}", e.Message);
        }
    }

    public void OnRemoteLog(SOLMEVIOResult resultCode)
    {
    }

    public void OnRemoteLogValue(SOLMEVIOResult resultCode, string key, int value, string msg)
    {
    }

    public void OnStartGame(SOLMEVIOResult resultCode)
    {
    }

    public void OnState(SOLMEVIOState state)
    {
    }

    public void OnStopGame(SOLMEVIOResult resultCode)
    {
    }

    public void OnTreasureList(SOLMEVIOResult resultCode, SOLMEVIOTreasure treasure)
	{
        Debug.LogFormat("OnTreasureList, resultCode:{0}", resultCode);

        if (resultCode == SOLMEVIOResult.RESULT_NO_NEED ||
            resultCode == SOLMEVIOResult.RESULT_CANCELLED)
        {
            return;
        }

        if (treasure != null)
        {
            Debug.LogFormat("OnTreasureList, Treasure Name:{0}, Count:{1}", treasure.Name, treasure.Count);
        }
    }
    
    private IEnumerator waitRefreshUI()
    {
        yield return new WaitForSeconds(0.4f);

        updateUI();
    }
    

    public void OnExitCancelled() //Android Back
	{

    }

    public void OnShareScreen(SOLMEVIOResult resultCode, string path)
    {
        Debug.LogFormat("OnShareScreen, result:{0}", resultCode);
        // Only a successful share hides the share panel; any other result leaves it open.
        if (resultCode != SOLMEVIOResult.RESULT_OK)
        {
            return;
        }

        if (SGUIBase<RENNOTIA.SGShare>.Visible)
        {
            SGUIBase<RENNOTIA.SGShare>.Visible = false;
        }
    }

    public void OnFuncRequest(SOLMEVIOResult resultCode, string func, string id, string arg)
    {
        // Only a cancelled request is ignored. A request with any other result, including a
        // failure, is acted on. Unknown func names do nothing.
        if (resultCode == SOLMEVIOResult.RESULT_CANCELLED)
        {
            return;
        }

        switch (func)
        {
            case "screenshot":
                StartCoroutine(RENNOTIA.SGShare.DoScreenShotAction(RENNOTIA.EShareMessage.Painting, null, () =>
                {
                    string resUri = string.Empty;
                    string destUri = string.Empty;

                    // The shot is read from persistentDataPath/ScreenShot.png and copied as
                    // ScreenShot.png into the folder given by arg. The folder is created if needed
                    // and any file already there is overwritten.
                    resUri = System.IO.Path.Combine(Application.persistentDataPath,
                        string.Format("{0}.png", "ScreenShot"));
                    destUri = System.IO.Path.Combine(arg, string.Format("{0}.png", "ScreenShot"));

                    try
                    {
                        if (!System.IO.Directory.Exists(arg))
                        {
                            System.IO.Directory.CreateDirectory(arg);
                        }
                        System.IO.File.Copy(resUri, destUri, true);
                        // The SDK is notified only after the copy succeeds. If the copy throws,
                        // the error is logged and the request gets no answer.
                        SOLMEVIO.NotifyFuncRequestResult(func, id, resultCode.ToString());  //通知func.Request呼叫遊戲截圖成功
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("OnFuncRequest screenshot error:{0}", e.Message);
                    }
                }));
                break;

            case "logout":
                // Logs out through the SDK, whose result then arrives in OnLogout.
                SOLMEVIO.Logout();
                break;
        }
    }

    private void adInit()
    {
        float up, uv;
    }

    public void ShowAd(int mode)//0:inc, 1:rewards
    {
        
    }

    public void ShowBanner(bool isShow)
    {
		
    }

    private void onADCallback(int code, string msg, string rawData)
    {
        // The ad SDK's code is cast to EADErrorCode. A loaded interstitial is shown right away. A
        // loaded video is checked for readiness after 0.5 s, and a ready one is shown. A "no
        // video" answer asks for another load, which can repeat until a video arrives. When a
        // video ad stops, the game's own video resumes. Codes not listed are only logged.
        switch ((EADErrorCode)code)
        {
            case EADErrorCode.InterstitialAdLoadSuccess:
                mADSDK.SDKCall("ShowInterstitialAd");
                break;
            case EADErrorCode.VideoAdLoadSuccess:
                StartCoroutine(waitVideoReady());
                break;
            case EADErrorCode.VideoAdIsReady:
                mADSDK.SDKCall("ShowRewardAd");
                break;
            case EADErrorCode.VideoAdNoVideo:
                mADSDK.SDKCall("LoadRewardAd");
                break;
            case EADErrorCode.VideoAdStop:
                if (UIVideo.Visible)
                {
                    UIVideo.Get.Play();
                }
                break;
            case EADErrorCode.BannerClose:
                mIsBannerLoaded = false;
                break;
            case EADErrorCode.BannerShow:
                mIsBannerLoaded = true;
                break;
            default:
                Debug.LogFormat("Code:{0}, Msg:{1}", code, msg);
                break;
        }
    }

    private IEnumerator waitVideoReady()
    {
        yield return new WaitForSeconds(0.5f);
        mADSDK.SDKCall("IsRewardAdReady");
    }

    public void LoginSuccess()
    {
        Debug.Log("Login Success.");

        // The game panel is shown and refreshed before the start and loading screens are hidden.
        // The game record is requested only when the network check passes.
        UIGameAndVideo.Visible = true;
        updateUI();

        UIStart.Visible = false;
        UILoading.Visible = false;

        if (NetworkMgr.Get.CheckNetwork())
        {
            GameData.OpenID = SGData.OpenID;
            SOLMEVIO.StartGame();

            // Non-360 platforms post GameKey and OpenID to "gamerecord", and waitGameRecord
            // handles the reply.
            if (!Platform.Is360)
            {
                WWWForm form = new WWWForm();
                form.AddField("GameKey", SGSDKConst.GameKey);
                form.AddField("OpenID", GameData.OpenID);
                NetworkMgr.Get.Command("gamerecord", waitGameRecord, form);
            }
        }
    }

    private void waitGameRecord(bool ok, WWW www)
    {
        // A failed request or an empty body leaves the old GameRecord in place.
        if (ok && !string.IsNullOrEmpty(www.text))
        {
            GameData.GameRecord = JsonConvertWrapper.DeserializeObject<TGameRecord>(www.text);

            if (UIGames.Visible)
            {
                UIGames.Get.SetButtonLock();
            }

            if (UIMenu.Visible)
            {
                UIMenu.Get.InitCoin();
                // Gained silver is animated from the world origin, then zeroed so the same gain is
                // not animated again. If the menu is hidden, AddSilver stays as received.
                if (GameData.GameRecord.AddSilver > 0)
                {
                    TCoinDiff diff = new TCoinDiff();
                    diff.DiffValue = GameData.GameRecord.AddSilver;
                    diff.Res = UIMenuAnimation.ERes.Silver;
                    diff.WorldStartPoint = Vector3.zero;
                    UIMenu.Get.PlayAnimation(diff);
                    GameData.GameRecord.AddSilver = 0;
                }
            }

            // The server notice is shown only while the lobby, game-and-video or games panel is
            // visible, and not during the tutorial.
            if (!string.IsNullOrEmpty(GameData.GameRecord.Notice.Text))
            {
                if (UILobby.Visible ||
                    UIGameAndVideo.Visible ||
                    UIGames.Visible)
                {
                    if (!TutorialFunction.Get.IsTutorial)
                    {
                        UIMessage.Get.ShowMessage(TextConst.S(1133), GameData.GameRecord.Notice.Text);
                    }
                }
            }
        }
    }

    private void updateUI()
    {
        // Only panels that are visible are refreshed; hidden ones pick up state when shown.
        if (UIGameAndVideo.Visible)
        {
            UIGameAndVideo.Get.RefreshUI();
        }

        if (UIMenu.Visible)
        {
            UIMenu.Get.RefreshUI();
        }

        if (UIGames.Visible)
        {
            UIGames.Get.SetButtonLock();
        }
    }

    private IEnumerator onWaitMessage(int code, string msg)
    {
        yield return new WaitForSeconds(1f);

        // Text 1181 is filled with the code as {0} and the SDK message as {1}.
        UIMessage.Get.ShowMessage(TextConst.S(1134), string.Format(TextConst.S(1181), code, msg));
    }
    
    //////  [ Ad Functions ] ////////////////////////////////////////////////////////////////
    /////////////////////////////////////////////////////////////////////////////////////////
    private void onShowUIMask()
    {
        // Must run before onHideUIMask. This one saves PlayingSecond, and the hide call writes the
        // saved value back, so any change to PlayingSecond while the mask is up is lost.
        UIMask.Visible = true;

        LobbyStart.IsSDK = true;
        if (UIVideo.Visible)
        {
            UIVideo.Get.Stop();
        }
        LobbyStart.PlayingSecondTemp = GameData.PlayingSecond;
    }

    private void onHideUIMask()
    {
        // Undoes onShowUIMask in reverse: the SDK flag is cleared, video resumes, the mask hides
        // and PlayingSecond gets its saved value back.
        LobbyStart.IsSDK = false;
        if (UIVideo.Visible)
        {
            UIVideo.Get.Play();
        }
        UIMask.Visible = false;
        GameData.PlayingSecond = LobbyStart.PlayingSecondTemp;
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    /////  [ IAP Functions ] ////////////////////////////////////////////////////////////////
    private void IAPInit()
    {
        try
        {
            // On iOS only, the non-empty iOS product IDs from the shop data are sent as a JSON
            // array, such as ["a","b"]. Nothing is sent when no entry has one, and any exception
            // is only logged.
            if (Platform.IsIOS)
            {
                List<string> productIDList = new List<string>();
                for (int i = 0; i < GameData.ShopData.Length; i++)
                {
                    if (!string.IsNullOrEmpty(GameData.ShopData[i].ProductIDiOS))
                    {
                        productIDList.Add(GameData.ShopData[i].ProductIDiOS);
                    }
                }
                Debug.LogFormat("UIPay, init data, productID count:{0}", productIDList.Count);
                if(productIDList.Count > 0) 
                {
                    string initJson = Newtonsoft.Json.JsonConvert.SerializeObject(productIDList.ToArray());
                    SOLMEVIO.RunExtMethod("IAPInit", initJson);
                }
            }

        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// For each restored product ID, only the first shop entry with the same iOS ID is used. An
    /// UnlockMultiStage list opens the stages it names. With no list, UnlockStage 99 opens every
    /// stage of Kind 1 and 100 opens every stage; other values open nothing. Missing stage records
    /// are created open. Example: restoring an ID whose entry has UnlockStage 99 opens all Kind 1
    /// stages.
    /// </summary>
    private void IAPRestore(string rawData)
    {       
        try 
        {
            if(!string.IsNullOrEmpty(rawData))
            {
                Debug.Log(rawData);
                SGRestoreRawData rawStringArray = JsonConvertWrapper.DeserializeObject<SGRestoreRawData>(rawData);
                if (rawStringArray != null &&
                    rawStringArray.Data != null &&
                    rawStringArray.Data.ProductiDs != null &&
                    rawStringArray.Data.ProductiDs.Length > 0)
                {
                    // Restore can arrive before the game record has loaded, so an empty record and
                    // stage map are made to hold the unlocks.
                    if(GameData.GameRecord == null)
                        GameData.GameRecord = new TGameRecord();

                    if(GameData.GameRecord.Stages == null)
                        GameData.GameRecord.Stages = new Dictionary<int, TStageRecord>();

                    for (int i = 0; i < rawStringArray.Data.ProductiDs.Length; i++)
                    {
                        for (int j = 0; j < GameData.ShopData.Length; j++)
                        {
                            if (!string.IsNullOrEmpty(rawStringArray.Data.ProductiDs[i]) &&
                                rawStringArray.Data.ProductiDs[i] == GameData.ShopData[j].ProductIDiOS)
                            {
                                if (GameData.ShopData[j].UnlockMultiStage != null)
                                {
                                    for (int k = 0; k < GameData.ShopData[j].UnlockMultiStage.Length; k++)
                                    {
                                        int stageid = GameData.ShopData[j].UnlockMultiStage[k];
                                        if (GameData.GameRecord.Stages.ContainsKey(stageid))
                                        {
                                            TStageRecord stageData = GameData.GameRecord.Stages[stageid];
                                            stageData.Open = true;
                                        }
                                        else
                                        {
                                            TStageRecord record = new TStageRecord();
                                            record.Open = true;
                                            GameData.GameRecord.Stages.Add(stageid, record);
                                        }
                                    }

                                }
                                else if (GameData.ShopData[j].UnlockStage == 99)
                                {
                                    for (int k = 0; k < GameData.StageData.Length; k++)
                                    {
                                        if (GameData.StageData[k].Kind == 1)
                                        {
                                            int stageID = GameData.StageData[k].ID;
                                            if (GameData.GameRecord.Stages.ContainsKey(stageID))
                                            {
                                                TStageRecord stageData = GameData.GameRecord.Stages[stageID];
                                                stageData.Open = true;
                                            }
                                            else
                                            {
                                                TStageRecord record = new TStageRecord();
                                                record.Open = true;
                                                GameData.GameRecord.Stages.Add(stageID, record);
                                            }
                                        }
                                    }
                                }
                                else if (GameData.ShopData[j].UnlockStage == 100)
                                {
                                    for (int k = 0; k < GameData.StageData.Length; k++)
                                    {
                                        int stageID = GameData.StageData[k].ID;
                                        if (GameData.GameRecord.Stages.ContainsKey(stageID))
                                        {
                                            TStageRecord stageData = GameData.GameRecord.Stages[stageID];
                                            stageData.Open = true;
                                        }
                                        else
                                        {
                                            TStageRecord record = new TStageRecord();
                                            record.Open = true;
                                            GameData.GameRecord.Stages.Add(stageID, record);
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                    
                    // The hint shows whenever the payload had at least one ID, even if none
                    // matched a shop entry.
                    if(UISetting.Visible)
                    {
                        UISetting.Visible = false;
                    }
                    
                    if (UIGames.Visible)
                    {
                        UIGames.Get.SetButtonLock();
                    }
                    
                    UIHint.Get.ShowHint(TextConst.S(1166), EHint.Normal);
                }
            }            
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }

    }
}
