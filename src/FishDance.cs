/*
 * Tells UIWhichFish, through FishDanceEnd, that the dance has ended.
 */
using UnityEngine;

public class FishDance : MonoBehaviour
{
    public void OnDanceEnd()
    {
        UIBase<UIWhichFish>.Get.FishDanceEnd();
    }
}
