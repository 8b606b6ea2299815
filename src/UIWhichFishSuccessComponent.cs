/*
 * Inspector references for the success scene, which UIWhichFish sizes to the screen and plays
 * through its clips and animators.
 */
using UnityEngine;

public class UIWhichFishSuccessComponent : MonoBehaviour
{
    public SpriteRenderer SpriteRendererSuccessBG;
    public Transform TransformWaterPlantsGroup;
    public GAF.Core.GAFMovieClip MovieClipQuackDefault;
    public GAF.Core.GAFMovieClip MovieClipQuackTalk;
    public Animator AnimatorSuccessFish;
    public Animator AnimatorSuccessBubble;

}
