namespace RENNOTIA
{
    /// <summary>
    /// The state of one order as OnOrderState reports it. State is a word such as "accepted",
    /// "succeeded", "failed" or "delivered".
    /// </summary>
    public class SOLMEVIOOrderState
    {
        public string State;
        public string OrderID;
    }
}
