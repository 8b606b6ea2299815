namespace RENNOTIA
{
    /// <summary>
    /// What OnExtMethod reports: a code, the cookie of the request it answers, and a message.
    /// </summary>
    public class SOLMEVIOExtMethodResult
    {
        public int Code;
        public string Cookie;
        public string Message;
    }
}
