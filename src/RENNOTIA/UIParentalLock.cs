namespace RENNOTIA
{
    /// <summary>
    /// The SDK's parental lock, the parents' gate before their pages.
    /// </summary>
    public class UIParentalLock : SGUIBase<UIParentalLock>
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
