/*
 * Rotates a stick through three angles: RotateStatus 1, 0 and -1 give -30, -15 and 0 degrees, and
 * OnRotate steps 1 to 0 to -1, then wraps back to 1; other values leave the rotation unchanged.
 */
using UnityEngine;

public class UIQuacksApples_LogButton : MonoBehaviour 
{
    public int RotateStatus;

    public void SetRotate()
    {
        switch (RotateStatus)
        {
            case -1:
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case 0:
                transform.localRotation = Quaternion.Euler(0, 0, -15);
                break;
            case 1:
                transform.localRotation = Quaternion.Euler(0, 0, -30);
                break;
        }
    }

    public void OnRotate()
    {
        RotateStatus--;
        if (RotateStatus < -1)
        {
            RotateStatus = 1;
        }
        SetRotate();
    }
}
