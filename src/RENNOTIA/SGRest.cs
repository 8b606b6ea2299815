namespace RENNOTIA
{
    /// <summary>
    /// The SDK's rest screen, shown when play time is up.
    /// </summary>
    public class SGRest : SGUIBase<SGRest>
    {
        /// <summary>
        /// Puts the parental lock in front of the rest screen, which stays: the back key alone does
        /// not lift the rest.
        /// </summary>
        public void OnUnlock()
        {
            UIParentalLock.Visible = true;
        }
    }
}
