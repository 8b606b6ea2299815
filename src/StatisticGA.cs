/// <summary>
/// Implements both statistic calls as empty methods that record nothing.
/// </summary>
public class StatisticGA : IStatisticService
{
    public void LogScreen(string uiName)
    {
    }

    public void LogEvent(int id, string category, string action, string label, int value)
    {
    }
}
