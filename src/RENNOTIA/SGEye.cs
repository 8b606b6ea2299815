namespace RENNOTIA
{
    /// <summary>
    /// The SDK's statistics: screens and events are handed on to the platform layer through
    /// SOLMEVIO.
    /// </summary>
    public class SGEye : SGSingleton<SGEye>
    {
        /// <summary>
        /// key is not sent; the platform layer takes only the event's id and fields.
        /// </summary>
        public void LogEvent(string key, int id, string category, string action, string label, int value)
        {
            SOLMEVIO.LogEvent(id, category, action, label, value);
        }

        public void LogScreen(string uiName)
        {
            SOLMEVIO.LogScreen(uiName);
        }
    }
}
