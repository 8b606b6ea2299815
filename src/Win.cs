/*
 * Shows its window on start and closes it on request through UIPuzzleRoot.
 */
using UnityEngine;

public class Win : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        UIPuzzleRoot.Show(gameObject, 0, null);
    }
	
	public void Close()
    {
        UIPuzzleRoot.Close(gameObject, 0, null);
    }
}
