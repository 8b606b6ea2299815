/*
 * Sends analytics calls from one shared instance to a fixed list of statistic services, in
 * registration order. Event overloads turn an integer ID into category, action, label and value
 * through StatisticEventTable. The caller can replace the label, the value or both, and logEvent
 * then passes the result to every service. An unknown ID logs a warning and sends nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Statistic
{
    /// <summary>
    /// 靜態成員實體
    /// </summary>
    private static readonly Statistic mInstance = new Statistic();

    /// <summary>
    /// Filled only in the private constructor and never changed after that, so every call reaches
    /// the same services in the same order.
    /// </summary>
    private readonly List<IStatisticService> mServices = new List<IStatisticService>();

    /// <summary>
    /// (私有)建構子
    /// </summary>
    private Statistic()
    {
        // Only StatisticSGEye is registered: screens and events reach the SDK through SGEye.
        mServices.Add(new StatisticSGEye());
    }

    /// <summary>
    /// 存取此類別的靜態成員
    /// </summary>
    public static Statistic Get
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Screen names skip the event table and reach each service unchanged.
    /// </summary>
    public void LogScreen(string uiName)
    {
        for (int i = 0; i < mServices.Count; i++)
        {
            mServices[i].LogScreen(uiName);
        }
    }

    /// <summary>
    /// Sends the table row as stored; the other overloads differ only in which of label and value
    /// they replace.
    /// </summary>
    public void LogEvent(int id)
    {
        var data = StatisticEventTable.Get.GetData(id);
        if (data == null)
        {
            Debug.LogWarningFormat("ID({0}) don't exist.", id);
            return;
        }

        logEvent(data.ID, data.Category, data.Action, data.Label, data.Value);
    }

    /// <summary>
    /// 對應 Event ID 的 category, action, value
    /// </summary>
    public void LogEvent(int id, string customLabel)
    {
        var data = StatisticEventTable.Get.GetData(id);
        if (data == null)
        {
            Debug.LogWarningFormat("ID({0}) don't exist.", id);
            return;
        }

        logEvent(data.ID, data.Category, data.Action, customLabel, data.Value);
    }

    /// <summary>
    /// 對應 Event ID 的 category, action, label
    /// </summary>
    public void LogEvent(int id, int customValue)
    {
        var data = StatisticEventTable.Get.GetData(id);
        if (data == null)
        {
            Debug.LogWarningFormat("ID({0}) don't exist.", id);
            return;
        }

        logEvent(data.ID, data.Category, data.Action, data.Label, customValue);
    }

    /// <summary>
    /// 使用自訂的 label, value 送統計
    /// </summary>
    public void LogEvent(int id, string customLabel, int customValue)
    {
        // Only this overload checks the network. When the check fails it returns silently, before
        // the ID is looked up.
        if (!Singleton<NetworkMgr>.Get.CheckNetwork())
        {
            return;
        }

        var data = StatisticEventTable.Get.GetData(id);
        if (data == null)
        {
            Debug.LogWarningFormat("ID({0}) don't exist.", id);
            return;
        }

        logEvent(data.ID, data.Category, data.Action, customLabel, customValue);
    }

    /// <summary>
    /// All LogEvent overloads pass through here, so a service in mServices receives every kind of
    /// event.
    /// </summary>
    private void logEvent(int id, string category, string action, string label, int value)
    {
        for (int i = 0; i < mServices.Count; i++)
        {
            mServices[i].LogEvent(id, category, action, label, value);
        }
    }
}
