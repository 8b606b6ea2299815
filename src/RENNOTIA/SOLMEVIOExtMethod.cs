namespace RENNOTIA
{
    /// <summary>
    /// One entry of the extension method list: its name, its prototype text and its property flags.
    /// </summary>
    public class SOLMEVIOExtMethod
    {
        public string Name;
        public string ProtoType;
        public int Prop;
    }
}
