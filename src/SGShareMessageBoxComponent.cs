/*
 * Inspector references for the share prompt's two buttons, plus a static holder for the game key
 * and secret.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGShareMessageBoxComponent : MonoBehaviour {
    public Button ButtonCancel;
    public Button ButtonShare;
}

public struct SGSDKConst 
{
    public static string GameKey { get; set; }

    public static string GameSecret { get; set; }
}
