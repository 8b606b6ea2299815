/// <summary>
/// 游戏借口控制类型
/// </summary>
public enum EGameLock
{
    /// <summary>
    /// 登录拦截
    /// </summary>
    Login,
    /// <summary>
    /// 金币不足,领取金币拦截
    /// </summary>
    Coin,
    /// <summary>
    /// 大关卡 锁拦截
    /// </summary>
    Quest,
    /// <summary>
    /// 游戏开始 锁拦截
    /// </summary>
    Play,
    /// <summary>
    /// 影院 锁拦截
    /// </summary>
    Pay,


}
