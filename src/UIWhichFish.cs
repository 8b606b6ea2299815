/*
 * Runs a sequence puzzle with eight fish: seven show a color pattern, the last is left white, and
 * the player picks the color that continues the pattern from three buttons. InitComponent builds
 * the fish, wires the buttons and starts an async load of the success scene; InitData then creates
 * the question queue and calls gameStart. Each question is dequeued from a set of seven built by
 * setFishPattern. A chain of Invoke calls, timed to voice lengths, then plays the tutorial and
 * moves mGameStatus to Idle. A correct pick runs the success scene, whose clip and animation
 * callbacks lead back to gameStart for the next question.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UIWhichFish : UIBase<UIWhichFish>
{
    /// <summary>
    /// Voice clip names for a wrong pick; one is chosen with Random.Range(0, 3), which returns 0 to
    /// 2 because the integer upper bound is exclusive.
    /// </summary>
    private static readonly string[] CHOICE_WRONG = { "mmmNotThatOne", "ohSorry", "tryAgain" };
    /// <summary>
    /// Praise clips for a correct pick, chosen with Random.Range(0, 2), so the index is 0 or 1.
    /// </summary>
    private static readonly string[] CHOICE_CORRECT = { "goodJob", "youGotIt" };
    /// <summary>
    /// SUCCESS_TALK and SUCCESS_TALK_CLIP are paired by index: one random number picks both the
    /// voice line and the talking sequence, so both arrays must keep the same length and order.
    /// </summary>
    private static readonly string[] SUCCESS_TALK = { "HeyItsYou", "goodGoing", "doGreatWork" };
    private static readonly string[] SUCCESS_TALK_CLIP = { "speak1", "speak2", "speak3" };
    private const string SUB_WHITEFISH_PATH = "Prefab/UI/Sub/WhiteFish";
    /// <summary>
    /// Eight fish are created: seven show the sequence, and the last, index 7, stays white as the
    /// blank to fill.
    /// </summary>
    private const int MAXFISH = 8;
    private const int MAXCOLOR = 8;
    /// <summary>
    /// Each question draws three colors, and both its sequence and its three choices are built from
    /// them.
    /// </summary>
    private const int RANDOMCOLOR = 3;
    private const int MAXCHOICE = 3;

    private UIWhichFishComponent mComponent;
    private GameObject mSubWhiteFish;
    private Queue<FishPattern> mFishPatternQueue;
    private List<UIFishComponent> mFishComponentList;
    private FishPattern mNowPattern;
    private UIWhichFishSuccessComponent mSuccessGroup;
    private int mLastFishIndex;
    private Vector2 mRealScreenSize;
    /// <summary>
    /// The size of a full question set; setFishPattern resets it to the queue count, and
    /// onTutroialVoice5 compares the remaining queue against it.
    /// </summary>
    private int mMaxPattern = 7;

    private enum EGameStatus
    {
        Tutorial,
        Idle,
        SelectWrong,
        Success,
    }
    /// <summary>
    /// Gates input: OnChoice and OnRestart act only in Idle, so taps during the tutorial, a
    /// wrong-answer voice or the success scene are ignored.
    /// </summary>
    private EGameStatus mGameStatus;
    private string mInvokeName;

    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIWhichFishComponent>();

        #region 建立所有魚
        mFishComponentList = new List<UIFishComponent>();
        mSubWhiteFish = Resources.Load(SUB_WHITEFISH_PATH) as GameObject;
        // All eight fish are added first and the grid is repositioned afterwards, so it lays them
        // out in one pass.
        for (int i = 0; i < MAXFISH; i++)
        {
            var fish = Instantiate(mSubWhiteFish);
            fish.transform.SetParent(mComponent.TransformFishGroup);
            fish.transform.localScale = new Vector3(200, 200);
            var fishComponent = fish.GetComponent<UIFishComponent>();
            mFishComponentList.Add(fishComponent);
        }
        mLastFishIndex = mFishComponentList.Count - 1; 
        var grid = mComponent.TransformFishGroup.GetComponent<UIGrid>();
        grid.Reposition();
        #endregion

        #region 設定點擊的func
        UIButtonExt.SetCallback(mComponent.ButtonBack, OnBack);
        UIButtonExt.SetCallback(mComponent.ButtonRestart, OnRestart);
        // The back button is hidden on Android TV.
        mComponent.ButtonBack.gameObject.SetActive(!Platform.IsAndroidTV);
        mComponent.ButtonSkip.gameObject.SetActive(false);
        for (int i = 0; i < MAXCHOICE; i++)
        {
            int index = i;
            // The index passed here reaches OnChoice and selects which ButtonChoiceAy entry was
            // tapped.
            UIButtonExt.SetCallback(mComponent.ButtonChoiceAy[i], this, "OnChoice", index);
        }
        #endregion

        var uiRoot = Singleton<UI2D>.Get.GetComponent<UIRoot>();
        Vector2 manualSize = new Vector2(uiRoot.manualWidth, uiRoot.manualHeight);
        float wRatio = manualSize.x / Screen.width;
        float hRatio = manualSize.y / Screen.height;

        // Taking the larger ratio makes the scaled screen at least as large as the UIRoot manual
        // size on both axes. Example: a 1920x1080 manual size on a 1280x1024 screen gives ratios
        // 1.5 and about 1.055, so the ratio is 1.5 and mRealScreenSize is 1920x1536.
        float ratio = Mathf.Max(wRatio, hRatio);

        mRealScreenSize = new Vector2(Screen.width * ratio, Screen.height * ratio);

        // The success group loads asynchronously, so mSuccessGroup stays null until the coroutine
        // finishes; gameStart and doSuccess both check for that.
        StartCoroutine(waitLoadSuccessGroup());
    }
    private IEnumerator waitLoadSuccessGroup()
    {
        var request = Resources.LoadAsync("Prefab/UI/Sub/WichFishSuccessGroup");
        yield return request;
        var group = Instantiate(request.asset) as GameObject;
        // Parents the group beside the game group, so doSuccess can swap between them by toggling
        // their active state.
        group.transform.SetParent(mComponent.GameObjectGameGroup.transform.parent);
        group.transform.localScale = Vector3.one;
        group.SetActive(false);
        mSuccessGroup = group.GetComponent<UIWhichFishSuccessComponent>();

        var successbgsize = new Vector3(mSuccessGroup.SpriteRendererSuccessBG.size.x, mSuccessGroup.SpriteRendererSuccessBG.size.y);
        // Scales the background so its sprite size covers mRealScreenSize, stretching each axis on
        // its own.
        var successscale = new Vector3(mRealScreenSize.x / successbgsize.x, mRealScreenSize.y / successbgsize.y);
        mSuccessGroup.SpriteRendererSuccessBG.transform.localScale = successscale;
        // Places the water plants at the bottom edge, half the screen height below center.
        mSuccessGroup.TransformWaterPlantsGroup.localPosition = new Vector3(0, -mRealScreenSize.y / 2);

        // Places the quack clip 35% of the screen height down from the top: with a height of 1536
        // this is 768 - 537.6 = 230.4 above center.
        float quackY = mRealScreenSize.y / 2 - mRealScreenSize.y * 0.35f;
        mSuccessGroup.MovieClipQuackDefault.transform.localPosition = new Vector3(150, quackY);
        // The handler is attached only once the group exists, so onQuackDefaultClipStop can use
        // mSuccessGroup without a null check.
        mSuccessGroup.MovieClipQuackDefault.on_stop_play += onQuackDefaultClipStop;
    }
    protected override void InitData()
    {
        StopVoiceWhenHide = true;
        mFishPatternQueue = new Queue<FishPattern>();

        // gameStart uses mComponent and the fish list, so InitComponent must have run before
        // InitData.
        gameStart();
    }
    protected override void OnShow()
    {
        Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM);
    }

    private void gameStart()
    {
        // Tutorial status blocks choices and restarts until the voice chain reaches
        // onTutroialVoice5.
        mGameStatus = EGameStatus.Tutorial;
        mComponent.GameObjectGameGroup.SetActive(true);
        mComponent.GameObjectControlPanel.SetActive(true);
        if (mSuccessGroup != null)
        {
            mSuccessGroup.gameObject.SetActive(false);
        }
        mComponent.ButtonSkip.gameObject.SetActive(false);
        mComponent.ButtonRestart.gameObject.SetActive(false);
        //set pattern
        mNowPattern = getFishPattern();
        //設定題目
        for (int i = 0; i < mNowPattern.FishAy.Length; i++)
        {
            mFishComponentList[i].SetFishColor(mNowPattern.FishAy[i]);
        }
        mLastFishIndex = mFishComponentList.Count - 1;
        // The eighth fish is reset to white because the previous correct answer tweened it to a
        // color.
        mFishComponentList[mLastFishIndex].SetFishColor(UIFishComponent.EFishColor.White);
        //設定選項
        List<UIFishComponent.EFishColor> colorList = new List<UIFishComponent.EFishColor>();
        colorList.Add(mNowPattern.Choice1);
        colorList.Add(mNowPattern.Choice2);
        //從兩個中插入到三個中
        int rand = Random.Range(0, MAXCHOICE);
        colorList.Insert(rand, mNowPattern.TargetFish);
        for (int i = 0; i < MAXCHOICE; i++)
        {
            var fishButton = mComponent.ButtonChoiceAy[i].GetComponent<UIFishButtonComponent>();
            fishButton.SetFishColor(colorList[i]);
            // Shrinks every choice button to almost nothing so the tutorial voices can grow them
            // back one at a time.
            mComponent.ButtonChoiceAy[i].transform.localScale = new Vector3(0.01f, 0.01f);
        }
        var length = Singleton<AudioMgr>.Get.PlayVoice("intro1", "WhichFish/");
        mInvokeName = "onTutroialVoice1";
        // Each tutorial step schedules the next one by name after its voice clip's length, so the
        // steps follow the audio.
        Invoke(mInvokeName, length);
    }
    /// <summary>
    /// Builds seven questions, each from three fresh colors c0, c1 and c2. The first color after
    /// the array is the one that continues the sequence, and the other two are distractors.
    /// Example, question 6: c0 c0 c0 c1 c0 c0 c0 repeats every four fish, so the eighth fish is c1.
    /// </summary>
    private void setFishPattern()
    {
        mFishPatternQueue.Clear();
        //第1題
        UIFishComponent.EFishColor[] randomcolor = getRandomColor();
        UIFishComponent.EFishColor[] fishcolor = new UIFishComponent.EFishColor[]
                                            { randomcolor[0],randomcolor[0],randomcolor[0],
                                 randomcolor[0],randomcolor[0],randomcolor[0],randomcolor[0]};
        mFishPatternQueue.Enqueue(new FishPattern(fishcolor, randomcolor[0], randomcolor[1], randomcolor[2]));
        //第2題
        randomcolor = getRandomColor();
        fishcolor = new UIFishComponent.EFishColor[]
         { randomcolor[0], randomcolor[1],randomcolor[0], randomcolor[1], randomcolor[0],
           randomcolor[1],randomcolor[0]};
        mFishPatternQueue.Enqueue(new FishPattern(fishcolor, randomcolor[1], randomcolor[0], randomcolor[2]));
        //第3題
        randomcolor = getRandomColor();
        fishcolor = new UIFishComponent.EFishColor[]
                                  { randomcolor[0],randomcolor[0],randomcolor[1],
                        randomcolor[1],randomcolor[0],randomcolor[0],randomcolor[1]};
        mFishPatternQueue.Enqueue(new FishPattern(fishcolor, randomcolor[1], randomcolor[2], randomcolor[0]));
        //第4題
        randomcolor = getRandomColor();
        fishcolor = new UIFishComponent.EFishColor[]
                                   { randomcolor[0],randomcolor[0],randomcolor[0],
                        randomcolor[0],randomcolor[1],randomcolor[1],randomcolor[1]};
        mFishPatternQueue.Enqueue(new FishPattern(fishcolor, randomcolor[1], randomcolor[2], randomcolor[0]));
        //第5題
        randomcolor = getRandomColor();
        fishcolor = new UIFishComponent.EFishColor[]
         { randomcolor[0], randomcolor[1],randomcolor[2], randomcolor[0], randomcolor[1],
           randomcolor[2],randomcolor[0]};
        mFishPatternQueue.Enqueue(new FishPattern(fishcolor, randomcolor[1], randomcolor[0], randomcolor[2]));
        //第6題
        randomcolor = getRandomColor();
        fishcolor = new UIFishComponent.EFishColor[]
         { randomcolor[0], randomcolor[0],randomcolor[0], randomcolor[1], randomcolor[0],
           randomcolor[0],randomcolor[0]};
        mFishPatternQueue.Enqueue(new FishPattern(fishcolor, randomcolor[1], randomcolor[2], randomcolor[0]));
        //第7題
        randomcolor = getRandomColor();
        fishcolor = new UIFishComponent.EFishColor[]
         { randomcolor[0], randomcolor[0],randomcolor[1], randomcolor[2], randomcolor[0],
           randomcolor[0],randomcolor[1]};
        mFishPatternQueue.Enqueue(new FishPattern(fishcolor, randomcolor[2], randomcolor[0], randomcolor[1]));

        mMaxPattern = mFishPatternQueue.Count;
    }
    private FishPattern getFishPattern()
    {
        // An empty queue means the set is used up or was cleared by OnRestart, so a new set of
        // seven with new colors is built.
        if (mFishPatternQueue.Count == 0)
        {
            setFishPattern();
        }
        return mFishPatternQueue.Dequeue();
    }
    private UIFishComponent.EFishColor[] getRandomColor()
    {
        UIFishComponent.EFishColor[] colors = new UIFishComponent.EFishColor[RANDOMCOLOR];
        var list = RandomUtil.MultiRandom(0, MAXCOLOR, RANDOMCOLOR);
        for (int i = 0; i < RANDOMCOLOR; i++)
        {
            // Integers 0 to 7 map to the eight colors; any unmatched integer would become
            // LightBlue through IntToEnum's default.
            colors[i] = EnumUtil.IntToEnum<UIFishComponent.EFishColor>(list[i]);
        }
        return colors;
    }

    private void onTutroialVoice1()
    {
        var length = Singleton<AudioMgr>.Get.PlayVoice("intro1a", "WhichFish/");
        // Grows one choice button per voice step: first, then second, then third.
        mComponent.ButtonChoiceAy[0].transform.DOScale(Vector3.one, 0.3f);
        mInvokeName = "onTutroialVoice2";
        Invoke(mInvokeName, length);
    }
    private void onTutroialVoice2()
    {
        var length = Singleton<AudioMgr>.Get.PlayVoice("intro1b", "WhichFish/");
        mComponent.ButtonChoiceAy[1].transform.DOScale(Vector3.one, 0.3f);
        mInvokeName = "onTutroialVoice3";
        Invoke(mInvokeName, length);
    }
    private void onTutroialVoice3()
    {
        var length = Singleton<AudioMgr>.Get.PlayVoice("intro1c", "WhichFish/");
        mComponent.ButtonChoiceAy[2].transform.DOScale(Vector3.one, 0.3f);
        mInvokeName = "onTutroialVoice4";
        Invoke(mInvokeName, length);
    }
    private void onTutroialVoice4()
    {
        var length = Singleton<AudioMgr>.Get.PlayVoice("intro2", "WhichFish/");
        mInvokeName = "onTutroialVoice5";
        Invoke(mInvokeName, length);
    }
    private void onTutroialVoice5()
    {
        mGameStatus = EGameStatus.Idle;
        // Restart appears only once the player is past the first question of a set. After the
        // first question is dequeued 6 remain, and 6 < 6 is false; after the second, 5 remain and
        // the button shows.
        if (mFishPatternQueue.Count < mMaxPattern - 1)
        {
            mComponent.ButtonRestart.gameObject.SetActive(true);
        }
        else
        {
            mComponent.ButtonRestart.gameObject.SetActive(false);
        }
        mComponent.ButtonSkip.gameObject.SetActive(false);
    }

    private void onChoiceWrongEnd()
    {
        // Re-enables choices once the wrong-answer voice has finished.
        mGameStatus = EGameStatus.Idle;
    }
    private void onChoiceCorrectEnd()
    {
        doSuccess();
    }
    /// <summary>
    /// Swaps the game group for the success scene; the fish and bubble stay hidden until the
    /// quack's "start" sequence ends.
    /// </summary>
    private void doSuccess()
    {
        mGameStatus = EGameStatus.Success;
        mComponent.GameObjectGameGroup.SetActive(false);
        mComponent.GameObjectControlPanel.SetActive(false);
        if (mSuccessGroup != null)
        {
            mSuccessGroup.gameObject.SetActive(true);
            mSuccessGroup.AnimatorSuccessFish.gameObject.SetActive(false);
            mSuccessGroup.AnimatorSuccessBubble.gameObject.SetActive(false);

            mSuccessGroup.MovieClipQuackDefault.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
            mSuccessGroup.MovieClipQuackDefault.setSequence("start", true);
        }
        Singleton<AudioMgr>.Get.PlaySound("quack-slosh", "WhichFish/");
    }
    void onQuackDefaultClipStop(GAFInternal.Core.IGAFMovieClip clip)
    {
        var clipName = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        // Only the end of the one-shot "start" sequence advances the scene; other stops are
        // ignored.
        if (clipName == "start")
        {
            mSuccessGroup.MovieClipQuackDefault.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
            mSuccessGroup.MovieClipQuackDefault.setSequence("loop", true);
            // One random index picks both the voice line and the matching talk sequence.
            var rand = Random.Range(0, 3);
            var length = Singleton<AudioMgr>.Get.PlayVoice(SUCCESS_TALK[rand], "WhichFish/");
            Invoke("onQuackTalkEnd", length);
            mSuccessGroup.MovieClipQuackTalk.settings.targetFPS = 16;
            mSuccessGroup.MovieClipQuackTalk.stop();
            mSuccessGroup.MovieClipQuackTalk.setSequence(SUCCESS_TALK_CLIP[rand], true);

            mSuccessGroup.AnimatorSuccessFish.gameObject.SetActive(true);
            var sr = mSuccessGroup.AnimatorSuccessFish.GetComponent<SpriteRenderer>();
            // White has no case, so in that case the success fish keeps whatever color it already
            // had.
            switch (mNowPattern.TargetFish)
            {
                case UIFishComponent.EFishColor.DarkBlue:
                    sr.color = GameConst.DARKBLUE_LIGHT;
                    break;
                case UIFishComponent.EFishColor.DarkGreen:
                    sr.color = GameConst.DARKGREEN_LIGHT;
                    break;
                case UIFishComponent.EFishColor.LightBlue:
                    sr.color = GameConst.LIGHTBLUE_LIGHT;
                    break;
                case UIFishComponent.EFishColor.LightGreen:
                    sr.color = GameConst.LIGHTGREEN_LIGHT;
                    break;
                case UIFishComponent.EFishColor.Orange:
                    sr.color = GameConst.ORANGE_LIGHT;
                    break;
                case UIFishComponent.EFishColor.Purple:
                    sr.color = GameConst.PURPLE_LIGHT;
                    break;
                case UIFishComponent.EFishColor.Red:
                    sr.color = GameConst.RED_LIGHT;
                    break;
                case UIFishComponent.EFishColor.Yellow:
                    sr.color = GameConst.YELLOW_LIGHT;
                    break;
            }
            mSuccessGroup.AnimatorSuccessFish.CrossFade("fish_Walk", 0);
        }
    }
    private void onQuackTalkEnd()
    {
        // Runs after the talk voice's length: the fish switches to dancing and the bubble
        // animation starts.
        mSuccessGroup.AnimatorSuccessFish.CrossFade("fish_Dance", 0);
        mSuccessGroup.AnimatorSuccessBubble.gameObject.SetActive(true);
        mSuccessGroup.AnimatorSuccessBubble.CrossFade("popo2", 0);
        Singleton<AudioMgr>.Get.PlaySound("harpGlisMix", "WhichFish/");
    }

    /// <summary>
    /// Ends the celebration: it hides the fish and bubble, plays letPlayAgain, and then
    /// onLetsPlayAgain starts the next queued question.
    /// </summary>
    public void FishDanceEnd()
    {
        mSuccessGroup.AnimatorSuccessFish.gameObject.SetActive(false);
        mSuccessGroup.AnimatorSuccessBubble.gameObject.SetActive(false);
        var length = Singleton<AudioMgr>.Get.PlayVoice("letPlayAgain", "WhichFish/");
        Invoke("onLetsPlayAgain", length);
    }
    private void onLetsPlayAgain()
    {
        gameStart();
    }

    //UGUIEvent
    public void OnBack()
    {
        // Keeps this UI in UI2D.TempUI before hiding it and showing UIGames.
        Singleton<UI2D>.Get.TempUI = this;
        Visible = false;
        UIGames.Visible = true;
    }
    public void OnChoice(int index)
    {
        if (mGameStatus != EGameStatus.Idle)
        {
            return;
        }
        var fishComponent = mComponent.ButtonChoiceAy[index].GetComponent<UIFishButtonComponent>();
        // The button's stored color is compared with the answer, so the on-screen order of the
        // choices does not matter.
        if (fishComponent.FishColor == mNowPattern.TargetFish)
        {
            // Setting Success at once blocks further taps while the blank fish tweens to the
            // answer and the praise voice plays.
            mGameStatus = EGameStatus.Success;
            mFishComponentList[mLastFishIndex].FishColorTween(mNowPattern.TargetFish);
            var rand = Random.Range(0, 2);
            var length = Singleton<AudioMgr>.Get.PlayVoice(CHOICE_CORRECT[rand], "WhichFish/");
            Invoke("onChoiceCorrectEnd", length);
        }
        else
        {
            // SelectWrong blocks taps until onChoiceWrongEnd restores Idle after the voice.
            mGameStatus = EGameStatus.SelectWrong;
            var rand = Random.Range(0, 3);
            var length = Singleton<AudioMgr>.Get.PlayVoice(CHOICE_WRONG[rand], "WhichFish/");
            Invoke("onChoiceWrongEnd", length);
        }
    }

    public void OnRestart()
    {
        if (mGameStatus != EGameStatus.Idle)
        {
            return;
        }
        Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());
        // Clearing the queue makes gameStart build a fresh set of seven, so play restarts from the
        // first question.
        mFishPatternQueue.Clear();
        gameStart();
    }
}
