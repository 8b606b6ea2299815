/*
 * Holds inspector references for a hum-along screen: music, back and skip buttons, scene roots,
 * tutorial hand, speed slider, stalk layout, flower animators and fields, and a hummingbird
 * transform.
 */
using UnityEngine;

public class UIHumAlongComponent : MonoBehaviour {
	public string BGM;

	public UIButton ButtonBack;

	public UIButton ButtonSkip;

	public GameObject GameScene;

	public GameObject SuccessScene;

	public GameObject SpecialScene;

	public GameObject TutorialHand;

	public UISlider SliderSpeed;

	public Transform TransformStalkGroup;

	public UIGrid GridStalkGroup;

	public UITexture[] Stalks;

	public RuntimeAnimatorController[] FlowerAnimator;

	public UIHumAlong_FlowerField[] FlowerFields;

	public Transform TransformHummingBird;


}
