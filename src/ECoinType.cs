/// <summary>
/// 货币类型
/// </summary>
public enum ECoinType
{
    /// <summary>
    /// 银币
    /// </summary>
    Silver,
    /// <summary>
    /// 金币
    /// </summary>
    Gold,
}
