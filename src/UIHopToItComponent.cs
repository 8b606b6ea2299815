/*
 * Holds inspector-wired scene references that UIHopToIt reads at setup. BGM is the music name
 * passed to PlayMusic. Button i in ButtonJumpAy hops i + 1 slots, and TransformPadAy is the reused
 * pad ring in slot order.
 */
using UnityEngine;

public class UIHopToItComponent : MonoBehaviour {
	public string								BGM;

	public UIButton								ButtonBack;
	public UIButton[]							ButtonJumpAy;
	public UIButton								ButtonRestart;
	public UIButton								ButtonSkip;
	public Transform							TransformButtonJumpGroup;
	public Transform							TransformBGGroup;
	public Transform							TransformPadGroup;
	public GameObject							GameObjectEndGroup;
	public UITexture							TextureEndBG;
	public GameObject							GameObjectRightGroup;
	public GameObject							GameObjectTopLeftGroup;

	public Transform[]							TransformPadAy;
	public Transform							TransformFrog;
	public Animator								AnimatorFrog;
	public Animator								AnimatorQuack;
	public UIWidget								WidgetControlBG;

	public SpriteRenderer[]						SpriteRendererBGAy;
}
