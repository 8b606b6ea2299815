/*
 * Holds inspector references for a loading screen: mask, message label, two logos, fill tween and
 * Peep position tween.
 */
using UnityEngine;

public class UILoadingComponent : MonoBehaviour {

	public GameObject Mask;

	public UILabel LabelMessage;

	public GameObject Logo_TW;

	public GameObject Logo_EN;

	public TweenFill ProcessFill;

	public TweenPosition PeepPosition;
}
