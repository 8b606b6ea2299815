/// <summary>
/// 警告提示类型
/// </summary>
public enum EHint
{
    /// <summary>
    /// 警告提示
    /// </summary>
    Warn,
    /// <summary>
    /// 一般提示
    /// </summary>
    Normal,
}
