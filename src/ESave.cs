/// <summary>
/// 本地数据功能枚举
/// </summary>
public enum ESave
{
    /// <summary>
    /// 最后进入的界面
    /// </summary>
    LastScene,
    /// <summary>
    /// 视频记录
    /// </summary>
    VideoRecord,
    /// <summary>
    /// 静音_background
    /// </summary>
    MuteMusic,
    /// <summary>
    /// 静音_effect
    /// </summary>
    MuteSound,
    /// <summary>
    /// 静音_voice
    /// </summary>
    MuteVoice,
    /// <summary>
    /// 游戏内教学标志
    /// </summary>
    GameTutorialFlag,
    /// <summary>
    /// UI教学标志
    /// </summary>
    UITutorialFlag,
    /// <summary>
    /// 家长奖励教学标志
    /// </summary>
    ParentsTutorialFlag,
    /// <summary>
    /// 语言
    /// </summary>
    Language,
    /// <summary>
    /// 当前登录证件
    /// </summary>
    Token,
    /// <summary>
    /// 消息通知
    /// </summary>
    News
}
