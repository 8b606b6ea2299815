using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace RENNOTIA
{
    /// <summary>
    /// These declarations bind to functions linked into the app binary through __Internal, so each
    /// extern name must exist in the native kit.
    /// </summary>
    public class SOLMEVIOInterfaceIOS : SOLMEVIOInterface
    {
        /// <summary>
        /// Shape of a native callback reply: Code holds the result as an SOLMEVIOResult, and Data holds
        /// the optional payload object.
        /// </summary>
        private class SOLMEVIOCallbackJSON
        {
            public SOLMEVIOResult Code;
            public Dictionary<string, object> Data;
        }

        /// <summary>
        /// Set once the first IAPInit request is forwarded. Later IAPInit requests are ignored for
        /// the life of this instance, even when they carry a different product list.
        /// </summary>
        private bool mIsIAPInit = false;

        #region dll
        // Set Host Url For Different Env
        [DllImport("__Internal")]
        public static extern void SGSetHost(string host);

        // BackWorld Switch
        [DllImport("__Internal")]
        public static extern void SGSetChinaVersion(bool flag);

        // Init sdk with gameKey and appSecret
        [DllImport("__Internal")]
        public static extern void SGInit(string gameKey, string appSecret);

        /// <summary>
        /// Login sdk
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGLogin();

        /// <summary>
        /// Logout sdk
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGLogout();

        /// <summary>
        /// get open id from sdk
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGGetOpenID();

        /// <summary>
        /// get Session id from sdk
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGGetSessionID();

        /// <summary>
        /// get now login's token
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGGetToken();

        /// <summary>
        /// get selected kid's index
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGGetKidIndex();

        [DllImport("__Internal")]
        public static extern string SGGetKidName();

        /// <summary>
        /// get selected kid's face
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGGetKidFace();

        /// <summary>
        /// Sets the game server to get products
        /// </summary>
        /// <param name="url">URL.</param>
        [DllImport("__Internal")]
        public static extern void SGSetGameServerURL(string url);

        /// <summary>
        /// 获取商品列表
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGGetProductList();

        [DllImport("__Internal")]
        public static extern void SGGetTreasureList();

        /// <summary>
        /// Show register page
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGSignup();

        /// <summary>
        /// Presents the forgot password. for email register account only
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGForgotPassword();

        /// <summary>
        /// change password. for email account only
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGChangePassword();

        /// <summary>
        /// Show parental lock page
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGParentalLock();

        /// <summary>
        /// Show Kid Trace page
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGMyKid();

        [DllImport("__Internal")]
        public static extern void SGSelectKid();

        /// <summary>
        /// Show Account Page
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGMyAccount();

        /// <summary>
        /// Show News Page
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGNews();

        /// <summary>
        /// present facebook link page
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGLinkFB();

        /// <summary>
        /// linkWeChat the specified gameObject, callback.
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGLinkWeChat();

        /// <summary>
        /// Gets the open id
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGOpenID();

        /// <summary>
        /// Verify session
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGVerifySession(string gameKey, string session, string openId, string sign);

        /// <summary>
        /// login with the supplied token
        /// </summary>
        /// <param name="token">Token.</param>
        [DllImport("__Internal")]
        public static extern void SGLoginByToken(string token);

        /// <summary>
        /// Start game timing
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGGameStart();

        /// <summary>
        /// Stop game timing
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGGameStop();

        /// <summary>
        /// Checks the FB fans page. judge linked or not
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGCheckFBFansPage(string pageID);

        /// <summary>
        /// Determines whether this instance is liked FB fans page 
        /// </summary>
        /// <returns><c>true</c> if this instance is liked FB fans page; otherwise, <c>false</c>.</returns>
        [DllImport("__Internal")]
        public static extern bool SGIsLikedFBFansPage(string pageID);

        /// <summary>
        /// Shares the facebook image. 
        /// </summary>
        /// <param name="filePath">File path.</param>
        [DllImport("__Internal")]
        public static extern void SGFBShareImage(string filePath);


        /// <summary>
        /// Logs the screen. sdk log
        /// </summary>
        /// <param name="uiName">UI name.</param>
        [DllImport("__Internal")]
        public static extern void SGLogScreen(string uiName);

        /// <summary>
        /// Logs the event. sdk log
        /// </summary>
        /// <param name="id">ID.</param>
        /// <param name="category">Category.</param>
        /// <param name="action">Action.</param>
        /// <param name="label">Label.</param>
        /// <param name="value">Value.</param>
        [DllImport("__Internal")]
        public static extern void SGLogEvent(int id, string category, string action, string label, int value);

        /// <summary>
        /// Check whether sdk is init or not 
        /// </summary>
        /// <returns><c>true</c> if RENNOTIA I inited else<c>false</c>.</returns>
        [DllImport("__Internal")]
        public static extern bool SGIsInit();

        /// <summary>
        /// Check whether sdk is logined or not
        /// </summary>
        /// <returns><c>true</c> if RENNOTIA I slogined else<c>false</c>.</returns>
        [DllImport("__Internal")]
        public static extern bool SGIsLogin();

        /// <summary>
        /// Gets the channelid
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGChannelID();

        /// <summary>
        /// Hides the widget
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGHideWidget();

        [DllImport("__Internal")]
        public static extern void SGTopLeft();

        [DllImport("__Internal")]
        public static extern void SGTop();

        [DllImport("__Internal")]
        public static extern void SGTopRight();

        [DllImport("__Internal")]
        public static extern void SGLeft();

        [DllImport("__Internal")]
        public static extern void SGRight();

        [DllImport("__Internal")]
        public static extern void SGBottomLeft();

        [DllImport("__Internal")]
        public static extern void SGBottom();

        [DllImport("__Internal")]
        public static extern void SGBottomRight();

        [DllImport("__Internal")]
        public static extern void SGIsWidgetVisible();

        /// <summary>
        /// Destroy sdk
        /// </summary>
        [DllImport("__Internal")]
        public static extern void SGDestroy();

        /// <summary>
        /// Init IAP
        /// </summary>
        /// <param name="jsonProducts">商品列表的json字符串</param>
        [DllImport("__Internal")]
        public static extern void SGIAPInit(string jsonProducts);

        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="base64JsonStr">base64编码后的json字符串</param>
        [DllImport("__Internal")]
        public static extern void SGPay(string base64JsonStr);

        /// <summary>
        /// 获取订单
        /// </summary>
        /// <param name="orderId">Order identifier.</param>
        /// <param name="gameKey">Game key.</param>
        /// <param name="openId">Open identifier.</param>
        /// <param name="sign">Sign.</param>
        [DllImport("__Internal")]
        public static extern void SGGetOrder(string orderId, string gameKey, string openId, string sign);

        [DllImport("__Internal")]
        public static extern void SGRestore();

        /// <summary>
        /// change language
        /// </summary>
        /// <param name="lang">Lang.</param>
        [DllImport("__Internal")]
        public static extern void SGChangeLanguage(string lang);

        /// <summary>
        /// Countries the code.
        /// </summary>
        [DllImport("__Internal")]
        public static extern string SGCountryCode();


        [DllImport("__Internal")]
        public static extern void SGAutoShowWidget(bool isShow);

        /// <param name="face">kid face base64 encoded</param>
        [DllImport("__Internal")]
        public static extern void SGUpdateWidget(string face);

        [DllImport("__Internal")]
        public static extern void SGOpenMyKidAfterUnlock(bool flag);

        [DllImport("__Internal")]
        public static extern void WeChatInit(string listenerGameObject);

        [DllImport("__Internal")]
        public static extern void SendWechatAuthRequest();
            
        [DllImport("__Internal")]
        public static extern void SGWXApiResp(int errCode, string code);
            
        /// <summary>
        /// Sends the RENNOTIA we chat image.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <param name="kind">Kind.</param>
        [DllImport("__Internal")]
        public static extern void SGWeChatSendImage(string filePath, string kind);
        #endregion

        public SOLMEVIOInterfaceIOS()
        {
        }


        public override string GetChannelName()
        {
            // The channel name is fixed for this platform, and the native kit is not asked.
            return "appstore";
        }

        public override void Init(string startupParams, bool autoDeliverProduct)
        {  
            // startupParams is a list of key=value pairs joined by '&', e.g.
            // gameKey=k&gameSecret=s&showWidget=hidden. It must not be null, because Split is
            // called on it directly.
            string[] pairs = startupParams.Split('&');
            if (pairs != null)
            {
                string gameKey = string.Empty;
                string gameSecret = string.Empty;

                for (int i = 0; i < pairs.Length; ++i)
                {
                    // A pair is used only when it splits into exactly two parts. So a value that
                    // itself contains '=' is dropped, as is a key with no '='. Unknown keys are
                    // ignored.
                    string[] kv = pairs[i].Split('=');
                    if (kv != null && kv.Length == 2)
                    {
                        // Settings other than the key and secret take effect as they are read, so
                        // they reach the kit before SGInit below. If a key is repeated, the last
                        // gameKey or gameSecret wins, while URL and flag keys call the kit each
                        // time.
                        switch (kv[0])
                        {
                            case "gameKey":
                                {
                                    gameKey = kv[1];
                                }
                                break;
                            case "gameSecret":
                                {
                                    gameSecret = kv[1];
                                }
                                break;
                            // gameServerURL and setGameServerURL make the same call, so either
                            // spelling works.
                            case "gameServerURL":
                                {
                                    SGSetGameServerURL(kv[1]);
                                }
                                break;
                            case "showWidget":
                                {
                                    // Only the value hidden, in any letter case, acts. Any other
                                    // value makes no widget call.
                                    if (kv[1].ToLower() == "hidden")
                                    {
                                        SGAutoShowWidget(false);
                                    }
                                }
                                break;
                            case "isChinaVersion":
                                {
                                    // Any value other than true, in any letter case, passes false.
                                    SGSetChinaVersion(kv[1].ToLower() == "true");
                                }
                                break;
                            case "openMyKidAfterUnlock":
                                {
                                    SGOpenMyKidAfterUnlock(kv[1].ToLower() == "true");
                                }
                                break;
                            case "setGameServerURL":
                                {
                                    SGSetGameServerURL(kv[1]);
                                }
                                break;
                        }
                    }
                }

                // SGInit and WeChatInit run only when both gameKey and gameSecret were given and
                // are non-empty. Otherwise this method makes no further call and reports nothing.
                if (!string.IsNullOrEmpty(gameKey) && !string.IsNullOrEmpty(gameSecret))
                {
                    Debug.Log("SGInit ok");
                    SGInit(gameKey, gameSecret);
                    // WeChat setup comes after SGInit and is given a fixed listener name.
                    WeChatInit("(sgutil_callback)");
                }
            }
        }

        /// <summary>
        /// Turns a native reply into Code and Data. Returns null when Code is missing or negative.
        /// Data stays null when it is absent or not an object. Code is cast straight to SOLMEVIOResult,
        /// so 0 reads as RESULT_OK and 4 as RESULT_ASYNC.
        /// </summary>
        SOLMEVIOCallbackJSON parseCallbackJSON(string text)
        {
            int code = -1;
            Dictionary<string, object> data = null;

            object dict = MiniJSON.Json.Deserialize(text);
            if (dict != null)
            {
                // The reply must be a JSON object; an array leaves m null and the ContainsKey call
                // throws.
                var m = dict as Dictionary<string, object>;
                if (m.ContainsKey("Code"))
                {
                    // Code must be an integer string; int.Parse throws on anything else.
                    code = int.Parse(m["Code"].ToString());
                }
                if(m.ContainsKey("Data"))
                {
                    object dataObject = m["Data"];
                    if (dataObject != null )
                    {
                        data = dataObject as Dictionary<string, object>;
                    }
                }
            }

            if (code < 0)
            {
                return null;
            }

            return new SOLMEVIOCallbackJSON(){
                Code = (SOLMEVIOResult)code,
                Data = data,
            };
        }

        public override void Login()
        {
            SGLogin();
        }

        public override void Recover(string recover_token)
        {
            // On this platform recovery is a login with the given token.
            SGLoginByToken(recover_token);
        }

        public override void Logout()
        {
            SGLogout();
        }

        public override void Exit(bool silent)
        {
        }

        public override void ShareScreen(string filepath, string title, string content, string kind)
        {
            // Sharing here goes through WeChat image sending, with the file path and kind.
            SGWeChatSendImage(filepath, kind);
        }

        public override void GetPlayerDetails()
        {
        }

        public override void Buy(string productJSON)
        {
            // The argument goes straight to SGPay, whose declaration takes a base64-encoded JSON
            // string. It is not a bare product id as on Android.
            SGPay(productJSON);
        }

        public override void GetOrderState(string order_id)
        {
        }

        public override void GetProductList(string filter)
        {
            SGGetProductList();
        }

        public override void GetTreasureList(string filter)
        {
            SGGetTreasureList();
        }

        public override void Log(int action, string key, int value, string message)
        {
        }

        public override void GetLogValue(string key, int default_value)
        {
        }

        public override void LogScreen(string uiName)
        {
            SGLogScreen(uiName);
        }

        public override void LogEvent(int id, string category, string action, string label, int value)
        {
            SGLogEvent(id, category, action, label, value);
        }

        public override void StartGame()
        {
            SGGameStart();
        }

        public override void StopGame()
        {
            SGGameStop();
        }

        public override List<SOLMEVIOExtMethod> GetExtMethodList()
        {
            return new List<SOLMEVIOExtMethod>();
        }

        public override SOLMEVIOExtMethodReturn RunExtMethod(string name, string cmd_line_args)
        {
            SOLMEVIOExtMethodReturn result = new SOLMEVIOExtMethodReturn();
            // Each name maps to one native call. An unknown name makes no call and returns the new
            // result as created. Only countryCode fills Text.
            switch (name)
            {
                case "IAPInit":
                    {
                        Debug.LogFormat("IAPInit");
                        Debug.Log(cmd_line_args);
                        // The flag is set before the native call, so the request is not forwarded
                        // again even if the kit does not complete the setup.
                        if (!mIsIAPInit)
                        {
                            mIsIAPInit = true;
                            SGIAPInit(cmd_line_args);
                        }
                    }
                    break;
                case "restore":
                    {
                        SGRestore();
                    }
                    break;
                case "changeLanguage":
                    {
                        SGChangeLanguage(cmd_line_args);
                    }
                    break;
                case "autoShowWidget":
                    {
                        // Any argument other than true, in any letter case, hides the widget. A
                        // null argument throws.
                        SGAutoShowWidget(cmd_line_args.ToLower() == "true");
                    }
                    break;
                case "widgetTopLeft":
                    {
                        SGTopLeft();
                    }
                    break;
                case "widgetTop":
                    {
                        SGTop();
                    }
                    break;
                case "widgetTopRight":
                    {
                        SGTopRight();
                    }
                    break;
                case "widgetLeft":
                    {
                        SGLeft();
                    }
                    break;
                case "widgetRight":
                    {
                        SGRight();
                    }
                    break;
                case "widgetBottomLeft":
                    {
                        SGBottomLeft();
                    }
                    break;
                case "widgetBottom":
                    {
                        SGBottom();
                    }
                    break;
                case "widgetBottomRight":
                    {
                        SGBottomRight();
                    }
                    break;
                case "updateWidget":
                    {
                        SGUpdateWidget(cmd_line_args);
                    }
                    break;
                case "linkFB":
                    {
                        SGLinkFB();
                    }
                    break;
                case "linkWeChat":
                    {
                        SGLinkWeChat();
                    }
                    break;
				case "countryCode":
					{
                        // The country code comes back at once in Text, while the other cases
                        // return nothing.
                        result.Text = SGCountryCode();
					}
					break;
			    case "FBShareImage":
				    {
                        SGFBShareImage(cmd_line_args);
				    }
				    break;
                case "setHost":
                    {
                        SGSetHost(cmd_line_args);
                    }
                    break;
            }

            return result;
        }

        public override void NotifyFuncRequestResult(string func, string id, string result)
        {
        }

        public override void WXApiResp(int errCode, string code)
        {
            SGWXApiResp(errCode, code);
        }
    }
}
