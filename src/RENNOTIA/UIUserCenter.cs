namespace RENNOTIA
{
    /// <summary>
    /// The SDK's user center: the parents' pages for the account and the kids.
    /// </summary>
    public class UIUserCenter : SGUIBase<UIUserCenter>
    {
        /// <summary>
        /// The back key closes the screen. Returns whether it took the key, that is whether the
        /// screen was showing.
        /// </summary>
        public bool DoBack()
        {
            if (!Visible)
            {
                return false;
            }

            Visible = false;
            return true;
        }
    }
}
