namespace RENNOTIA
{
    /// <summary>
    /// The SDK state that OnState reports; no field of it is read yet.
    /// </summary>
    public class SOLMEVIOState
    {
    }
}
