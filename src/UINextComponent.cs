/*
 * Inspector references for the next popup's mask, stars and buttons.
 */
using UnityEngine;

public class UINextComponent : MonoBehaviour
{
    public GameObject Mask;
    public GameObject[] UIStars;
    public UIButton ButtonClose;
    public UIButton ButtonNext;
}
