/// <summary>
/// Game pages are numbered from 1, so the enum's default value, 0, matches no named member.
/// </summary>
public enum EUIGamesPage
{
    VideoGame = 1,
    PuzzleGame = 2,
    MemoryGame = 3
}
