/// <summary>
/// 圆圈点
/// </summary>
[UnityEngine.SerializeField]
public enum ERoundAndRoundArea
{
    /// <summary>
    /// Drag is 0, so an unset field of this type is Drag.
    /// </summary>
    Drag,
    Drop
}
