/*
 * Holds the inspector-assigned scene references for the round-and-round screen: the intro and game
 * groups, the navigation and intro buttons, the intro animators and GAF clips, the cycle object,
 * and arrays of arrow animators and drag-drop containers. It has no logic of its own, so other
 * code reads these fields directly.
 */
using UnityEngine;
using RENNOTIA;

public class UIRoundAndRoundComponent : MonoBehaviour
{
    public GameObject IntroGroup;
    public GameObject GameGroup;

    public UIRoundAndRoundPeepAniController GameScenePeepController;

    public UIButton ButtonBack;
    public UIButton ButtonSkip;

    public UIButton ButtonRestart;

    public UIButton ButtonBirdIntro;
    public UIButton ButtonDandelionIntro;
    public UIButton ButtonButterflyIntro;
    public UIButton ButtonSunflowerIntro;
    public UIButton ButtonTurtleIntro;
    public UIButton ButtonTreeIntro;
    public UIButton ButtonCherryIntro;


    public Animator AnimatorPeepIntro;

    public GAF.Core.GAFMovieClip MCBirdIntro;
    public Animator AnimatorDandelionIntro2;
    public GAF.Core.GAFMovieClip MCButterflyIntro;
    public GAF.Core.GAFMovieClip MCSunflowerIntro;
    public GAF.Core.GAFMovieClip MCTurtleIntro;
    public GAF.Core.GAFMovieClip MCTreeIntro;
    public GAF.Core.GAFMovieClip MCCherryIntro;

    public GameObject CircleCycle;

    /// <summary>
    /// Nothing in this class checks or pairs the lengths of these three arrays.
    /// </summary>
    public Animator[] AnimatorArrows;
    public UIDragDropContainerRoundAndRound[] DropAy;
    public UIDragDropContainerRoundAndRound[] DragAy;
}
