/*
 * Inspector references for the share menu's groups, target buttons and exit button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGShareMenuComponent : MonoBehaviour {
    public GameObject[] ShareGroups;
    public Button[] ButtonShares;
    public Button ButtonExit;
}
