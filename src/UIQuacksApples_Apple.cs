/*
 * Reports the apple as stuck when it stays in contact with something for four seconds: each new
 * contact restarts the timer and each separation cancels it.
 */
using UnityEngine;

public class UIQuacksApples_Apple : MonoBehaviour 
{
    void OnCollisionEnter2D(Collision2D other)
    {
        CancelInvoke("onStuck");
        Invoke("onStuck", 4f);
    }

    void OnCollisionExit2D(Collision2D other)
    {
        CancelInvoke("onStuck");
    }

    void onStuck()
    {
        UIBase<UIQuacksApples>.Get.OnAppleTrigger(UIQuacksApples_Trigger.ETriggerKind.Stuck);
    }
}
