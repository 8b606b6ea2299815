using RENNOTIA;

/// <summary>
/// Events go to SGEye with an empty first argument; screens go to SGEye as they are shown.
/// </summary>
public class StatisticSGEye : IStatisticService
{
    public void LogScreen(string uiName)
    {
        SGSingleton<SGEye>.Get.LogScreen(uiName);
    }

    public void LogEvent(int id, string category, string action, string label, int value)
    {
        SGSingleton<SGEye>.Get.LogEvent(string.Empty, id, category, action, label, value);
    }
}
