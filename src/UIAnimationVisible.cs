/*
 * Turns its own game object on or off through Appear and Disappear.
 */
using UnityEngine;

public class UIAnimationVisible : MonoBehaviour 
{
    public void Appear()
    {
        gameObject.SetActive(true);
    }

    public void Disappear()
    {
        gameObject.SetActive(false);
    }
}
