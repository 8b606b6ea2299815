namespace RENNOTIA
{
    /// <summary>
    /// The SDK's link to its account service. The game sets the edition here and hooks the account
    /// and kid changes that the service reports.
    /// </summary>
    public class SGNetwork : UISingleton<SGNetwork>
    {
        public const string URL_PrivacyPolicy = "https://sdk.example/privacy-policy";

        /// <summary>
        /// Called with the new account when the signed-in account changes.
        /// </summary>
        public static AccountAction OnAccountChange;

        /// <summary>
        /// Called with the kid's name and face when the chosen kid changes.
        /// </summary>
        public static KidAction OnKidChange;

        public bool IsChinaVersion { get; set; }
    }
}
