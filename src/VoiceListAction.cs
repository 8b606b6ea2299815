/// <summary>
/// 截取一段视频语音的回掉
/// </summary>
/// <param name="index">截取到那个语音的标志</param>
/// <param name="isDone">是否已经截取到末尾,如是则去点以下语音　</param>
public delegate void VoiceListAction(int index, bool isDone);
