/*
 * Forwards this object's arrow animation events to the UIRoundAndRound singleton.
 */
using UnityEngine;

public class UIRoundAndRoundCircleAni : MonoBehaviour
{
    public void OnArrowInEnd()
    {
        UIRoundAndRound.Get.OnArrowInEnd();
    }
    public void OnArrowOutEnd()
    {
        
    }
		
}
