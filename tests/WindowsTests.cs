/*
 * Walks the puzzle scene's window stack through a full round: main menu, game menu, board and game
 * over, and back. Open lists window names in stack order with the newest last, so Top is the
 * visible window. BoardStarts records each picture a board started with, which lets the test see
 * the wrap and the replay.
 */
using System.Collections.Generic;
using System.Linq;
using Stubs;
using Xunit;

public class WindowsTests : GameFixture
{
    public override void Dispose()
    {
        // Stops the puzzle scene before the base cleanup.
        PuzzleScene.Stop();
        base.Dispose();
    }

    static string[] Open() { return PuzzleScene.Windows().Select(w => w.name).ToArray(); }

    static string Top() { return Open().Last(); }

    [Fact]
    public void PuzzleWindowsGoFromMainMenuToBoardAndBackThroughGameOver()
    {
        PuzzleScene.Start();
        Assert.Equal(new[] { "Win_MainMenu" }, Open());

        // Game2 sets the game id and the content's current game together.
        Assert.True(PuzzleScene.Press("Game2"));
        Assert.Equal(2, Game.gameID);
        Assert.Equal(2, Content.currentGame.ID);
        Assert.Equal(new[] { "Win_GameMenu" }, Open());

        List<UnityEngine.Sprite> pics = Content.currentGame.images;
        Assert.True(PuzzleScene.Press("Image3"));
        // Image3 is the third picture, at index 2.
        Assert.Same(pics[2], Game.image);
        Assert.Equal("Win_Board", Top());
        Assert.Same(pics[2], PuzzleScene.BoardStarts.Last());

        // NextPic after the last picture wraps to the first; Replay restarts the same one.
        Assert.True(PuzzleScene.GameOver());
        Assert.True(PuzzleScene.Press("NextPic"));
        Assert.Same(pics[0], Game.image);
        Assert.Equal(new[] { pics[2], pics[0] }, PuzzleScene.BoardStarts);
        Assert.Equal("Win_Board", Top());
        Assert.True(PuzzleScene.GameOver());
        Assert.True(PuzzleScene.Press("Replay"));
        Assert.Equal(new[] { pics[2], pics[0], pics[0] }, PuzzleScene.BoardStarts);
        // Replay leaves no game-over window behind.
        Assert.DoesNotContain("Win_GameOver", Open());

        Assert.True(PuzzleScene.GameOver());
        Assert.True(PuzzleScene.Press("Win_GameOver/BackGameMenu"));
        Assert.Equal("Win_GameMenu", Top());
        Assert.True(PuzzleScene.Press("Image2"));
        Assert.Same(pics[1], PuzzleScene.BoardStarts.Last());
        Assert.Equal("Win_Board", Top());

        Assert.True(PuzzleScene.GameOver());
        // BackMainMenu clears the stack down to the main menu alone.
        Assert.True(PuzzleScene.Press("BackMainMenu"));
        Assert.Equal(new[] { "Win_MainMenu" }, Open());
        Assert.True(PuzzleScene.Press("Game1"));
        Assert.Equal(1, Game.gameID);
        Assert.Equal("Win_GameMenu", Top());
    }
}
