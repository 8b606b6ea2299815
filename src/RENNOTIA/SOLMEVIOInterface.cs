/*
 * Declares the abstract set of calls that a platform layer must implement: channel name, Init with
 * startup parameters, Login, Recover with a token, Logout, Exit, screen sharing, player details,
 * purchases with order and product queries, logging and event calls, game start and stop, named
 * extension methods, and the two notification calls at the end. Every member is abstract, so a
 * concrete layer has to override all of them. Only GetChannelName, GetExtMethodList and
 * RunExtMethod return a value directly; the rest are void.
 */
using System.Collections.Generic;

namespace RENNOTIA
{
    /// <summary>
    /// What each platform layer (Android, iOS, Default) answers for the SOLMEVIO facade. Results
    /// come back through the callback entity given to SOLMEVIO.initialize.
    /// </summary>
    public abstract class SOLMEVIOInterface
    {
        public abstract string GetChannelName();

        public abstract void Init(string startupParams, bool autoDeliverProduct);

        public abstract void Login();

        public abstract void Recover(string recover_token);

        public abstract void Logout();

        public abstract void Exit(bool silent);

        public abstract void ShareScreen(string filepath, string title, string content, string kind);

        public abstract void GetPlayerDetails();

        public abstract void Buy(string product_id);

        public abstract void GetOrderState(string order_id);

        public abstract void GetProductList(string filter);

        public abstract void GetTreasureList(string filter);

        public abstract void Log(int action, string key, int value, string message);

        public abstract void GetLogValue(string key, int default_value);

        public abstract void LogScreen(string uiName);

        public abstract void LogEvent(int id, string category, string action, string label, int value);

        public abstract void StartGame();

        public abstract void StopGame();

        public abstract List<SOLMEVIOExtMethod> GetExtMethodList();

        public abstract SOLMEVIOExtMethodReturn RunExtMethod(string name, string cmd_line_args);

        public abstract void NotifyFuncRequestResult(string func, string id, string result);

        public abstract void WXApiResp(int errCode, string code);
    }
}
