/*
 * Game-over window offering the main menu, a replay, the next picture or the game menu.
 */
using UnityEngine;

public class Win_GameOver : MonoBehaviour
{
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        UIPuzzleRoot.Show(gameObject, 0, null);
    }

    public void BackMainMenu()
    {
        // Closes every window before loading the main menu, so no game window stays open
        // underneath.
        UIPuzzleRoot.CloseAll();
        UIPuzzleRoot.Load(WindowName.Win_MainMenu);
    }

    public void Replay()
    {
        UIPuzzleRoot.Close(gameObject, 0, null);
        EventDispatcher.SendEvent(EventName.BoardStartGame, Game.image);
    }

    public void NextPic()
    {
        UIPuzzleRoot.Close(gameObject, 0, null);
        // Advances through the current game's pictures, wrapping from the last back to the first.
        Game.image = Content.currentGame.GetNextPic(Game.image);
        EventDispatcher.SendEvent(EventName.BoardStartGame, Game.image);
    }

    public void BackGameMenu()
    {
        // Unlike the other actions, this does not close the window itself.
        EventDispatcher.SendEvent(EventName.GameSelect, Game.gameID);
    }
}
