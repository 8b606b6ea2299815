/*
 * Holds inspector references to the underwater background, the intro transform and the group
 * holding all the fish.
 */
using UnityEngine;
using GAF.Core;
using GAF.Objects;

public class UIFishSwish_UnderWater : MonoBehaviour {

    public Transform TransformUnderWaterBG, TransformIntro;
    public GameObject FishAll;
}
