/// <summary>
/// Lobby pages are numbered implicitly from 0, so HotVideo is the enum's default value.
/// </summary>
public enum EUILobbyPage
{
    HotVideo, Favorite, DownloadMgr
}
