namespace RENNOTIA
{
    /// <summary>
    /// One product that OnProduct reports with RESULT_ITEM: the SDK's own ID and the store's
    /// product ID.
    /// </summary>
    public class SOLMEVIOProduct
    {
        public string ID;
        public string ProductID;
    }
}
