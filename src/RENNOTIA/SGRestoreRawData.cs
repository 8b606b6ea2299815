namespace RENNOTIA
{
    /// <summary>
    /// The restore reply: {"Data": {"ProductiDs": ["id", ...]}}, the store product IDs the player
    /// already owns.
    /// </summary>
    public class SGRestoreRawData
    {
        public class TData
        {
            public string[] ProductiDs;
        }

        public TData Data;
    }
}
