/*
 * Shows a loading screen. Each time it is shown, the fill and peep tweens are enabled and rewound,
 * the text and the language logo are set, the mask appears after a short delay and a timeout is
 * scheduled. Hiding the screen cancels the timeout.
 */
using UnityEngine;



public class UILoading : UIBase<UILoading> {

	private const string TIMEOUT = "timeout";

	private UILoadingComponent mComponent;

	protected override void InitComponent() {
		this.mComponent = base.gameObject.GetComponent<UILoadingComponent>();
	}

	protected override void OnShow() {
		if(!this.mComponent.ProcessFill.enabled) {
			this.mComponent.ProcessFill.enabled = true;
		}
		if(!this.mComponent.PeepPosition.enabled) {
			this.mComponent.PeepPosition.enabled = true;
		}

		// Rewinding on every show makes the progress animation start from the beginning each time.
		this.mComponent.ProcessFill.ResetToBeginning();
		this.mComponent.PeepPosition.ResetToBeginning();

		this.InitDefaultText(base.gameObject);

		this.checkLanguage();

		// The mask appears 0.2 seconds after the screen is shown.
		Invoke("showMask" , 0.2f);
		// Hides the loading screen after 90 seconds if nothing else does; hiding earlier cancels
		// this.
		Invoke(TIMEOUT, 90f);
	}

	protected override void OnHide() {
		if(IsInvoking(TIMEOUT)) {
			CancelInvoke(TIMEOUT);
		}
	}

	private void timeout() {
		UIBase<UILoading>.Visible = false;
	}

	private void showMask() {
		this.mComponent.Mask.SetActive(true);
	}

	private void checkLanguage() {
		// Any language other than EN shows the TW logo.
		if(GameData.Setting.Language == ELanguage.EN) {
			this.mComponent.Logo_EN.SetActive(true);
			this.mComponent.Logo_TW.SetActive(false);
		} else {
			this.mComponent.Logo_EN.SetActive(false);
			this.mComponent.Logo_TW.SetActive(true);
		}
	}
}
