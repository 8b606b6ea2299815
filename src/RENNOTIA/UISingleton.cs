namespace RENNOTIA
{
    /// <summary>
    /// One instance per type for the SDK's objects that serve its screens, kept as SGSingleton keeps
    /// the SDK's helpers.
    /// </summary>
    public class UISingleton<T> : SGSingleton<T> where T : UISingleton<T>
    {
    }
}
