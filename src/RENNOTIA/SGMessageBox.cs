namespace RENNOTIA
{
    /// <summary>
    /// The SDK's message box.
    /// </summary>
    public class SGMessageBox : SGUIBase<SGMessageBox>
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
