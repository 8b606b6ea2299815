/*
 * Forwards each SOLMEVIOInterface call to a Java method on the current Unity Android activity
 * through JNI, passing the arguments in order. The activity object is fetched once in the
 * constructor and reused by every call. Both SDKCall overloads catch and log any exception, so a
 * missing Java method or a native failure never reaches the caller. The returning form yields
 * default(T) instead, which the string callers treat as no reply. Only the channel name and the
 * two ext-method calls read a result, and the ext-method calls parse their JSON replies with
 * MiniJSON.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

namespace RENNOTIA
{
    public class SOLMEVIOInterfaceAndroid : SOLMEVIOInterface
    {
        /// <summary>
        /// Activity object that every SDKCall targets; it is set once in the constructor.
        /// </summary>
        AndroidJavaObject jo;
        /// <summary>
        /// Source of the letters that CreateCookie generates; all calls on this instance share it.
        /// </summary>
        System.Random random;

        public SOLMEVIOInterfaceAndroid()
        {
            // The using disposes only the UnityPlayer class handle; the activity object taken from
            // it stays held in jo.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                random = new System.Random();
            }
        }

        /// <summary>
        /// Calls the Java method named by method with param and returns its result as T. On any
        /// exception it logs the error and returns default(T), so a string call then yields null.
        /// </summary>
        T SDKCall<T>(string method, params object[] param)
        {
            try
            {
                return jo.Call<T>(method, param);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            return default(T);
        }

        /// <summary>
        /// Works like the generic form for Java methods without a result: errors are logged and
        /// swallowed.
        /// </summary>
        void SDKCall(string method, params object[] param)
        {
            try
            {
                jo.Call(method, param);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Builds a tag from the prefix, a dash and 16 random lowercase letters. For prefix
        /// "IAPInit" the result has 7 + 1 + 16 = 24 characters, and a null prefix gives the 16
        /// letters alone.
        /// </summary>
        string CreateCookie(string prefix)
        {
            StringBuilder builder = new StringBuilder(16);
            if (prefix != null)
            {
                builder.Append(prefix);
                builder.Append('-');
            }
            for (int i = 0; i < 16; ++i)
            {
                // The upper bound of Random.Next is exclusive, so 'z' + 1 keeps 'z' reachable.
                builder.Append((char)random.Next('a', 'z' + 1));
            }

            return builder.ToString();
        }


        public override string GetChannelName()
        {
            return SDKCall<string>("getChannelName");
        }

        public override void Init(string startupParams, bool autoDeliverProduct)
        {
            SDKCall("init", startupParams, autoDeliverProduct);
        }

        public override void Login()
        {
            SDKCall("login");
        }

        public override void Recover(string recover_token)
        {
            SDKCall("recover", recover_token);
        }

        public override void Logout()
        {
            SDKCall("logout");
        }

        public override void Exit(bool silent)
        {
            SDKCall("exit", silent);
        }

        public override void ShareScreen(string filepath, string title, string content, string kind)
        {
            SDKCall("shareScreen", filepath, title, content);
        }

        public override void GetPlayerDetails()
        {
            SDKCall("getPlayerDetails");
        }

        public override void Buy(string product_id)
        {
            // A fixed 1 is sent as a second argument after the product id.
            SDKCall("buyProduct", product_id, 1);
        }

        public override void GetOrderState(string order_id)
        {
            SDKCall("getOrderState", order_id);
        }

        public override void GetProductList(string filter)
        {
            SDKCall("getProductList", filter);
        }

        public override void GetTreasureList(string filter)
        {
            SDKCall("getTreasureList", filter);
        }

        public override void Log(int action, string key, int value, string message)
        {
            SDKCall("log", action, key, value, message);
        }

        public override void GetLogValue(string key, int default_value)
        {
            SDKCall("getLogValue", key, default_value);
        }

        public override void LogScreen(string uiName)
        {
            SDKCall("logScreen", uiName);
        }

        public override void LogEvent(int id, string category, string action, string label, int value)
        {
            SDKCall("logEvent", id, category, action, label, value);
        }

        public override void StartGame()
        {
            SDKCall("startGame");
        }

        public override void StopGame()
        {
            SDKCall("stopGame");
        }

        /// <summary>
        /// Expects a reply shaped as {Code, Data:{Methods:[{Name, ProtoType, Prop}, ...]}}, and
        /// only Code 0 is accepted. A failed call, a null reply, another Code, or a missing Data or
        /// Methods all give an empty list, never null.
        /// </summary>
        public override List<SOLMEVIOExtMethod> GetExtMethodList()
        {
            List<SOLMEVIOExtMethod> exts = new List<SOLMEVIOExtMethod>();
            string json = SDKCall<string>("getExtMethodList");
            if (json != null)
            {
                object dict = MiniJSON.Json.Deserialize(json);
                if (dict != null)
                {
                    var m = dict as Dictionary<string, object>;
                    // check return code
                    if (m.ContainsKey("Code") && int.Parse(m["Code"].ToString()) == 0 && m.ContainsKey("Data"))
                    {
                        object data = m["Data"];
                        if (data != null)
                        {
                            var method_dict = data as Dictionary<string, object>;
                            if (method_dict.ContainsKey("Methods"))
                            {
                                List<object> methods = (List<object>)method_dict["Methods"];
                                for (int i = 0; i < methods.Count; ++i)
                                {
                                    object sub = methods[i];
                                    var subitem = sub as Dictionary<string, object>;
                                    // Each entry in Methods yields one item, and any key it lacks
                                    // leaves the matching field at its default.
                                    SOLMEVIOExtMethod ext = new SOLMEVIOExtMethod();
                                    if (subitem.ContainsKey("Name"))
                                    {
                                        ext.Name = subitem["Name"].ToString();
                                    }
                                    if (subitem.ContainsKey("ProtoType"))
                                    {
                                        ext.ProtoType = subitem["ProtoType"].ToString();
                                    }
                                    if (subitem.ContainsKey("Prop"))
                                    {
                                        ext.Prop = int.Parse(subitem["Prop"].ToString());
                                    }

                                    exts.Add(ext);
                                }
                            }
                        }
                    }
                }
            }
            return exts;
        }

        /// <summary>
        /// Starts from RESULT_FAIL with a cookie prefixed by name, then sends that cookie together
        /// with name and the arguments. Unlike GetExtMethodList, any Code except 2 counts as
        /// success when Data is present: Code 0 gives RESULT_OK, while Code 2 leaves RESULT_FAIL.
        /// If the call fails or the reply does not qualify, the generated cookie is still returned.
        /// </summary>
        public override SOLMEVIOExtMethodReturn RunExtMethod(string name, string cmd_line_args)
        {
            SOLMEVIOExtMethodReturn result = new SOLMEVIOExtMethodReturn();
            result.resultCode = SOLMEVIOResult.RESULT_FAIL;
            result.Cookie = CreateCookie(name);

            string json = SDKCall<string>("runExtMethod", result.Cookie, name, cmd_line_args);
            if (json != null)
            {
                object dict = MiniJSON.Json.Deserialize(json);
                if (dict != null)
                {
                    var m = dict as Dictionary<string, object>;
                    // check return code
                    if (m.ContainsKey("Code") && int.Parse(m["Code"].ToString()) != 2 && m.ContainsKey("Data"))
                    {
                        result.resultCode = SOLMEVIOResult.RESULT_OK;
                        object data = m["Data"];
                        if (data != null)
                        {
                            var data_dict = data as Dictionary<string, object>;
                            // Keys in Data replace the generated cookie and fill Type and Text,
                            // and any key that is absent keeps the prior value.
                            if (data_dict.ContainsKey("Cookie"))
                            {
                                result.Cookie = data_dict["Cookie"].ToString();
                            }
                            if (data_dict.ContainsKey("Type"))
                            {
                                result.Type = data_dict["Type"].ToString();
                            }
                            if (data_dict.ContainsKey("Text"))
                            {
                                result.Text = data_dict["Text"].ToString();
                            }
                        }
                    }
                }
            }
            return result;
        }

        public override void NotifyFuncRequestResult(string func, string id, string result)
        {
            SDKCall("notifyFuncRequestResult", func, id, result);
        }

        /// <summary>
        /// Does nothing on this platform.
        /// </summary>
        public override void WXApiResp(int errCode, string code)
        {
        }
    }
}
