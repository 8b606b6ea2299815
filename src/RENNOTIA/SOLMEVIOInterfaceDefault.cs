/*
 * Implements SOLMEVIOInterface without a native SDK. Init, Login, Recover and Logout report a
 * result straight away through the callback entity from SOLMEVIO.getCallbackEntity, and every
 * other call does nothing or returns an empty value. These callbacks run inside the call, before
 * it returns, so the callback entity has to be set beforehand or the result is dropped silently.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RENNOTIA
{
    public class SOLMEVIOInterfaceDefault : SOLMEVIOInterface
    {
        public SOLMEVIOInterfaceDefault()
        {
        }


        /// <summary>
        /// Returns a constant channel name without any lookup.
        /// </summary>
        public override string GetChannelName()
        {
            return "qs";
        }

        public override void Init(string startupParams, bool autoDeliverProduct)
        {
            SOLMEVIOCallbackEntity callbackEntity = SOLMEVIO.getCallbackEntity();
            if (callbackEntity != null)
            {
                callbackEntity.OnInit(SOLMEVIOResult.RESULT_OK);
            }
        }

        public override void Login()
        {
            SOLMEVIOCallbackEntity callbackEntity = SOLMEVIO.getCallbackEntity();
            if (callbackEntity != null)
            {
                // Reports success with a null account, so OnLogin handlers have to accept null
                // even for RESULT_OK.
                callbackEntity.OnLogin(SOLMEVIOResult.RESULT_OK, null);
            }
        }

        /// <summary>
        /// Token recovery is always reported as a failed login, whatever recover_token holds.
        /// </summary>
        public override void Recover(string recover_token)
        {
            SOLMEVIOCallbackEntity callbackEntity = SOLMEVIO.getCallbackEntity();
            if (callbackEntity != null)
                callbackEntity.OnLogin(SOLMEVIOResult.RESULT_FAIL, null);
        }

        public override void Logout()
        {
            SOLMEVIOCallbackEntity callbackEntity = SOLMEVIO.getCallbackEntity();
            if (callbackEntity != null)
            {
                callbackEntity.OnLogout(SOLMEVIOResult.RESULT_OK);
            }
        }

        public override void Exit(bool silent)
        {

        }

        public override void ShareScreen(string filepath, string title, string content, string kind)
        {

        }

        public override void GetPlayerDetails()
        {
        }

        public override void Buy(string product_id)
        {
        }

        public override void GetOrderState(string order_id)
        {
        }

        public override void GetProductList(string filter)
        {
        }

        public override void GetTreasureList(string filter)
        {
        }

        public override void Log(int action, string key, int value, string message)
        {
        }

        public override void GetLogValue(string key, int default_value)
        {
        }

        public override void LogScreen(string uiName)
        {

        }

        public override void LogEvent(int id, string category, string action, string label, int value)
        {

        }

        public override void StartGame()
        {
        }

        public override void StopGame()
        {
        }

        public override List<SOLMEVIOExtMethod> GetExtMethodList()
        {
            // Each call returns a new empty list, so callers may change it freely.
            return new List<SOLMEVIOExtMethod>();
        }

        public override SOLMEVIOExtMethodReturn RunExtMethod(string name, string cmd_line_args)
        {
            // Fields are left as the type initializes them, and no call is made.
            SOLMEVIOExtMethodReturn result = new SOLMEVIOExtMethodReturn();
            return result;
        }

        public override void NotifyFuncRequestResult(string func, string id, string result)
        {
        }

        public override void WXApiResp(int errCode, string code)
        {
        }
    }
}
