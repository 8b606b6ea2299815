/// <summary>
/// Passes every call through to RENNOTIA.SOLMEVIO unchanged.
/// </summary>
public class StatisticNodeJs : IStatisticService
{
    public void LogScreen(string uiName)
    {
        RENNOTIA.SOLMEVIO.LogScreen(uiName);
    }

    public void LogEvent(int id, string category, string action, string label, int value)
    {
        RENNOTIA.SOLMEVIO.LogEvent(id, category, action, label, value);
    }
}
