namespace RENNOTIA
{
    /// <summary>
    /// The SDK's state as the game sees it: edition, init and sign-in flags, and the signed-in
    /// player's open ID and kid face.
    /// </summary>
    public static class SGData
    {
        public static bool IsChinaVersion { get; set; }

        public static bool IsInit { get; set; }

        public static bool IsLogin { get; set; }

        public static string OpenID { get; set; } = string.Empty;

        /// <summary>
        /// The kid's face number; empty when none is chosen.
        /// </summary>
        public static string KidFace { get; set; } = string.Empty;
    }
}
