/*
 * Holds the settings popup's panels, buttons and toggles for UISetting, which reads ToggleAudios
 * by index 0 to 2.
 */
using UnityEngine;

public class UISettingComponent : MonoBehaviour
{
    public GameObject Mask;
    public GameObject UIConfig;
    public GameObject UIRestore;
    public GameObject UILanguage;
    public GameObject UIAudio;

	public UIButton ButtonClose;
    public UIButton ButtonRestore;
    public UIButton ButtonPrivacyPolicy;

	public UIToggle[] ToggleAudios;
    public UIToggle[] ToggleLanguages;
}
