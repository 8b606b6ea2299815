/*
 * Holds the scene references UIQuackSnacks uses: its buttons, animators, scene roots and hint
 * hands, the piece prefabs that stage data indexes into, and the lists of win and end voice names.
 */
using UnityEngine;

public class UIQuackSnacksComponent : MonoBehaviour
{
	public string                   BGM;
    public UIButton                 ButtonBack;
    public UIButton                 ButtonTree;
    public UIButton                 ButtonNext;
    public UIButton                 ButtonSkip;
	public UIButton                 ButtonRestart;
    public Animator                 AnimatorChirp;
	public Animator                 AnimatorQuack;
	public Animator                 AnimatorQuackDance;
	public GameObject				UICenter;
	public GameObject				UIEndScene;
	public GameObject				Ball;
	public GameObject				HummingBird;
	public GameObject				AnchorUp;
	public GameObject				AnchorDown;
	public GameObject				HandToTree;
	public GameObject				HandToHole;
	/// <summary>
	/// Stage UpItems and DownItems values are indices into this array; values outside it create no
	/// piece.
	/// </summary>
	public GameObject[]				Items;
	public string[]            		WinVoices;
    public string[]                 EndVoices;

	/// <summary>
	/// Shows the Ball object; UIQuackSnacks also hides it directly when layers are set and in
	/// OnNext.
	/// </summary>
	public void BallAppear(){
		Ball.SetActive (true);
	}

	public void BallDisappear(){
		Ball.SetActive (false);
	}
}
