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
            GameType gt = child.GetComponent<GameType>();
            // Every direct child needs a GameType with a unique ID; a missing component or a
            // repeated ID throws here.
            games.Add(gt.ID, gt);
        }
        // listener
        EventDispatcher.Add(EventName.GameSelect, GameSelect);
    }

    void GameSelect(params object[] args)
    {
        int index = (int)args[0];
        currentGame = games[index];
        UIPuzzleRoot.Load(WindowName.Win_GameMenu, currentGame);
    }    
}
