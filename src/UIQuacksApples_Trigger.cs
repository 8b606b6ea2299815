/*
 * Forwards its Kind to the UIQuacksApples screen when a collider named Apple enters it,
 * deactivating the apple first so it stops moving.
 */
using UnityEngine;

public class UIQuacksApples_Trigger : MonoBehaviour 
{
    [SerializeField]
    public enum ETriggerKind
    {
        Pound,
        Bush_L,
        Bush_R,
        Hole01,
        Hole02,
        Hole03,
        Stuck
    }

    public ETriggerKind Kind;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Apple")
        {
            other.gameObject.SetActive(false);
            UIBase<UIQuacksApples>.Get.OnAppleTrigger(Kind);
        }
    }
}
