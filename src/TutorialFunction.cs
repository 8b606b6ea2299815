/// <summary>
/// Reports tutorial mode while GameData.UITutorialFlag holds fewer entries than
/// UITutorialStep.Count, and not otherwise.
/// </summary>
public class TutorialFunction : ClassSingleton<TutorialFunction>
{
    /// <summary>
    /// 是否是教學
    /// </summary>
    public bool IsTutorial
    {
        get
        {
            if (GameData.UITutorialFlag.Count >= (int)UITutorialStep.Count)
                return false;

            return true;
        }
    }
}
