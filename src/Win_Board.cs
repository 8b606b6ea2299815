/*
 * Board window: it shows itself on start and returns to the game menu on request.
 */
using UnityEngine;

public class Win_Board : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        UIPuzzleRoot.Show(gameObject, 0, null);
    }
	
	public void BackGameMenu()
    {
        // Content handles GameSelect by opening the game menu for this ID.
        EventDispatcher.SendEvent(EventName.GameSelect, Game.gameID);
    }
}
