/*
 * Main menu that broadcasts the chosen game ID and then closes itself.
 */
using UnityEngine;

public class Win_MainMenu : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        UIPuzzleRoot.Show(gameObject, 0, null);
    }

    public void SelectGame(int value)
    {
        // Content opens the game menu from this event before this window closes.
        EventDispatcher.SendEvent(EventName.GameSelect, value);
        UIPuzzleRoot.Close(gameObject, 0, null);
    }
}
