/*
 * Passes OnDanceEnd calls on to the UINightLight singleton.
 */
using UnityEngine;

public class UINightLightSuccess : MonoBehaviour
{
    public void OnDanceEnd()
    {
        UIBase<UINightLight>.Get.OnDanceEnd();
    }
}
