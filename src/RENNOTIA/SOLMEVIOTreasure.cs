namespace RENNOTIA
{
    /// <summary>
    /// One entry of the player's treasure list, as OnTreasureList reports it.
    /// </summary>
    public class SOLMEVIOTreasure
    {
        public string Name;
        public int Count;
    }
}
