/// <summary>
/// Statistic event ids: the ID column of the statisticevent table.
///   1 F01_Play_Vedio          a video starts playing (label: video ID)
///   2 DownloadStart           a video download starts (label: video ID)
///   3 AddFavorite             a video is added to the favourites (label: video ID)
///   4 F04_Close_Vedio         the video screen is closed (label: video ID)
///   5 DownloadDelete          a downloaded video is deleted (label: video ID)
///   6 DownloadCancel          a download is cancelled (label: video ID)
///   7 AppStart                login succeeded (label: OpenID)
///   8 Logout                  the player logged out (value: LogoutAction_*)
///  11 PlayGame                a game is opened (label: stage ID)
///  12 RestartGame             a game is restarted (label: stage ID)
///  13 FinishGame              a game is finished (label: stage ID, value: score)
///  22 F22_NewbieTutorial      a UI tutorial step is done (label: step)
///  23 F23_NewbieTutorialSkip  the UI tutorial is skipped
/// LogoutAction_Logout is not an id but the Logout event's value: the player chose to log out.
/// </summary>
public enum EStatistic
{
    F01_Play_Vedio = 1,
    DownloadStart = 2,
    AddFavorite = 3,
    F04_Close_Vedio = 4,
    DownloadDelete = 5,
    DownloadCancel = 6,
    AppStart = 7,
    Logout = 8,
    PlayGame = 11,
    RestartGame = 12,
    FinishGame = 13,
    F22_NewbieTutorial = 22,
    F23_NewbieTutorialSkip = 23,

    LogoutAction_Logout = 1,
}
