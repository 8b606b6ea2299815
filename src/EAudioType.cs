/// <summary>
/// 背景音,效果音播放方式类型
/// </summary>
public enum EAudioType
{
    /// <summary>
    /// 背景音乐
    /// </summary>
    Music = 0,
    /// <summary>
    /// 效果音
    /// </summary>
    Sound = 1,
    /// <summary>
    /// 人声
    /// </summary>
    Voice = 2
}
