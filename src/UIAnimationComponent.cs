/*
 * Exposes parameterless actions that reset and show the ball, hide it, play the other animator's
 * Disappointment or Fish clip, and ask the visible UIQuackSnacks screen for its success voice.
 */
using UnityEngine;

public class UIAnimationComponent : MonoBehaviour
{
    public Animator AnimatorOther;
    public Rigidbody2D RigidbodyBall;

    public GameObject AnchorBall;
    public GameObject Ball;

    public void BallAppear()
    {
        Ball.SetActive(true);
        Ball.layer = LayerMask.NameToLayer("InGame");
        // Velocity is cleared before the ball is moved to the anchor, so it starts there at rest.
        RigidbodyBall.velocity = Vector2.zero;
        Ball.transform.position = AnchorBall.transform.position;
        Singleton<AudioMgr>.Get.PlaySound("slidewhistle_down", "QuackSnacks/");
    }

    public void BallDisappear()
    {
        Ball.SetActive(false);
    }

    public void QuackDisappointment()
    {
        AnimatorOther.Play("Disappointment");
    }

    public void FishJump()
    {
        AnimatorOther.gameObject.SetActive(true);
        AnimatorOther.Play("Fish");
    }

    public void NextAppear()
    {
        if (UIBase<UIQuackSnacks>.Visible)
        {
            UIBase<UIQuackSnacks>.Get.SuccessVoice();
        }
    }
}
