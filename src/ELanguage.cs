/// <summary>
/// 语言类型枚举
/// </summary>
public enum ELanguage
{
    /// <summary>
    /// 英语
    /// </summary>
    EN,
    /// <summary>
    /// 中文简体
    /// </summary>
    CN,
    /// <summary>
    /// 中文繁体
    /// </summary>
    TW
}
