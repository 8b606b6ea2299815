/*
 * Reacts when an object named Ball collides with this one: it plays the optional Action animation
 * and Sound, then picks one reaction by this object's name (Quack, QuackFloor, Floor, HummingBird)
 * and, if no name matches, by its tag (Tire, Puddle, Spring). Reactions move the character and
 * other animators with DOTween, set the ball's velocity or hide it, and on the hummingbird path
 * ask the visible UIQuackSnacks screen for its fail voice one second later.
 */
using DG.Tweening;
using UnityEngine;

public class BallTrigger : MonoBehaviour 
{
    public Animator AnimatorCharacter;
    public Animator AnimatorOther;
    public Rigidbody2D RigidbodyBall;
    public GameObject UISkip;

    public string Action;
    public string Sound;

    /// <summary>
    /// Called through Invoke by name; does nothing if the UIQuackSnacks screen has been hidden in
    /// the meantime.
    /// </summary>
    void failVoice()
    {
        if (UIBase<UIQuackSnacks>.Visible)
        {
            UIBase<UIQuackSnacks>.Get.FailVoice();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "Ball")
        {
            playAnimation(collision.gameObject);
        }
    }

    void playAnimation(GameObject ball)
    {
        if (!string.IsNullOrEmpty(Action))
        {
            AnimatorCharacter.Play(Action);
        }
        if (!string.IsNullOrEmpty(Sound))
        {
            Singleton<AudioMgr>.Get.PlaySound(Sound, "QuackSnacks/");
        }
        // Name checks come before tag checks, so an object matching both takes its name branch.
        if (name == "Quack")
        {
            if (UISkip)
            {
                UISkip.SetActive(false);
            }
        }
        else if (name == "QuackFloor")
        {
            RigidbodyBall.velocity = Vector2.zero;
        }
        else if (name == "Floor")
        {
            AnimatorCharacter.gameObject.SetActive(true);
            // The character starts at a fixed local point and slides to where the ball was at
            // impact over 0.7 seconds.
            AnimatorCharacter.transform.localPosition = new Vector3(-1122, -4, 0);
            AnimatorCharacter.transform.DOLocalMove(ball.transform.localPosition, 0.7f);
        }
        else if (name == "HummingBird")
        {
            ball.SetActive(false);
            AnimatorOther.Play("Disappointment");
            AnimatorCharacter.Play("FlyOut");
            // After the one-second fly-out to a fixed point, the completion callback hides the
            // character.
            AnimatorCharacter.transform.DOLocalMove(new Vector3(1138, 35, 0), 1f).OnComplete(() =>
            {
                AnimatorCharacter.gameObject.SetActive(false);
            });
            Invoke("failVoice", 1f);
        }
        else if (tag == "Tire")
        {
            TweenScale tween = gameObject.GetComponent<TweenScale>();
            if (tween != null)
            {
                tween.enabled = true;
                tween.ResetToBeginning();
                tween.PlayForward();
                Singleton<AudioMgr>.Get.PlaySound("boing", "QuackSnacks/");
                float dir = 1;
                // Pushes the ball away from the tire: a ball left of the tire gets velocity (-2.3,
                // 0), otherwise (2.3, 0).
                if (ball.transform.position.x < transform.position.x)
                {
                    dir = -1;
                }
                RigidbodyBall.velocity = new Vector2(2.3f * dir, 0);
            }
        }
        else if (tag == "Puddle")
        {
            ball.SetActive(false);
            AnimatorCharacter.gameObject.SetActive(true);
            AnimatorCharacter.transform.position = ball.transform.position;
            UISprite lilyPad = gameObject.GetComponent<UISprite>();
            if (lilyPad != null)
            {
                AnimatorOther.transform.localPosition = new Vector3(transform.localPosition.x + (lilyPad.width * 2), transform.localPosition.y + 46, transform.localPosition.z);
            }
            // Random.Range with ints excludes the upper bound, so this picks puddle_1 to puddle_4.
            int ranIndex = Random.Range(0, 4) + 1;
            Singleton<AudioMgr>.Get.PlayVoice("puddle_" + ranIndex, "QuackSnacks/");
        }
        else if (tag == "Spring")
        {
            RigidbodyBall.velocity = new Vector2(1.8f, 3.1f);
            Singleton<AudioMgr>.Get.PlaySound("boing", "QuackSnacks/");
        }
    }
}
