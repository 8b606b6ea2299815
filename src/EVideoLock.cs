/// <summary>
/// Login and Coin share names with EGameLock, yet the two types never convert implicitly.
/// </summary>
public enum EVideoLock
{
    /// <summary>
    /// 未登录
    /// </summary>
    Login,
    /// <summary>
    /// 未付款
    /// </summary>
    Coin,
    /// <summary>
    /// 已付款
    /// </summary>
    Lock,
    /// <summary>
    /// 看
    /// </summary>
    OnlineWatch,
    /// <summary>
    /// 看
    /// </summary>
    LocalWatch,
    /// <summary>
    /// 未下载
    /// </summary>
    Downloading
}
