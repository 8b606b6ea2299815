/*
 * Shows or hides the Mouth object on request and keeps no state of its own.
 */
using DG.Tweening;
using UnityEngine;

public class QuackMouth : MonoBehaviour
{
    public GameObject Mouth;

    public void MouthOpen()
    {
        Mouth.SetActive(true);
    }

    public void MouthClose()
    {
        Mouth.SetActive(false);
    }

}
