/*
 * Runs the paint splat mixing game. After a chain of intro voice lines, a random goal is shown,
 * and the player taps three tubes, each at most twice, to build a colour. Each tap plays a jump
 * animation from the previous tube to the tapped one. Coroutines then squirt the tube and show a
 * splat tinted by the current counts, and the counts are checked against the goal table. mIndex,
 * mPaintCount and mIntroEnd are shared by all these coroutines. Restart plays the jump back,
 * clears the counts and picks a new goal after a fixed delay.
 */
using System.Collections;
using UnityEngine;

public class UIPaintSplat : UIBase<UIPaintSplat>
{
    private UIPaintSplatComponent mComponent;
    /// <summary>
    /// The tube last jumped to, stored as tube index + 1; 0 means the character is still at its
    /// start.
    /// </summary>
    private int mIndex;
    /// <summary>
    /// Flips between 0 and 1 on each splat, so the two splat shapes take turns.
    /// </summary>
    private int mTexturePaintIndex;
    private bool mIntroEnd;
    private int mGoal;
    /// <summary>
    /// Taps per tube, each capped at 2; the three values are compared one by one with the goal
    /// patterns.
    /// </summary>
    private int[] mPaintCount = new int[3];
    private Texture2D[] mTexturePaint = new Texture2D[2];

    protected override void InitComponent ()
    {
        mComponent = gameObject.GetComponent<UIPaintSplatComponent>();

        UIButtonExt.SetCallback(mComponent.ButtonBack, OnBack);
        UIButtonExt.SetCallback(mComponent.ButtonRestart, OnRestart);
        // The spray button also triggers a restart.
        UIButtonExt.SetCallback(mComponent.ButtonSpray, OnRestart);

        for(int i = 0; i < mComponent.ButtonToothpastes.Length; i++)
        {
            // Binds each tube button to OnPressToothpaste by its name string, passing the tube
            // index i.
            UIButtonExt.SetCallback(mComponent.ButtonToothpastes[i], this, "OnPressToothpaste", i);
        }

        for(int i = 0; i < mTexturePaint.Length; i++)
        {
            // Shape files are numbered from 1, so slot 0 holds splat-shape1 and slot 1 holds
            // splat-shape2.
            mTexturePaint[i] = Resources.Load("Sprite/UIPaintSplat/splat-shape" + (i + 1).ToString()) as Texture2D;
        }

        mComponent.TexturePaint.gameObject.SetActive(false);
        mComponent.ButtonRestart.gameObject.SetActive(false);
    }

    protected override void InitData ()
    {
        StopVoiceWhenHide = true;

        Singleton<AudioMgr>.Get.PlayMusic("PaintSplat");

        float sec = Singleton<AudioMgr>.Get.PlayVoice("hiquack", "PaintSplat/");
        // The seconds returned by PlayVoice are waited out before the next line, which chains the
        // intro voices.
        StartCoroutine(waitVoiceTap(sec));
    }

    private IEnumerator waitVoiceTap(float sec)
    {
        yield return new WaitForSeconds(sec);

        float s = Singleton<AudioMgr>.Get.PlayVoice("clicktube", "PaintSplat/");
        StartCoroutine(waitGoalAnimation(s));
    }

    private IEnumerator waitGoalAnimation(float sec)
    {
        yield return new WaitForSeconds(sec);

        // Taps are ignored until this point, so the tubes cannot be used during the intro.
        mIntroEnd = true;

        // Int Random.Range excludes its upper bound, so the goal index always stays inside
        // PaintSplatGoal.
        mGoal = Random.Range(0, GameData.PaintSplatGoal.Length);

        Singleton<AudioMgr>.Get.PlayVoice("canyoumatch", "PaintSplat/");

        mComponent.ChirpGoal.gameObject.SetActive(true);
        mComponent.ChirpGoal.setSequence(GameData.PaintSplatGoal[mGoal].Sequence, true);
    }

    public void OnBack()
    {
        Singleton<UI2D>.Get.TempUI = this;

        Visible = false;
        UIBase<UIGames>.Visible = true;

    }

    public void OnRestart()
    {
        // Restart does nothing until at least one tube has been used, and nothing while the jump
        // animation is still running.
        if(mIndex > 0 && !mComponent.QuackJump.isPlaying())
        {
            Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());

            mComponent.ButtonRestart.gameObject.SetActive(false);
            mComponent.ChirpGoal.gameObject.SetActive(false);

            mComponent.Hose.setSequence("enab", true);

            // With t = 0 the jump goes from the current tube back to the start; for example,
            // mIndex 2 gives "y to x", which lasts 12 frames, or 1 second.
            string animationName = getQuackJumpAni(mIndex, 0);
            mComponent.QuackJump.setSequence(animationName, true);

            float sec = getQuackJumpSec(mIndex, 0);
            StartCoroutine(waitResetToothpaste(sec));

            // Delays are frame counts at 12 frames per second: the splat hides after 14 frames,
            // and the next goal appears after 104 frames, about 8.7 seconds.
            sec = 14 / 12.0f;
            StartCoroutine(waitHidePaint(sec));

            sec = 104 / 12.0f;
            StartCoroutine(waitGoalAnimation(sec));


            // The counts reset at once, while the tubes only reset on screen once the jump back
            // ends.
            mIndex = 0;
            for(int i = 0; i < mPaintCount.Length; i++)
            {
                mPaintCount[i] = 0;
            }
        }
    }

    private IEnumerator waitHidePaint(float sec)
    {
        yield return new WaitForSeconds(sec);
        mComponent.TexturePaint.gameObject.SetActive(false);
    }

    private IEnumerator waitResetToothpaste(float sec)
    {
        yield return new WaitForSeconds(sec);

        for(int i = 0; i < mComponent.Toothpastes.Length; i++)
        {
            mComponent.Toothpastes[i].setSequence("Default", true);
            mComponent.Toothpastes[i].gotoAndStop(1);
        }
    }

    /// <summary>
    /// Maps a jump from s to t to its animation name, where 0 is the start and 1 to 3 are the
    /// tubes. From s 1 to 3, a t outside 1 to 3 gives the "to x" return. From s 0 any other t falls
    /// to "x to r", and an s above 3 keeps "Default".
    /// </summary>
    private string getQuackJumpAni(int s, int t)
    {
        string animationName = "Default";

        if(s == 0)
        {
            if(t == 1)
            {
                animationName = "x to b";
            }
            else if(t == 2)
            {
                animationName = "x to y";
            }
            else
            {
                animationName = "x to r";
            }
        }
        else if(s == 1)
        {
            if(t == 1)
            {
                animationName = "b to b";
            }
            else if(t == 2)
            {
                animationName = "b to y";
            }
            else if(t == 3)
            {
                animationName = "b to r";
            }
            else
            {
                animationName = "b to x";
            }
        }
        else if(s == 2)
        {
            if(t == 1)
            {
                animationName = "y to b";
            }
            else if(t == 2)
            {
                animationName = "y to y";
            }
            else if(t == 3)
            {
                animationName = "y to r";
            }
            else
            {
                animationName = "y to x";
            }
        }
        else if(s == 3)
        {
            if(t == 1)
            {
                animationName = "r to b";
            }
            else if(t == 2)
            {
                animationName = "r to y";
            }
            else if(t == 3)
            {
                animationName = "r to r";
            }
            else
            {
                animationName = "r to x";
            }
        }

        return animationName;
    }

    /// <summary>
    /// Gives the jump length in seconds, using the same s and t cases as getQuackJumpAni and
    /// counting frames at 12 fps. For example, s 1 to t 1 is 5 frames, so 5 / 12 is about 0.42 s;
    /// an unknown s keeps 1 frame.
    /// </summary>
    private float getQuackJumpSec(int s, int t)
    {
        float frame = 1.0f;

        if(s == 0)
        {
            if(t == 1)
            {
                frame = 12;
            }
            else if(t == 2)
            {
                frame = 12;
            }
            else
            {
                frame = 14;
            }
        }
        else if(s == 1)
        {
            if(t == 1)
            {
                frame = 5;
            }
            else if(t == 2)
            {
                frame = 12;
            }
            else if(t == 3)
            {
                frame = 14;
            }
            else
            {
                frame = 10;
            }
        }
        else if(s == 2)
        {
            if(t == 1)
            {
                frame = 12;
            }
            else if(t == 2)
            {
                frame = 5;
            }
            else if(t == 3)
            {
                frame = 12;
            }
            else
            {
                frame = 12;
            }
        }
        else if(s == 3)
        {
            if(t == 1)
            {
                frame = 14;
            }
            else if(t == 2)
            {
                frame = 12;
            }
            else if(t == 3)
            {
                frame = 5;
            }
            else
            {
                frame = 12;
            }
        }

        //12fps
        return 1000 / 12.0f * frame / 1000.0f;
    }

    public void OnPressToothpaste(int index)
    {
        // Taps are accepted only after the intro and while the jump, hose and goal clips are idle,
        // so one tap finishes before the next starts.
        if(mIntroEnd && !mComponent.QuackJump.isPlaying() && !mComponent.Hose.isPlaying() && !mComponent.ChirpGoal.isPlaying())
        {
            string animationName = getQuackJumpAni(mIndex, index + 1);
            mComponent.QuackJump.setSequence(animationName, true);

            float sec = getQuackJumpSec(mIndex, index + 1);
            StartCoroutine(PressToothpaste(index, sec));

            // Updated at once, so the next jump starts from this tube even before the squirt
            // coroutine runs.
            mIndex = index + 1;
        }
    }

    private IEnumerator PressToothpaste(int index, float sec)
    {
        yield return new WaitForSeconds(sec);

        // Each tube gives at most two squirts; a third tap still plays the jump, but it only plays
        // the empty voice and adds no splat.
        if(mPaintCount[index] < 2)
        {
            mPaintCount[index]++;

            if (mPaintCount[index] == 1)
            {
                mComponent.Toothpastes[index].setSequence("squirt1", true);
            }
            else
            {
                mComponent.Toothpastes[index].setSequence("squirt2", true);
            }

            StartCoroutine(waitPaint(0.2f));
        }
        else
        {
            Singleton<AudioMgr>.Get.PlayVoice("tubeempty", "PaintSplat/");
        }
    }

    private IEnumerator waitPaint(float sec)
    {
        yield return new WaitForSeconds(sec);

        if (mTexturePaintIndex == 0)
        {
            mTexturePaintIndex = 1;
        }
        else
        {
            mTexturePaintIndex = 0;
        }

        // The first splat makes the restart button available.
        mComponent.ButtonRestart.gameObject.SetActive(true);
        mComponent.TexturePaint.gameObject.SetActive(true);
        mComponent.TexturePaint.mainTexture = mTexturePaint[mTexturePaintIndex];

        // The counts so far are looked up on every splat; -1 means no goal pattern matches them.
        int goalIndex = getGoalIndex();
        mComponent.TexturePaint.color = getPaintColor(goalIndex);

        // Success is judged only against the chosen goal, so matching another goal's pattern still
        // plays a random woo sound, numbered 1 to 4.
        if (goalIndex == mGoal)
        {
            Singleton<AudioMgr>.Get.PlayVoice("youmatched", "PaintSplat/");
        }
        else
        {
            Singleton<AudioMgr>.Get.PlaySound("woo" + Random.Range(1,5), "PaintSplat/");
        }
    }

    /// <summary>
    /// Returns the first goal whose Goal1 or Goal2 equals the counts exactly, or -1 if none does.
    /// For example, counts {2,1,1} match any goal that has {2,1,1} as either pattern.
    /// </summary>
    private int getGoalIndex()
    {
        for(int i = 0; i < GameData.PaintSplatGoal.Length; i++)
        {
            if(GameData.PaintSplatGoal[i].Goal1[0] == mPaintCount[0] && GameData.PaintSplatGoal[i].Goal1[1] == mPaintCount[1] && GameData.PaintSplatGoal[i].Goal1[2] == mPaintCount[2])
            {
                return i;
            }

            if(GameData.PaintSplatGoal[i].Goal2[0] == mPaintCount[0] && GameData.PaintSplatGoal[i].Goal2[1] == mPaintCount[1] && GameData.PaintSplatGoal[i].Goal2[2] == mPaintCount[2])
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Picks the splat colour from the counts alone. Single-tube mixes give plain colours, six
    /// fixed count combinations have set colours, then a matched goal's own colour is used, and
    /// black covers the rest.
    /// </summary>
    private Color getPaintColor(int index)
    {
        // Counts from only one tube, whether 1 or 2, give that tube's plain colour.
        if(mPaintCount[0] > 0 && mPaintCount[1] == 0 && mPaintCount[2] == 0)
        {
            return Color.blue;
        }

        if(mPaintCount[0] == 0 && mPaintCount[1] > 0 && mPaintCount[2] == 0)
        {
            return Color.yellow;
        }

        if(mPaintCount[0] == 0 && mPaintCount[1] == 0 && mPaintCount[2] > 0)
        {
            return Color.red;
        }

        if(mPaintCount[0] == 2 && mPaintCount[1] == 1 && mPaintCount[2] == 1)
        {
            return new Color32(10, 10, 70, 255);
        }

        if(mPaintCount[0] == 2 && mPaintCount[1] == 2 && mPaintCount[2] == 1)
        {
            return new Color32(25, 50, 0, 255);
        }

        if(mPaintCount[0] == 2 && mPaintCount[1] == 1 && mPaintCount[2] == 2)
        {
            return new Color32(60, 10, 60, 255);
        }

        if(mPaintCount[0] == 1 && mPaintCount[1] == 2 && mPaintCount[2] == 1)
        {
            return new Color32(60, 60, 10, 255);
        }

        if(mPaintCount[0] == 1 && mPaintCount[1] == 2 && mPaintCount[2] == 2)
        {
            return new Color32(80, 40, 5, 255);
        }

        if(mPaintCount[0] == 1 && mPaintCount[1] == 1 && mPaintCount[2] == 2)
        {
            return new Color32(70, 10, 10, 255);
        }

        int goalIndex = getGoalIndex();
        if (goalIndex >= 0)
        {
            // Goal colours cover combinations the fixed cases above miss; they are read as Color32
            // bytes with full alpha.
            return new Color32(GameData.PaintSplatGoal[goalIndex].Color[0], GameData.PaintSplatGoal[goalIndex].Color[1], GameData.PaintSplatGoal[goalIndex].Color[2], 255);
        }

        return Color.black;
    }
}
