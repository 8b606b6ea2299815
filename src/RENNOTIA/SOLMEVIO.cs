using System.Collections.Generic;

namespace RENNOTIA
{
    public delegate void KidAction(string kidName, string kidFace);

    public delegate void AccountAction(SGMember member);

    public enum RearrangeMode {
        Vertical,
        Horizontal
    }

    public enum ELanguage {
        EN,
        CN,
        TW
    }

    /// <summary>
    /// EN, CN and TW have the same numbers as the implicit 0 to 2 of ELanguage, so a cast between
    /// the two enums keeps the language. None (-1) has no ELanguage counterpart and must be handled
    /// before any such cast.
    /// </summary>
    public enum ESGLanguage {
        None = -1,
        EN = 0,
        CN = 1,
        TW = 2
    }

    public enum EParentalLockKind {
        Default,
        CloseRestUI
    }

    /// <summary>
    /// Members take implicit values in declaration order. IsEveryDay is 0, then come eight slots
    /// TC0 to TC7 of five fields each, then the BR entries from 41. A slot field's value is 1 +
    /// slot * 5 + field index, e.g. TC2_RestStart = 1 + 2 * 5 + 3 = 14. Inserting or reordering a
    /// member shifts every later value.
    /// </summary>
    public enum ESGSDKSave {
        RestTime_IsEveryDay,
        RestTime_TC0_PlayTime,
        RestTime_TC0_RestTime,
        RestTime_TC0_RemainPlayTime,
        RestTime_TC0_RestStart,
        RestTime_TC0_RestEnd,
        RestTime_TC1_PlayTime,
        RestTime_TC1_RestTime,
        RestTime_TC1_RemainPlayTime,
        RestTime_TC1_RestStart,
        RestTime_TC1_RestEnd,
        RestTime_TC2_PlayTime,
        RestTime_TC2_RestTime,
        RestTime_TC2_RemainPlayTime,
        RestTime_TC2_RestStart,
        RestTime_TC2_RestEnd,
        RestTime_TC3_PlayTime,
        RestTime_TC3_RestTime,
        RestTime_TC3_RemainPlayTime,
        RestTime_TC3_RestStart,
        RestTime_TC3_RestEnd,
        RestTime_TC4_PlayTime,
        RestTime_TC4_RestTime,
        RestTime_TC4_RemainPlayTime,
        RestTime_TC4_RestStart,
        RestTime_TC4_RestEnd,
        RestTime_TC5_PlayTime,
        RestTime_TC5_RestTime,
        RestTime_TC5_RemainPlayTime,
        RestTime_TC5_RestStart,
        RestTime_TC5_RestEnd,
        RestTime_TC6_PlayTime,
        RestTime_TC6_RestTime,
        RestTime_TC6_RemainPlayTime,
        RestTime_TC6_RestStart,
        RestTime_TC6_RestEnd,
        RestTime_TC7_PlayTime,
        RestTime_TC7_RestTime,
        RestTime_TC7_RemainPlayTime,
        RestTime_TC7_RestStart,
        RestTime_TC7_RestEnd,
        RestTime_BR_SleepingReminder,
        RestTime_BR_BabyAlarmReminder,
        RestTime_BR_SleepStart,
        RestTime_BR_SleepEnd,
        RestTime_BR_BurshTeeth,
        RestTime_BR_Lunch,
        RestTime_BR_LunchBreak
    }

    /// <summary>
    /// Codes are grouped by operation in hundreds, and the x01 value marks success for that
    /// operation, e.g. 201 login, 301 signup, 1001 login by token. These are const, so their values
    /// are copied into callers at build time; changing one means rebuilding every user.
    /// </summary>
    public static class ESDKErrorCode {
        public const int NotInitYet = 30;
        public const int NoAccount = 31;

        public const int InitOK = 101;

        public const int LoginOK = 201; // login succeeded
        public const int OpenWeChat = 205;

        public const int SignupOK = 301; // signup succeeded
        public const int ConfirmCodeOK = 310; // confirmation code sent succeeded

        public const int ChangePasswordOK = 601; // change password succeeded

        public const int ResetPasswordOK = 701; // reset password succeeded

        public const int MyKidOK = 801; // my kid succeeded

        public const int LoginByTokenOK = 1001; //login by token succeeded
        public const int NoToken = 1002; //no token
        public const int TokenError = 1003; //bad/expired token

        //IAP on Android
        public const int PayOK = 1101; // iap initialized, paymentoffered
        public const int WeChatPayOK = 1120; // iap initialized, paymentoffered, product downloaded, wechat paid
        public const int WeChatPayFail = 1126; // iap initialized, paymentoffered, product downloaded, wechat paid failed

        public const int iOSPayOK = 1136; // iap initialized, paymentoffered, product downloaded, apple paid
        public const int iOSRestoreOK = 1141; // iap initialized, paymentoffered, product downloaded, restore succeded

        public const int AndroidPayOK = 1171; // Android pay ok

        public const int SelectKidOK = 1501; // Select Kid succeeded

        public const int LogoutOK = 1601; // account logged out

        public const int MyAccontOK = 1801; // User Center Account

        public const int UnlockOK = 2401; // Unlocked to play

        public const int GetProductList = 2501; // Product List

        /// <summary>
        /// 2601 交互gametory时，获取到treasurelist 成功
        /// </summary>
        public const int GetTreasureList = 2601; // Treasure List
    }

    /// <summary>
    /// Page keys are plain const strings that callers embed at build time, so a misspelt key is not
    /// caught by the compiler.
    /// </summary>
    public static class SGURL
    {
        public const string LoginByToken = "loginbytoken"; //in order to get logined in directly

        public const string MyKid = "my-kid"; // user center page, start from kid menu

        public const string MyAccount = "my-account"; // user center page, start from account menu

        public const string ConfirmCode = "confirm-code"; // enter confirmation code page

        public const string ChangePassword = "change-password"; // change password page, the url may include &uid=xxxx&code=xxxx

        public const string Logout = "logout";

        public const string Feedback = "feedback";

        public const string News = "news";
    }

    //User Authentication API called-back results
    public enum SOLMEVIOResult
    {
        /// <summary>
        /// 成功，不需要进一步的操作，OnOrderState、OnProduct、OnRemoteLogValue、OnState会返回该值
        /// RESULT_OK, no further API call needed
        /// </summary>
        RESULT_OK,
        /// <summary>
        /// 失败，再调用会得到"正在…"的错误提示，可以不再调用
        /// Fail, API already called, no further API call needed
        /// </summary>
        RESULT_NO_NEED,
        /// <summary>
        /// 失败，可以重试调用
        /// Fail, Retry API
        /// </summary>
        RESULT_FAIL,
        /// <summary>
        /// 取消，可以重试调用
        /// Cancelled, Retry API
        /// </summary>
        RESULT_CANCELLED,
        /// <summary>
        /// 后台处理中，返回该值时OnLogin回调会传入空的SGUAccount，或OnPay时传入无效的SGUOrder
        /// Being processed, OnLogin may pass in empty SOLMEVIOAccount object, or OnPay may pass in  invalid SOLMEVIOOrder object 
        /// </summary>
        RESULT_ASYNC,
        /// <summary>
        /// OnProduct第一个返回值起始
        /// OnProduct start dispatching
        /// </summary>
        RESULT_ITEM_BEGIN,
        /// <summary>
        /// OnProduct传入的SGUProduct对象的属性为OnProduct返回值的内容
        /// SOLMEVIOProduct object of OnProduct with details
        /// </summary>
        RESULT_ITEM,
        /// <summary>
        /// OnProduct最后一个返回值结束
        /// OnProduct end dispatching
        /// </summary>
        RESULT_ITEM_END,
        /// <summary>
        /// 功能请求
        /// OnFuncRequest request
        /// </summary>
        RESULT_FUNC_REQUEST,
        /// <summary>
        /// Members take implicit values in order from RESULT_OK = 0. The iOS layer casts the native
        /// Code integer straight to this enum, so RESULT_ASYNC must stay 4 and RESULT_ITEM 6.
        /// RESULT_ALL comes out as 9, and anything added belongs above it.
        /// </summary>
        RESULT_ALL,
    }

    /// <summary>
    /// Values are implicit, running from OP_NONE = 0 to OP_ALL = 18, so reordering changes every
    /// later number.
    /// </summary>
    public enum SOLMEVIOOp
    {
        /// <summary> no OP </summary>
        OP_NONE,
        /// <summary> init </summary>
        OP_INIT,
        /// <summary> login </summary>
        OP_LOGIN,
        /// <summary> Auth </summary>
        OP_AUTH,
        /// <summary> LoginGame </summary>
        OP_LOGINGAME,
        /// <summary> logout guest </summary>
        OP_LOGOUTGAME,
        /// <summary> logout account </summary>
        OP_LOGOUT,
        /// <summary> startgame </summary>
        OP_STARTGAME,
        /// <summary> stopgame </summary>
        OP_STOPGAME,
        /// <summary> GetProducts </summary>
        OP_GETPRODUCTS,
        /// <summary> GetOrderInfoList </summary>
        OP_GETORDERINFOLIST,
        /// <summary> Get Treasurelist </summary>
        OP_GETTREASURELIST,
        /// <summary> Inc Treasure </summary>
        OP_INCTREASURE,
        /// <summary> Get log value </summary>
        OP_GETLOGVALUE,
        /// <summary> SetOrder </summary>
        OP_GETORDER,
        /// <summary> Pay </summary>
        OP_PAY,
        /// <summary> GetOrderState </summary>
        OP_GETORDERSTATE,
        /// <summary> DlvOrder </summary>
        OP_DLVORDER,
        OP_ALL
    }

    /// <summary>
    /// Values follow the purchase flow in order: get an order (1, 2), pay (3, 4), get its state (5,
    /// 6), then deliver (7). PAYSTATE_ERROR is -1, which keeps it outside the 0 to 8 range of the
    /// flow.
    /// </summary>
    public enum SOLMEVIOPayState
    {
        PAYSTATE_ERROR		    = -1,
        PAYSTATE_IDLE			= 0,
        PAYSTATE_GETTINGORDER	= 1,
        PAYSTATE_GOTORDER		= 2,
        PAYSTATE_PAYING			= 3,
        PAYSTATE_PAID			= 4,
        PAYSTATE_GETTINGORDERSTATE	= 5,
        PAYSTATE_ORDERSUCCEEDED		= 6,
        PAYSTATE_DLVINGORDER		= 7,
        PAYSTATE_ALL			= 8
    }

    /// <summary>
    /// Working states come in pairs. An odd value means the request is in progress and the next
    /// even value means it finished, e.g. 9 is getting the treasure list and 10 is got it.
    /// JOBSTATE_ALL is 15, one past the last pair.
    /// </summary>
    public enum SOLMEVIOJobState
    {
        JOBSTATE_ERROR              = -1,
        JOBSTATE_IDLE               = 0,
        /// <summary> requesting start game </summary>
        JOBSTATE_REQUESTINGSTARTGAME   = 1,
        /// <summary>  requested start game </summary>
        JOBSTATE_REQUESTEDSTARTGAME   = 2,
        /// <summary>  requesting stop game </summary>
        JOBSTATE_REQUESTINGSTOPGAME    = 3,
        /// <summary>  requested stop game </summary>
        JOBSTATE_REQUESTEDSTOPGAME     = 4,
        /// <summary> Getting Product list  </summary>
        JOBSTATE_GETTINGPRODUCTS    = 5,
        /// <summary> Product list got  </summary>
        JOBSTATE_GOTPRODUCTS      = 6,
        /// <summary> Getting order info list  </summary>
        JOBSTATE_GETTINGORDERINFOLIST = 7,
        /// <summary> Order info list got  </summary>
        JOBSTATE_GOTORDERINFOLIST = 8,
        /// <summary> Getting Treasure list  </summary>
        JOBSTATE_GETTINGTREASURELIST = 9,
        /// <summary> Treasure list got  </summary>
        JOBSTATE_GOTTREASURELIST = 10,
        /// <summary> Inc Treasure  </summary>
        JOBSTATE_INCINGTREASURE = 11,
        /// <summary> Inced Treasure  </summary>
        JOBSTATE_INCEDTREASURE = 12,
        /// <summary> Getting log value  </summary>
        JOBSTATE_GETTINGLOGVALUE = 13,
        /// <summary>  Log value got </summary>
        JOBSTATE_GOTLOGVALUE = 14,
        JOBSTATE_ALL = 15
    }

    /// <summary>
    /// NONE is 0, so a field left at its default value reads as no reason.
    /// </summary>
    public enum SOLMEVIOStateChangeReason
    {
        /// <summary> none </summary>
        STATE_CHANGE_REASON_NONE = 0,
        /// <summary> doing OP </summary>
        STATE_CHANGE_REASON_OP = 1,
        /// <summary> the OP succeeded </summary>
        STATE_CHANGE_REASON_OP_SUCCESS = 2,
        /// <summary> the OP failed </summary>
        STATE_CHANGE_REASON_OP_FAILURE = 3,
        /// <summary> the OP is canceled </summary>
        STATE_CHANGE_REASON_OP_CANCELED = 4,
        /// <summary> count </summary>
        STATE_CHANGE_REASON_ALL = 5
    }

    /// <summary>
    /// Implemented by the game to receive results from the platform layers. Calls can arrive while
    /// the request is still running: the default layer calls OnInit, OnLogin and OnLogout before
    /// Init, Login and Logout return. It also passes a null account to OnLogin with RESULT_OK, so
    /// handlers must not assume an account on success.
    /// </summary>
    public interface SOLMEVIOCallbackEntity
    {
        // the callers - please forward to your callback functions
        void OnDebugInfo(string info);

        void OnState(SOLMEVIOState state);

        void OnOrderState(SOLMEVIOResult resultCode, SOLMEVIOOrderState order_state);

        void OnInit(SOLMEVIOResult resultCode);

        /// <summary>
        /// Log in results。
        /// If success,
        ///  resultCode = RESULT_OK,
        ///  account is the SOLMEVIOAccount for the player who logged in.
        ///  Otherwise,
        ///  resultCode = RESULT_CANCELLED, RESULT_ASYNC, RESULT_FAIL,
        ///  account has no valid content
        /// </summary>
        void OnLogin(SOLMEVIOResult resultCode, SOLMEVIOAccount account);

        void OnLogout(SOLMEVIOResult resultCode);

        void OnPlayerDetails(SOLMEVIOResult resultCode, SOLMEVIOPlayerDetails details);

        /// <summary>
        /// For one request this is called repeatedly: once with RESULT_ITEM_BEGIN, once with
        /// RESULT_ITEM per product, then once with RESULT_ITEM_END. Only the RESULT_ITEM calls
        /// carry a filled product.
        /// </summary>
        void OnProduct(SOLMEVIOResult resultCode, SOLMEVIOProduct product);

        void OnPay(SOLMEVIOResult resultCode);

        void OnTreasureList(SOLMEVIOResult resultCode, SOLMEVIOTreasure treasure);

        void OnRemoteLog(SOLMEVIOResult resultCode);

        void OnRemoteLogValue(SOLMEVIOResult resultCode, string key, int value, string msg);

        void OnStartGame(SOLMEVIOResult resultCode);

        void OnStopGame(SOLMEVIOResult resultCode);

        void OnExtMethod(SOLMEVIOResult resultCode, SOLMEVIOExtMethodResult result);

        void OnExitCancelled();

        void OnShareScreen(SOLMEVIOResult resultCode, string path);

        void OnFuncRequest(SOLMEVIOResult resultCode, string func, string id, string arg);
    }
}
