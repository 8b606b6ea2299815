namespace RENNOTIA
{
    /// <summary>
    /// The signed-in player that OnLogin reports. Phone is empty while no phone is bound.
    /// </summary>
    public class SOLMEVIOAccount
    {
        public string Phone = string.Empty;
    }
}
