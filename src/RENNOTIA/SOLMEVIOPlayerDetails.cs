namespace RENNOTIA
{
    /// <summary>
    /// The player details that OnPlayerDetails reports; no field of it is read yet.
    /// </summary>
    public class SOLMEVIOPlayerDetails
    {
    }
}
