namespace RENNOTIA
{
    /// <summary>
    /// What RunExtMethod answers at once. Cookie tags the request, so that a later OnExtMethod for
    /// the same request carries it back.
    /// </summary>
    public class SOLMEVIOExtMethodReturn
    {
        public SOLMEVIOResult resultCode;
        public string Cookie;
        public string Type;
        public string Text;
    }
}
