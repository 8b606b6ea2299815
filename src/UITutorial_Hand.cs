/*
 * Passes its OnSlideEnd call on to UITutorial's OnSlideEnd.
 */
using UnityEngine;

public class UITutorial_Hand : MonoBehaviour {
    public void OnSlideEnd() {
        UIBase<UITutorial>.Get.OnSlideEnd();
    }
}
