/*
 * Holds the scene references for the shadow-shapes screen: intro, game and success groups,
 * navigation buttons, the tutorial, item and light buttons with their sprites and flashlights,
 * character and slider animators, the shape, slider and thumb sprites, and the shadow mesh filter.
 * It has no behaviour of its own.
 */
using UnityEngine;

public class UIShadowShapesComponent : MonoBehaviour 
{
	public string BGM;

	public GameObject IntroGroup;
	public GameObject GameGroup;
	public GameObject SuccessGroup;

	public UIButton ButtonBack;
	public UIButton ButtonRestart;
	public UIButton ButtonSkip;

	public UIShadowShapesTutorial TutorialGroup;
	public UIButton[] ButtonSelectItems;
	public UISprite[] SpriteSelectItems;
	public UIButton[] ButtonLights;
	public GameObject[] Flashlights;

	public Animator AnimatorIntroChirp;
	public Animator AnimatorGameChirp;
	public Animator AnimatorSuccessChirp;

	public Animator AnimatorSliderHorizontal;
	public Animator AnimatorSliderVertical;
	public Animator Animator3lightsButton;

	public UISprite SpriteShape;
	public UISlider SliderHorizontal;
	public UISlider SliderVertical;
	public UISprite Sprite3lightsSpace;
    public UISprite SpriteHorizontalThumb;
    public UISprite SpriteVerticalThumb;
    public UISprite SpriteHorizontalThumbOutline;
    public UISprite SpriteVerticalThumbOutline;
    public UISprite SpriteSuccessItem;

	public MeshFilter MeshShadow;

    public GameObject Mask;
}
