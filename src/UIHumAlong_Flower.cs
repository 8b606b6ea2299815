/*
 * A flower with a kind number, animator, button and toggle; its animator controller can be
 * replaced while running.
 */
using UnityEngine;

public class UIHumAlong_Flower : MonoBehaviour {
	public int Kind;
	public Animator AniFlower;
	public UIButton BtnFlower;
	public UIToggle ToggleFlower;

	public void SetRunTimeAnimatorController(RuntimeAnimatorController controller) {
		if(this.AniFlower != null)
		{
			this.AniFlower.runtimeAnimatorController = controller;
		}

		// Setting true first makes the false assignment a change from on, whatever the earlier
		// state, and the toggle ends unchecked.
		ToggleFlower.value = true;
		ToggleFlower.value = false;
	}
}
