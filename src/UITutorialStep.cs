/// <summary>
/// Steps of the UI tutorial; GameData.UITutorialFlag holds one entry per finished step.
/// </summary>
public enum UITutorialStep
{
    /// <summary>
    /// Tap the video button on the home screen.
    /// </summary>
    ChooseVideo,
    /// <summary>
    /// Scroll the video list.
    /// </summary>
    ScrollVideo,
    /// <summary>
    /// Play a video.
    /// </summary>
    PlayVideo,
    Count,
}
