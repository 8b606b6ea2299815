/*
 * Holds the editor-wired references for the night light game: buttons, intro and mask objects,
 * flashlight and beam transforms, the scenes and animals, and the success dance objects. It has no
 * behaviour of its own.
 */
using UnityEngine;

public class UINightLightComponent : MonoBehaviour
{
    public string BGM;
    public UIButton ButtonBack;
    public UIButton ButtonRestart;
    public GameObject GameObjectIntroGroup;
    public GameObject GameObjectDarkMask;
    public GameObject GameObjectLightMask;
    public Animator AnimatorPeepIntro;
    public UIButton ButtonFlashLight;
    public UIGrid GridIntroAnimals;
    public Animator[] AnimatorIntroAnimals;
    public GameObject GameObjectLightGroup;
    public Transform TransfromFlashLight;
    public Transform TransformBeam;
    public UITexture TextureBeame;
    public Transform TransformLight;
    public Animator AnimatorPeepTurn;
    public UISprite SpriteScene1;
    public UINightLightScene[] Scenes;
    public UINightLightAnimal[] GameAnimals;
    public Transform TransformSuccessScene;
    public SpriteRenderer SuccessScene;
    public Animator AnimatorDance;
}
