namespace RENNOTIA
{
    /// <summary>
    /// An order handed to the game; no field of it is read yet.
    /// </summary>
    public class SOLMEVIOOrder
    {
    }
}
