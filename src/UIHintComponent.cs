/*
 * Holds an Animator and a text label for other scripts to drive.
 */
using UnityEngine;

public class UIHintComponent : MonoBehaviour {
	public Animator AnimatorText;
	public UILabel LabelText;
}
