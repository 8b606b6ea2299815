using UnityEngine;
/// <summary>
/// LogScreen takes its id as a string, LogEvent as an int; each should identify one screen or
/// event.
/// </summary>
public interface IStatisticService
{
    /// <summary>
    /// 统计用户进入界面
    /// </summary>
    /// <param name="uiName">该界面或页面的唯一的数字 id</param>
    void LogScreen(string uiName);
    /// <summary>
    /// 统计用户事件行为
    /// </summary>
    /// <param name="id">该事件被客户端唯一的数字 id</param>
    /// <param name="category">事件分类</param>
    /// <param name="action">用户行为</param>
    /// <param name="label">额外描述</param>
    /// <param name="value">额外值</param>
    void LogEvent(int id, string category, string action, string label, int value);
}
