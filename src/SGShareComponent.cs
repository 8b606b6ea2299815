/*
 * Inspector references for the share popup's buttons, screenshot, message images and both logos.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGShareComponent : MonoBehaviour
{
    public Button ButtonExit;
    public Button ButtonShare;
    public RawImage ScreenShot;
    public Image[] ImageMessage;
    public Image ImageQRCode;
    public Image ImageLogo;
    public Image ImageLogo_TW;
}
