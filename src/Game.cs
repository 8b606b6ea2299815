using UnityEngine;

/// <summary>
/// The picture-puzzle selection: the game picked on the main menu (GameSelect) and the picture
/// picked on the game menu (GameSelectImage). Picking a picture opens the board window and
/// starts the board with it. Put one in the scene with Content.
/// </summary>
public class Game : MonoBehaviour
{
    public static int gameID;
    public static Sprite image;

    void Awake()
    {
        EventDispatcher.Add(EventName.GameSelect, GameSelect);
        EventDispatcher.Add(EventName.GameSelectImage, GameSelectImage);
    }

    void GameSelect(params object[] args)
    {
        gameID = (int)args[0];
    }

    void GameSelectImage(params object[] args)
    {
        image = (Sprite)args[0];
        UIPuzzleRoot.Load(WindowName.Win_Board);
        EventDispatcher.SendEvent(EventName.BoardStartGame, image);
    }
}
