namespace RENNOTIA
{
    /// <summary>
    /// The account that SGNetwork.OnAccountChange hands on. Phone is empty while no phone is bound.
    /// </summary>
    public class SGMember
    {
        public string Phone = string.Empty;
    }
}
