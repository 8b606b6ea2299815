/*
 * Sets up the download progress bar once, at start. When Platform.Is360 is true it shows the mask,
 * moves and resizes the bar and its backgrounds, and shifts the cancel control; otherwise it only
 * hides the mask.
 */
using UnityEngine;

/// <summary>
/// UI component handler for ProgressBar Mask Mode
/// </summary>
public class UILobby_ProgressBar : MonoBehaviour {
    public GameObject DownloadMask;
    public Transform ProgressBar;
    public UISprite DownloadBG;
    public UISprite ProgressBG;
    public UISprite Progress;
    public Transform Cancel;
	// Use this for initialization
	void Start () {
        if(Platform.Is360)
        {
            DownloadMask.SetActive(true);
            ProgressBar.localPosition = new Vector3(0f, 7f);

            DownloadBG.SetDimensions(571, 122);
            ProgressBG.SetDimensions(490, 32);
            Progress.SetDimensions(490, 24);
            Cancel.SetLocalPositionX(250f);
        }
        else
        {
            DownloadMask.SetActive(false);
        }
	}
}
