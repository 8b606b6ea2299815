/*
 * Holds the scene references UISoundsLikeFun reads: back and skip buttons, one button per animal,
 * each animal's animation (seven GAF movie clips plus an Animator for Newton), the background
 * texture, and the hummingbird's hit box, which is resized at run time.
 */
using UnityEngine;
using GAF.Core;

public class UISoundsLikeFunComponent : MonoBehaviour {

    public Transform TransformGame;
    public UITexture TextureBG;
    public UIButton ButtonBack;
    public UIButton ButtonSkip;
    public UIButton ButtonQuack;
    public UIButton ButtonNewton;
    public UIButton ButtonBunny;
    public UIButton ButtonButterfly;
    public UIButton ButtonPeep;
    public UIButton ButtonChirp;
    public UIButton ButtonBeaver;
    public UIButton ButtonHummingBird;

    public GAFMovieClip MCQuack;
    public Animator AnimatorNewton;
    public GAFMovieClip MCBunny;
    public GAFMovieClip MCButterfly;
    public GAFMovieClip MCPeep;
    public GAFMovieClip MCChirp;
    public GAFMovieClip MCBeaver;
    public GAFMovieClip MCHummingBird;
    public BoxCollider BoxColliderHummingBird;
}
