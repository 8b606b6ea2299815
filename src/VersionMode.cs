/// <summary>
/// 版本模式
/// </summary>
public enum VersionMode
{
    /// <summary>
    /// 调试版本
    /// </summary>
    Debug = 1,
    /// <summary>
    /// 发布版本
    /// </summary>
    Release = 2
}
