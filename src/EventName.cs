using UnityEngine;

/// <summary>
/// None is 0, so a default value means no event. GameSelect and GameSelectImage share a note but
/// are distinct values.
/// </summary>
public enum EventName
{
    /// <summary>
    /// 默认状态值
    /// </summary>
    None,
    /// <summary>
    /// 显示广告
    /// </summary>
    ShowAds,
    /// <summary>
    /// 用于选择游戏（主菜单选择指定游戏）
    /// </summary>
    GameSelect,
    /// <summary>
    /// 用于选择游戏（主菜单选择指定游戏）
    /// </summary>
    GameSelectImage,
    /// <summary>
    /// Game_A结束
    /// </summary>
    GameOver,

    /// <summary>
    /// 调起：{[[Command]Common.Window2]
    /// 退出当前游戏场景
    /// 
    /// 结果：调起{[[EventName.ModalMessage]]}
    /// 关闭：当前游戏场景
    /// 恢复{[EventName.ModalMessage]}中绑定的带有参数的回调
    /// </summary>
    ModalMessage,
    /// <summary>
    /// 选择格子
    /// <para>数据处理</para>
    /// </summary>
    BoardCellSelect,
    /// <summary>
    /// 棋盘开始游戏
    /// </summary>
    BoardStartGame,
    
}
