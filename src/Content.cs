/*
 * Builds an ID-to-game lookup from the GameType components on its children. On the GameSelect
 * event it records the chosen game in the static currentGame, which Win_GameOver reads, and opens
 * the game menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class Content : MonoBehaviour
{
    public static GameType currentGame;

    public Dictionary<int, GameType> games;

    void Awake()
    {
        games = new Dictionary<int, GameType>();
        foreach (Transform child in transform)
        {
            GameType game = child.GetComponent<GameType>();
            // Dictionary.Add throws on a duplicate ID, so each child game needs a distinct ID.
            games.Add(game.ID, game);
        }
        // listener
        EventDispatcher.Add(EventName.GameSelect, GameSelect);
    }

    void GameSelect(params object[] args)
    {
        // args[0] must be a boxed int; an ID not in games throws KeyNotFoundException.
        int gameID = (int)args[0];
        currentGame = games[gameID];
        UIPuzzleRoot.Load(WindowName.Win_GameMenu, currentGame);
    }    
}
