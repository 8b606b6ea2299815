/*
 * Handles the end of the start-screen animation: clears the login label, shows text 1030 five
 * seconds later, and fires UIStart.OnAnimationFinish when one is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIStartComponent : MonoBehaviour 
{
    public SpriteRenderer SpritePeepIcon;
	public UIButton ButtonLogin;
    public UILabel LabelLogin;
    public GameObject DrarinoLogo;

    /// <summary>
    /// The logo is hidden when Platform.Is360 is true.
    /// </summary>
    void Start()
    {
        if (Platform.Is360)
        {
            DrarinoLogo.SetActive(false);
        }
    }

    public void OnAnimationEnd()
    {
        LabelLogin.text = string.Empty;

        StartCoroutine(waitShow());

        if (UIBase<UIStart>.Get.OnAnimationFinish != null)
            UIBase<UIStart>.Get.OnAnimationFinish();
    }

    IEnumerator waitShow()
    {
        yield return new WaitForSeconds(5f);

        LabelLogin.text = TextConst.S(1030);
    }

    /// <summary>
    /// Hides the UIStart screen.
    /// </summary>
    void DestroyUI()
    {
        UIBase<UIStart>.Visible = false;
    }
}
