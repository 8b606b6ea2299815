namespace RENNOTIA
{
    /// <summary>
    /// The game's one entry to the SDK. The platform layer is chosen at build time (Android, iOS,
    /// otherwise Default) and made on first use; every call is handed on to it unchanged.
    /// </summary>
    public static class SOLMEVIO
    {
        static SOLMEVIOInterface mInterface;
        static SOLMEVIOCallbackEntity mCallbackEntity;

        /// <summary>
        /// True once initialize has been called.
        /// </summary>
        public static bool initialized { get; private set; }

        static SOLMEVIOInterface Interface
        {
            get
            {
                if (mInterface == null)
                {
#if UNITY_ANDROID
                    mInterface = new SOLMEVIOInterfaceAndroid();
#elif UNITY_IOS
                    mInterface = new SOLMEVIOInterfaceIOS();
#else
                    mInterface = new SOLMEVIOInterfaceDefault();
#endif
                }
                return mInterface;
            }
        }

        /// <summary>
        /// Sets the entity that receives every result. Call it before Init, since the default layer
        /// answers inside the call.
        /// </summary>
        public static void initialize(SOLMEVIOCallbackEntity entity)
        {
            mCallbackEntity = entity;
            initialized = true;
        }

        public static SOLMEVIOCallbackEntity getCallbackEntity()
        {
            return mCallbackEntity;
        }

        public static void Init(string startupParams, bool autoDeliverProduct)
        {
            Interface.Init(startupParams, autoDeliverProduct);
        }

        public static void Login()
        {
            Interface.Login();
        }

        public static void Logout()
        {
            Interface.Logout();
        }

        public static string GetChannelName()
        {
            return Interface.GetChannelName();
        }

        public static void Buy(string product_id)
        {
            Interface.Buy(product_id);
        }

        public static void GetOrderState(string order_id)
        {
            Interface.GetOrderState(order_id);
        }

        public static void GetTreasureList(string filter)
        {
            Interface.GetTreasureList(filter);
        }

        public static void StartGame()
        {
            Interface.StartGame();
        }

        public static void StopGame()
        {
            Interface.StopGame();
        }

        public static void LogScreen(string uiName)
        {
            Interface.LogScreen(uiName);
        }

        public static void LogEvent(int id, string category, string action, string label, int value)
        {
            Interface.LogEvent(id, category, action, label, value);
        }

        public static void ShareScreen(string filepath, string title, string content, string kind)
        {
            Interface.ShareScreen(filepath, title, content, kind);
        }

        public static SOLMEVIOExtMethodReturn RunExtMethod(string name, string cmd_line_args)
        {
            return Interface.RunExtMethod(name, cmd_line_args);
        }

        public static void NotifyFuncRequestResult(string func, string id, string result)
        {
            Interface.NotifyFuncRequestResult(func, id, result);
        }
    }
}
