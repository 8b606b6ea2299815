/*
 * Inspector references read by UIWhichFish; ButtonChoiceAy needs at least three buttons, since
 * entries 0 to 2 are indexed.
 */
using UnityEngine;

public class UIWhichFishComponent : MonoBehaviour
{
    public string BGM;
    public Transform TransformFishGroup;
    public GameObject GameObjectGameGroup;
    public GameObject GameObjectGameBG;
    public GameObject GameObjectControlPanel;
    public UIButton ButtonBack;
    public UIButton ButtonRestart;
    public UIButton ButtonSkip;
    public UIButton[] ButtonChoiceAy;
}
