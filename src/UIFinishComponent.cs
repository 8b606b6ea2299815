/*
 * References to the finish screen's objects, assigned in the inspector and read by UIFinish to set
 * up and fill the screen.
 */
using UnityEngine;

public class UIFinishComponent : MonoBehaviour
{
    public GameObject Mask;
    public GameObject[] UIStars;
    public UISprite SpriteCharacter;
    public UIButton ButtonClose;
    public UIButton ButtonRestart;
    public UILabel LabelScore;
    public UILabel LabelTop;
}
