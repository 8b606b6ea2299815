/*
 * Runs a fish-counting minigame in three phases. First a walking intro plays on the ground. Then
 * comes an underwater round, where a random number of colored fish swim in and the player picks
 * the count from the answer buttons. A round answered right on the first try ends with a
 * celebration of jumping fish. Control moves almost entirely through callbacks: GAF clip stop
 * events, frame triggers, and Invoke calls timed to the length of each voice line, with
 * mGameStatus deciding which handlers act. The underwater prefabs load asynchronously after
 * InitComponent, so the intro waits on mIsUnderWaterLoadDone before touching them. Five rounds are
 * generated per play-through and consumed from the front of mTopicList; when it empties, the
 * result goes to UIFinish.
 */
using DG.Tweening;
using GAF.Core;
using GAFInternal.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFishSwish : UIBase<UIFishSwish>
{
    /// <summary>
    /// One round's question: FishQuantity fish, each with a color and one of the nine slot
    /// positions. Answer button i stands for Kind + i, so Kind is the lowest number offered.
    /// </summary>
    private struct TTopic
    {
        public int FishQuantity;
        public int Kind;
        public EFishColor[] Fish;
        public Vector3[] Positions;

        /// <summary>
        /// Kind starts at 1 and createTopic overwrites it; randomFishColor fills both arrays.
        /// Copies of the struct share the same arrays.
        /// </summary>
        public TTopic(int quantity)
        {
            this.FishQuantity = quantity;
            this.Kind = 1;
            this.Fish = new EFishColor[quantity];
            this.Positions = new Vector3[quantity];
        }
    }
    
    /// <summary>
    /// Phase of play. OnAnswer acts only in Answer, OnRestart is ignored in Intro, and
    /// onPeepAndChirpEnd ignores Game.
    /// </summary>
    private enum EGameStatus
    {
        Intro,
        Game,
        Answer,
        Success,
        Fail,
        Finish
    }

    /// <summary>
    /// Chooses which voice chain gameStartInit starts for the next round: Intro goes straight to
    /// the task prompt, while Success and Fail first play extra lines.
    /// </summary>
    private enum EGameInit
    {
        Intro,
        Success,
        Fail,
    }

    /// <summary>
    /// Member names double as GAF sequence names for the fish and jump clips, so renaming one
    /// breaks the animation lookup. none marks an unused slot and must stay last, since
    /// randomFishColor draws only from the members before it.
    /// </summary>
    private enum EFishColor
    {
        red,
        orange,
        green,
        blue,
        yellow,
        none
    }
    /// <summary>
    /// Number of slot positions in NINEFISH_POS; randomFishColor draws slot indices below it.
    /// </summary>
    private const int MAX_FISH = 9;

    private UIFishSwishComponent mComponent;
    private EGameStatus mGameStatus;
    private EGameInit mInitStatus;
    private GAFMovieClip mIntroFish;
    private GAFMovieClip mGAFMCQuackSwimming;
    private UIFishSwish_QuackSwimming mQuackSwimmingController;
    /// <summary>
    /// Set on the first wrong answer of a round. It keeps the round from scoring and routes it to
    /// the swim-away path and the Fail voice chain.
    /// </summary>
    private bool mIsWrongAnswer;
    /// <summary>
    /// Rounds answered right on the first try; reported to UIFinish, and when it is exactly 1 the
    /// celebration plays walk_out.
    /// </summary>
    private int mRightAnswerCount;
    /// <summary>
    /// One entry per pooled fish controller, at the same index: the color shown in that slot, or
    /// none when the slot is hidden. Rebuilt each round in onLetQuackKnowEnd and read by the swim
    /// and jump helpers.
    /// </summary>
    private List<EFishColor> mNineFishList = new List<EFishColor>();
    /// <summary>
    /// Remaining rounds; NowTopic always reads index 0 and doNextTopic removes it.
    /// </summary>
    private List<TTopic> mTopicList = new List<TTopic>();
    /// <summary>
    /// Pool of fish controllers; it only grows, and unused ones are deactivated per round.
    /// </summary>
    private List<UIFishSwish_FishController> mNineFishController = new List<UIFishSwish_FishController>();
    /// <summary>
    /// Jump clips for the celebration, matched by index to mNineFishList. createTopic caps a round
    /// at 7 fish, which equals the length of FISHJUMP_POS and FISHJUMP_SCALE.
    /// </summary>
    private List<GAFMovieClip> mFishJumpController = new List<GAFMovieClip>();
    private UIFishSwish_UnderWater mUnderWater;
    /// <summary>
    /// Prefab templates loaded in waitLoadUnderWater and cloned on demand by createFish and
    /// createFishJump.
    /// </summary>
    private GameObject mTempFish;
    private GameObject mTempFishJump;
    /// <summary>
    /// False until every prefab in waitLoadUnderWater is loaded; doPauseAll and onQuackDiveStop
    /// check it before touching underwater objects.
    /// </summary>
    private bool mIsUnderWaterLoadDone;

    /// <summary>
    /// OnAnswer picks one of these at random for a wrong answer.
    /// </summary>
    private static string[] FAIL_VOICE = new string[]{"fail_wasntright", "fail_tryagain"};
    /// <summary>
    /// Each row lists frames of a jump clip at which the yay, bounce and spring sounds fire, in
    /// that column order; createFishJump registers every row on each clip.
    /// </summary>
    private static int[,] FISH_VOICE_FRAME = new int[,] {
        {9,43,55},
        {73,107,119},
        {137,171,183},
        {201,235,247},
        {265,299,311}
    };
    /// <summary>
    /// The nine slot positions a fish may take, local to FishAll; indices run 0 to MAX_FISH - 1.
    /// </summary>
    private static Vector3[] NINEFISH_POS = new Vector3[]
    {
        new Vector3(147.65f, 124.85f), new Vector3(112.6f, 79.85f), new Vector3(182.65f, 79.85f),
        new Vector3(77.65f, 34.85f), new Vector3(147.65f, 34.85f), new Vector3(217.65f, 34.85f),
        new Vector3(113.65f, -10.15f), new Vector3(182.65f, -10.15f), new Vector3(147.65f, -55.15f)
    };
    /// <summary>
    /// Local position for jump clip i, used as given including z; seven entries, one per fish in
    /// the largest possible round.
    /// </summary>
    private static Vector3[] FISHJUMP_POS = new Vector3[]
    {
        new Vector3(153,177,1263),new Vector3(17,148,359),new Vector3(289,160,1449),new Vector3(-128,148,1090),
        new Vector3(140,148,731),new Vector3(442,136,545),new Vector3(-4,119,917)
    };

    /// <summary>
    /// Local scale for jump clip i; a negative x mirrors that clip.
    /// </summary>
    private static Vector3[] FISHJUMP_SCALE = new Vector3[]
    {
        new Vector3(-0.88f,0.88f,1),new Vector3(1.0307f,1.0307f,1),new Vector3(-0.83f,0.83f,1),
        new Vector3(0.8751f,0.8751f,1),new Vector3(1.0307f,1.0307f,1),new Vector3(-0.92f,0.92f,1),
        new Vector3(0.86f,0.86f,1)
    };

    private bool mIsGroundBGM;
    /// <summary>
    /// Every set restarts the music, even with the same value: true plays BGM1 for the ground
    /// scenes, false plays BGM2 for underwater.
    /// </summary>
    private bool IsGroundBGM
    {
        get
        {
            return mIsGroundBGM;
        }
        set
        {
            mIsGroundBGM = value;
            if (value == true)
                Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM1);
            else
                Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM2);
        }
    }

    /// <summary>
    /// Current round. Throws if mTopicList is empty, so it is read only between createTopic and the
    /// last doNextTopic. Returns a struct copy whose arrays are shared.
    /// </summary>
    private TTopic NowTopic
    {
        get
        {
            return mTopicList[0];
        }
    }

    /// <summary>
    /// Wires input and animation events once. The underwater load started at the end runs in the
    /// background, so OnShow can begin the intro before it finishes.
    /// </summary>
    protected override void InitComponent()
    {
        mComponent = GetComponent<UIFishSwishComponent>();
        mComponent.ButtonBack.SetCallback(OnBack);
        mComponent.ButtonRestart.SetCallback(OnRestart);
        mComponent.ButtonBack.gameObject.SetActive(!Platform.IsAndroidTV);

        for (int i = 0; i < mComponent.ButtonAnswers.Length; i++)
        {
            int index = i;
            // The callback binds by method name, so OnAnswer must keep that name; index becomes
            // the offset added to Kind.
            mComponent.ButtonAnswers[index].SetCallback(this, "OnAnswer", index);
        }

        mComponent.GAFMCQuackWalking.on_stop_play += onQuackDiveStop;
        mComponent.GAFMCPeep_Chirp.on_stop_play += onPeepAndChirpEnd;
        // Both frame triggers call doNineFishJump, which sets the sequence of every jump clip
        // again.
        mComponent.GAFMCPeep_Chirp.addTrigger(onMakeFishJump, 16);
        mComponent.GAFMCPeep_Chirp.addTrigger(onMakeFishJump, 85);

        StartCoroutine(waitLoadUnderWater());
    }

    /// <summary>
    /// Loads the underwater scene one prefab at a time, yielding on each request. The order
    /// matters: QuackSwimming is parented under the UnderWater instance and 6Fish under its
    /// TransformIntro, so both need that instance first.
    /// </summary>
    private IEnumerator waitLoadUnderWater()
    {
        mIsUnderWaterLoadDone = false;
        ResourceRequest underWaterRequest = Resources.LoadAsync("Prefab/UI/Sub/FishSwish/UnderWater");
        yield return underWaterRequest;

        GameObject objUnderWater = Instantiate(underWaterRequest.asset) as GameObject;
        objUnderWater.name = "UnderWater";
        objUnderWater.transform.SetParent(transform);
        objUnderWater.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
        objUnderWater.transform.localPosition = new Vector3(264.0f, -107.0f);
        mUnderWater = objUnderWater.GetComponent<UIFishSwish_UnderWater>();
        // Stays hidden until doQuackStartIntro or the Game phase activates it.
        objUnderWater.SetActive(false);

        ResourceRequest quackSwimRequest = Resources.LoadAsync("Prefab/UI/Sub/FishSwish/QuackSwimming");
        yield return quackSwimRequest;

        GameObject objQuackSwim = Instantiate(quackSwimRequest.asset) as GameObject;
        objQuackSwim.name = "QuackSwimming";
        objQuackSwim.transform.SetParent(objUnderWater.transform);
        objQuackSwim.transform.localScale = Vector3.one;
        objQuackSwim.transform.localPosition = new Vector3(-73, 36.33334f);
        mGAFMCQuackSwimming = objQuackSwim.GetComponent<GAFMovieClip>();
        mQuackSwimmingController = objQuackSwim.GetComponent<UIFishSwish_QuackSwimming>();

        ResourceRequest sixFishRequest = Resources.LoadAsync("Prefab/UI/Sub/FishSwish/6Fish");
        yield return sixFishRequest;
        
        GameObject objSixFish = Instantiate(sixFishRequest.asset) as GameObject;
        objSixFish.name = "6Fish";
        objSixFish.transform.SetParent(mUnderWater.TransformIntro);
        objSixFish.transform.localScale = Vector3.one;
        objSixFish.transform.localPosition = new Vector3(-88.66667f, 36.33334f);
        mIntroFish = objSixFish.GetComponent<GAFMovieClip>();
        // The end of the intro fish clip starts the first counting round.
        mIntroFish.on_stop_play += onIntroFishStop;

        ResourceRequest oneFishRequest = Resources.LoadAsync("Prefab/UI/Sub/FishSwish/OneFish");
        yield return oneFishRequest;
        // Kept as a template; createFish instantiates it.
        mTempFish = oneFishRequest.asset as GameObject;

        ResourceRequest oneFishJumpRequest = Resources.LoadAsync("Prefab/UI/Sub/FishSwish/OneFishJump");
        yield return oneFishJumpRequest;
        mTempFishJump = oneFishJumpRequest.asset as GameObject;
        // Set last, so true means every field above has been assigned.
        mIsUnderWaterLoadDone = true;
    }

    /// <summary>
    /// Each show restarts from the intro with a zero score. mTopicList is not cleared, so reopening
    /// after OnBack continues with the rounds left in it once the intro reaches Game.
    /// </summary>
    protected override void OnShow()
    {
        mGameStatus = EGameStatus.Intro;
        mInitStatus = EGameInit.Intro;
        mRightAnswerCount = 0;
        init();
    }

    /// <summary>
    /// Pooled fish and jump clips are destroyed explicitly, then the underwater root that holds the
    /// fish pool and the quack clip.
    /// </summary>
    protected override void Destroy()
    {
        for (int i = 0; i < mNineFishController.Count; i++)
        {
            GameObject childObj = mNineFishController[i].gameObject;
            Destroy(childObj);
        }

        for (int i = 0; i < mFishJumpController.Count; i++)
        {
            GameObject childObj = mFishJumpController[i].gameObject;
            Destroy(childObj);
        }

        if (mUnderWater != null)
            Destroy(mUnderWater.gameObject);

        base.Destroy();
    }

    #region "Invoke&Coroutine"
    /// <summary>
    /// Invoke schedules by method name, so each string passed in must match a method here exactly.
    /// If that name is already pending, the request is dropped and the first delay stands.
    /// </summary>
    private void startInvoke(string name, float time)
    {
        if (IsInvoking(name) == true)
            return;
        Invoke(name, time);
    }

    private void startInvokeRepeat(string name, float delay, float rate)
    {
        if (IsInvoking(name) == true)
            return;
        InvokeRepeating(name, delay, rate);
    }

    private void stopInvoke(string name)
    {
        if (IsInvoking(name) == false)
            return;
        CancelInvoke(name);
    }

    private void stopAllInvoke()
    {
        CancelInvoke();
    }
    #endregion "Invoke&Coroutine"

    #region "Create"
    /// <summary>
    /// Sets up the scene for mGameStatus; only Intro, Game and Success have setup here.
    /// </summary>
    private void init()
    {
        switch (mGameStatus)
        {
            case EGameStatus.Intro:
                IsGroundBGM = true;
                mComponent.AnswerGroup.SetActive(false);
                mComponent.Ground.SetActive(true);
                mComponent.GAFMCPeep_Chirp.gameObject.SetActive(false);
                mComponent.ButtonRestart.gameObject.SetActive(false);
                mComponent.ButtonSkip.gameObject.SetActive(false);
                mComponent.GAFMCQuackWalking.gameObject.SetActive(true);
                // Frame triggers drive the intro sounds: a splash at 81, the greeting voice at
                // 101, and the dive splash at 126. The clip's stop is handled by onQuackDiveStop.
                mComponent.GAFMCQuackWalking.addTrigger(onIntroQuackJumpWater, 81);
                mComponent.GAFMCQuackWalking.addTrigger(onIntroHiQuack, 101);
                mComponent.GAFMCQuackWalking.addTrigger(onIntroQuackDive, 126);
                Singleton<AudioMgr>.Get.PlayVoice("QuackSing", "FishSwish/");
                break;
            case EGameStatus.Game:
                IsGroundBGM = false;
                mIsWrongAnswer = false;
                mComponent.AnswerGroup.SetActive(true);
                mComponent.Ground.SetActive(false);
                mUnderWater.gameObject.SetActive(true);
                mComponent.GAFMCPeep_Chirp.gameObject.SetActive(false);
                mComponent.GAFMCQuackWalking.gameObject.SetActive(false);
                mComponent.ButtonSkip.gameObject.SetActive(false);
                // Rounds are generated only when none remain: on the first entry and after
                // OnRestart clears the list. Later rounds keep the list and read index 0.
                if (mTopicList.Count == 0)
                {
                    createTopic();
                }
                setAnswerButton();
                gameStartInit();
                break;
            case EGameStatus.Success:
                IsGroundBGM = true;
                mComponent.AnswerGroup.SetActive(false);
                mComponent.Ground.SetActive(true);
                mUnderWater.gameObject.SetActive(false);
                mComponent.GAFMCPeep_Chirp.gameObject.SetActive(true);
                mComponent.FishJumpGroup.SetActive(true);
                mComponent.GAFMCQuackWalking.gameObject.SetActive(false);
                doPeepAndChirp();
                break;
        }
    }

    /// <summary>
    /// Starts a voice chain, and each branch ends in onTellQuackEnd. For example, Success plays
    /// intro_morefish, then letsplayagain, then intro_tellquack.
    /// </summary>
    private void gameStartInit()
    {
        switch (mInitStatus)
        {
            case EGameInit.Intro:
                doTellQuackVoice();
                break;
            case EGameInit.Success:
                doMoreFishVoice();
                break;
            case EGameInit.Fail:
                doLetsPlayAgainVoice();
                break;
        }
    }
    #endregion "Create"

    #region "Voice"
    private void doTellQuackVoice()
    {
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("intro_tellquack", "FishSwish/");
        // The delay equals the clip length that PlayVoice returns, so the next step starts as this
        // line ends.
        startInvoke("onTellQuackEnd", voiceTime);
    }

    private void doMoreFishVoice()
    {
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("intro_morefish", "FishSwish/");
        startInvoke("doLetsPlayAgainVoice", voiceTime);
    }

    private void doLetsPlayAgainVoice()
    {
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("letsplayagain", "FishSwish/");
        startInvoke("doTellQuackVoice", voiceTime);
    }
    #endregion "Voice"

    /// <summary>
    /// Registers the swim clip's triggers and stop handlers before doQuackStartIntro starts its
    /// intro sequence. Both stop handlers receive every stop and filter by sequence name.
    /// </summary>
    private void loadQuackSwimming()
    {
        if (mGAFMCQuackSwimming == null)
            return;
        mGAFMCQuackSwimming.addTrigger(onIntroFishSound, 17);
        mGAFMCQuackSwimming.addTrigger(onIntroFishSound, 43);
        mGAFMCQuackSwimming.on_stop_play += onQuackWaterIntroStop;
        mGAFMCQuackSwimming.on_stop_play += onQuackLoopEnd;
        mQuackSwimmingController.MCQuackBalloon.on_stop_play += onQuackBalloonEnd;
        mQuackSwimmingController.Init();
    }

    #region "CreateTopic"
    /// <summary>
    /// Builds five rounds of rising difficulty. Round i gets Random.Range(1 + i, 4 + i) fish; the
    /// int form excludes the upper bound, so the count lies in Kind..Kind+2, the three numbers the
    /// task voice names. For example, i = 4 gives Kind 5 and 5, 6 or 7 fish.
    /// </summary>
    private void createTopic()
    {
        mTopicList.Clear();
        mRightAnswerCount = 0;
        int number = 1;

        for (int i = 0, max = 5; i < max; i++)
        {
            number = UnityEngine.Random.Range(1 + i, 4 + i);
            TTopic tempTopic = new TTopic(number);
            tempTopic = randomFishColor(tempTopic);
            tempTopic.Kind = i + 1;
            mTopicList.Add(tempTopic);
        }
    }

    /// <summary>
    /// Grows the fish pool to at least number controllers and never shrinks it; for example, pool 3
    /// and number 5 adds two. New fish start at FishAll's origin, mirrored on x, and report clip
    /// ends to onNineFishEnd.
    /// </summary>
    private void createFish(int number)
    {
        if (mNineFishController.Count >= number)
            return;
        for (int i = number - mNineFishController.Count,j = 0; j < i; j++)
        {
            GameObject childObj = GameObject.Instantiate(mTempFish);
            childObj.transform.SetParent(mUnderWater.FishAll.transform);
            childObj.transform.localPosition = Vector3.zero;
            childObj.transform.localScale = new Vector3(-1,1,1);
            UIFishSwish_FishController childController = childObj.GetComponent<UIFishSwish_FishController>();
            childController.GAFMCFishMain.on_stop_play += onNineFishEnd;
            mNineFishController.Add(childController);
        }
    }

    /// <summary>
    /// Same growth rule as createFish for the jump clips; for example, pool 4 and quantity 6 adds
    /// two. Every clip, old and new, is then placed by index from FISHJUMP_POS and FISHJUMP_SCALE,
    /// so the index must stay below seven.
    /// </summary>
    private void createFishJump(int number)
    {
        if (mFishJumpController.Count >= number)
            return;
        for (int i = number - mFishJumpController.Count, j = 0; j < i; j++)
        {
            GameObject childObj = GameObject.Instantiate(mTempFishJump);
            childObj.transform.SetParent(mComponent.FishJumpGroup.transform);
            GAFMovieClip gafMC = childObj.GetComponent<GAFMovieClip>();
            for (int k = 0; k < FISH_VOICE_FRAME.GetLength(0); k++)
            {
                gafMC.addTrigger(onFishYay, (uint)FISH_VOICE_FRAME[k,0]);
                gafMC.addTrigger(onFishBounce, (uint)FISH_VOICE_FRAME[k, 1]);
                gafMC.addTrigger(onFishSpring, (uint)FISH_VOICE_FRAME[k, 2]);
            }

            mFishJumpController.Add(gafMC);
        }
        for (int i = 0; i < mFishJumpController.Count; i++)
        {
            mFishJumpController[i].transform.localPosition = FISHJUMP_POS[i];
            mFishJumpController[i].transform.localScale = FISHJUMP_SCALE[i];
        }
    }
    #endregion "CreateTopic"

    /// <summary>
    /// Label i shows Kind + i, the same value OnAnswer compares; for example, Kind 3 labels the
    /// first three buttons 3, 4 and 5.
    /// </summary>
    private void setAnswerButton()
    {
        mComponent.AnswerGroup.SetActive(true);
        for (int i = 0; i < mComponent.ButtonAnswers.Length; i++)
        {
            mComponent.ButtonAnswers[i].SetLabel((NowTopic.Kind + i).ToString());
        }
    }

    /// <summary>
    /// Takes FishQuantity slot indices below MAX_FISH from RandomUtil.MultiRandom, and for each
    /// fish a color and the matching NINEFISH_POS entry. It fills the topic's arrays in place and
    /// returns the struct.
    /// </summary>
    private TTopic randomFishColor(TTopic topic)
    {
        List<int> random = RandomUtil.MultiRandom(0, MAX_FISH, topic.FishQuantity);
        // Length - 1 leaves out none, giving 5 colors.
        int fishColorSize = Enum.GetValues(typeof(EFishColor)).Length - 1;
        for (int i = 0; i < topic.FishQuantity; i++)
        {
            topic.Fish[i] = RandomUtil.RandomEnum<EFishColor>(fishColorSize);
            topic.Positions[i] = NINEFISH_POS[random[i]];
        }
        return topic;
    }

    #region "EventHandler"

    private void onIntroQuackJumpWater(GAFBaseClip baseClip)
    {
        Singleton<AudioMgr>.Get.PlaySound("sfx_splash_quicker", "FishSwish/");
    }

    private void onIntroHiQuack(GAFBaseClip baseClip)
    {
        Singleton<AudioMgr>.Get.StopVoice();
        Singleton<AudioMgr>.Get.PlayVoice("intro_hiquack", "FishSwish/");
    }

    private void onIntroQuackDive(GAFBaseClip baseClip)
    {
        Singleton<AudioMgr>.Get.PlaySound("sfx_splash_quick", "FishSwish/");
    }

    /// <summary>
    /// Until the underwater prefabs have loaded, the walking clip and song replay, so the intro
    /// waits instead of diving into a scene that does not exist yet.
    /// </summary>
    private void onQuackDiveStop(IGAFMovieClip clip)
    {
        if (mIsUnderWaterLoadDone == true)
            doQuackStartIntro();
        else
        {
            mComponent.GAFMCQuackWalking.setDefaultSequence(true);
            Singleton<AudioMgr>.Get.PlayVoice("QuackSing", "FishSwish/");
        }
    }

    /// <summary>
    /// FishAll stays off during the intro; onLetQuackKnowEnd turns it on when the round's fish
    /// appear.
    /// </summary>
    private void doQuackStartIntro()
    {
        mComponent.Ground.SetActive(false);
        mUnderWater.gameObject.SetActive(true);
        mUnderWater.FishAll.SetActive(false);
        mComponent.ButtonSkip.gameObject.SetActive(false);
        IsGroundBGM = false;
        loadQuackSwimming();
        mGAFMCQuackSwimming.setSequence("intro", true);
        Singleton<AudioMgr>.Get.PlayVoice("intro_balloonrides", "FishSwish/");
    }

    private void onIntroFishSound(GAFBaseClip baseClip)
    {
        Singleton<AudioMgr>.Get.PlaySound("sfx_fish_swim2", "FishSwish/");
    }

    /// <summary>
    /// Setting Game and calling init starts round one with the Intro voice chain that OnShow set.
    /// </summary>
    private void onIntroFishStop(IGAFMovieClip clip)
    {
        mGameStatus = EGameStatus.Game;
        init();
    }

    /// <summary>
    /// Both the opening dive and the swim back out after a late right answer end in the quack
    /// waiting loop.
    /// </summary>
    private void onQuackWaterIntroStop(IGAFMovieClip clip)
    {
        string sequenceName = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (sequenceName == "intro")
        {
            mGAFMCQuackSwimming.setSequence("quack_loop_start", true);
        }
        else if (sequenceName == "swim_back_out")
        {
            mGAFMCQuackSwimming.setSequence("quack_loop_start", true);
        }
    }

    /// <summary>
    /// For example, Kind 3 plays task_letquackknow_345, naming the three numbers on offer.
    /// </summary>
    private void onTellQuackEnd()
    {
        int number = NowTopic.Kind;
        string voiceName = string.Format("task_letquackknow_{0}{1}{2}", number, number + 1, number + 2);
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice(voiceName, "FishSwish/");
        startInvoke("onLetQuackKnowEnd", voiceTime);
    }

    /// <summary>
    /// Plays quack_loop_end, whose stop in onQuackLoopEnd opens answering, and lays out this
    /// round's fish. Every pooled fish is hidden and mNineFishList reset to none first. Then the
    /// first FishQuantity fish get their color, swim_across and slot position, with z = (j + 1) *
    /// 10, for example 10, 20 and 30 for three fish.
    /// </summary>
    private void onLetQuackKnowEnd()
    {
        // onSloshQuick removes this trigger after it fires, so the sound plays once per round.
        mGAFMCQuackSwimming.addTrigger(onSloshQuick, 112);
        mGAFMCQuackSwimming.stop();
        mGAFMCQuackSwimming.setSequence("quack_loop_end", true);
        mUnderWater.FishAll.SetActive(true);
        mNineFishList.Clear();
        createFish(NowTopic.FishQuantity);
        for (int i = 0; i < mNineFishController.Count; i++)
        {
            mNineFishController[i].gameObject.SetActive(false);
            mNineFishList.Add(EFishColor.none);
        }
        int j = 0;
        while (j < NowTopic.FishQuantity)
        {
            mNineFishController[j].gameObject.SetActive(true);
            mNineFishController[j].GAFMCProfile.setSequence(NowTopic.Fish[j].ToString(), true);
            mNineFishController[j].GAFMCFront.setSequence(NowTopic.Fish[j].ToString(), true);
            mNineFishController[j].GAFMCSurface.setSequence(NowTopic.Fish[j].ToString(), true);
            mNineFishController[j].GAFMCFishMain.setSequence("swim_across", true);
            mNineFishController[j].transform.localPosition = new Vector3(NowTopic.Positions[j].x, NowTopic.Positions[j].y, (j + 1) * 10);
            mNineFishList[j] = NowTopic.Fish[j];
            j++;
        }
    }

    private void onSloshQuick(GAFBaseClip baseClip)
    {
        Singleton<AudioMgr>.Get.PlaySound("sfx_slosh_quick", "FishSwish/");
        mGAFMCQuackSwimming.removeTrigger(onSloshQuick, 112);
    }

    private void onMakeFishJump(GAFBaseClip clip)
    {
        doNineFishJump();
    }

    /// <summary>
    /// Shares the stop event with onQuackWaterIntroStop, and each acts only on its own sequence
    /// names. After quack_loop_end the question plays and OnAnswer starts accepting input.
    /// </summary>
    private void onQuackLoopEnd(IGAFMovieClip clip)
    {
        string sequenceName = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (sequenceName == "quack_loop_end")
        {
            Singleton<AudioMgr>.Get.PlayVoice("game_howmany", "FishSwish/");
            mGAFMCQuackSwimming.gameObject.SetActive(false);
            mGameStatus = EGameStatus.Answer;
        }
        else if (sequenceName == "quack_balloon_pan")
        {
            mQuackSwimmingController.DoQuackBalloon();
        }
    }

    /// <summary>
    /// The end of the balloon ride is the only path into Success, and it is reached only from a
    /// round answered right on the first try.
    /// </summary>
    private void onQuackBalloonEnd(IGAFMovieClip clip)
    {
        mGameStatus = EGameStatus.Success;
        init();
    }

    /// <summary>
    /// Ignored in Game status, which doNextTopic and OnRestart both set, so a stop arriving after
    /// either does not drop another topic.
    /// </summary>
    private void onPeepAndChirpEnd(IGAFMovieClip clip)
    {
        if (mGameStatus == EGameStatus.Game)
            return;
        doNineFishJump_Hide();
        mGAFMCQuackSwimming.setSequence("quack_loop_start", true);
        doNextTopic();
    }
    #endregion "EventHandler"

    #region "Procedure"

    /// <summary>
    /// Removes the finished round and picks the next voice chain from mIsWrongAnswer, then undoes
    /// the background slide from onSuccessVoiceEnd. With no rounds left, the quack is hidden and
    /// UIFinish gets the restart and back handlers plus the right count (0 to 5); otherwise init
    /// starts the next round.
    /// </summary>
    private void doNextTopic()
    {
        mGameStatus = EGameStatus.Game;
        if (mIsWrongAnswer == true)
        {
            mInitStatus = EGameInit.Fail;
        }
        else
        {
            mInitStatus = EGameInit.Success;
        }

        mTopicList.RemoveAt(0);
        mUnderWater.TransformUnderWaterBG.localPosition = Vector3.zero;
        if (mTopicList.Count == 0)
        {
            mGAFMCQuackSwimming.gameObject.SetActive(false);
            UIFinish.Get.SetFinishData(this.OnRestart, this.OnBack, mRightAnswerCount, false);
        }
        else
            init();
    }

    /// <summary>
    /// Repeats the question after every wrong answer, but only the first one marks the round wrong
    /// and sends the fish back. Status stays Answer, so the player can try again.
    /// </summary>
    private void onFailTryAgainEnd()
    {
        Singleton<AudioMgr>.Get.PlayVoice("game_howmany", "FishSwish/");
        if (mIsWrongAnswer == false)
        {
            mIsWrongAnswer = true;
            doNineFishSwimBack();
        }
    }

    /// <summary>
    /// A round first answered wrong still ends here but scores nothing: its fish swim away, the
    /// quack returns, and onSuccessVoiceEnd then skips the celebration.
    /// </summary>
    private void onSuccessAEnd()
    {
        mComponent.AnswerGroup.SetActive(false);
        if (mIsWrongAnswer == false)
        {
            ++mRightAnswerCount;
            doNineFishSwimBack();
        }
        else
        {
            doNineFishSwimAway();
            mGAFMCQuackSwimming.gameObject.SetActive(true);
            mGAFMCQuackSwimming.setSequence("swim_back_out", true);
        }
        // For example, 4 fish plays success_b_4.
        string voiceName = string.Format("success_b_{0}", NowTopic.FishQuantity);
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice(voiceName, "FishSwish/");
        startInvoke("onSuccessVoiceEnd", voiceTime);

        // Readies one jump clip per fish for the celebration.
        createFishJump(NowTopic.FishQuantity);
    }

    /// <summary>
    /// Clean rounds slide the background 160 units left over 3 seconds before the balloon scene;
    /// wrong rounds go straight to the next topic.
    /// </summary>
    private void onSuccessVoiceEnd()
    {
        if (mIsWrongAnswer == false)
            mUnderWater.TransformUnderWaterBG.DOLocalMoveX(-160, 3.0f).OnComplete(() => { onUnderWaterBGMoveEnd(); });
        else
            doNextTopic();
    }

    /// <summary>
    /// Restarts the quack and the fish into the balloon sequences, with the balloon count set from
    /// FishQuantity. The end of quack_balloon_pan reaches DoQuackBalloon through onQuackLoopEnd.
    /// </summary>
    private void onUnderWaterBGMoveEnd()
    {
        mGAFMCQuackSwimming.gameObject.SetActive(true);
        mGAFMCQuackSwimming.stop();
        mQuackSwimmingController.InitQuackBalloonSequence();
        mGAFMCQuackSwimming.setSequence("quack_balloon_pan", true);
        mQuackSwimmingController.SetBalloons(NowTopic.FishQuantity);
        mGAFMCQuackSwimming.reload();
        doNineFishSurface();
    }

    /// <summary>
    /// After swim_back the fish continue into fish_bg_pan; reload exists on GAFMovieClip, hence the
    /// cast. A fish reaching the end of wait hides the whole FishAll group.
    /// </summary>
    private void onNineFishEnd(IGAFMovieClip clip)
    {
        string sequenceName = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());

        if (sequenceName == "swim_back")
        {
            clip.setSequence("fish_bg_pan", true);
            GAFMovieClip movieClip = (GAFMovieClip)clip;
            movieClip.reload();
        }

        else if (sequenceName == "wait")
        {
            mUnderWater.FishAll.SetActive(false);
        }
    }

    private void onFishYay(GAFBaseClip baseClip)
    {
        // The int form of Random.Range excludes 6, so this picks one of fishyay1 to fishyay5.
        int number = UnityEngine.Random.Range(1, 6);
        string clipName = string.Format("fishyay{0}", number);
        Singleton<AudioMgr>.Get.PlaySound(clipName, "FishSwish/");
    }

    private void onFishBounce(GAFBaseClip baseClip)
    {
        Singleton<AudioMgr>.Get.PlaySound("sfx_ride_bounce", "FishSwish/");
    }

    private void onFishSpring(GAFBaseClip baseClip)
    {
        Singleton<AudioMgr>.Get.PlaySound("sfx_ride_spring", "FishSwish/");
    }

    #endregion "Procedure"

    #region "Color"

    /// <summary>
    /// Only slots holding a fish are sent back; none entries skip hidden controllers.
    /// </summary>
    private void doNineFishSwimBack()
    {
        for (int i = 0; i < mNineFishController.Count; i++)
        {
            if (mNineFishList[i] == EFishColor.none)
                continue;
            mNineFishController[i].GAFMCFishMain.setSequence("swim_back", true);
        }
    }

    private void doNineFishSwimAway()
    {
        for (int i = 0; i < mNineFishController.Count; i++)
        {
            if (mNineFishList[i] == EFishColor.none)
                continue;
            mNineFishController[i].GAFMCFishMain.setSequence("swim_away", true);
            mNineFishController[i].GAFMCFishMain.reload();
        }
    }

    private void doNineFishSurface()
    {
        for (int i = 0; i < mNineFishController.Count; i++)
        {
            if (mNineFishList[i] == EFishColor.none)
                continue;
            mNineFishController[i].GAFMCFishMain.setSequence("fish_surface", true);
            mNineFishController[i].GAFMCFishMain.reload();
        }
    }

    private void doNineFishPause()
    {
        for (int i = 0; i < mNineFishController.Count; i++)
        {
            mNineFishController[i].GAFMCFishMain.pause();
        }
    }

    /// <summary>
    /// Jump clip i copies fish slot i: it hides for none, and otherwise plays the color name as its
    /// sequence, so a green fish plays "green". Index i stays within mNineFishList because the fish
    /// pool grows every round, while jump clips grow only after a right answer to the same round.
    /// </summary>
    private void doNineFishJump()
    {
        mComponent.FishJumpGroup.SetActive(true);
        for (int i = 0; i < mFishJumpController.Count; i++)
        {
            if (mNineFishList[i] == EFishColor.none)
            {
                mFishJumpController[i].setSequence("hide", true);
            }
            else
            {
                mFishJumpController[i].setSequence(mNineFishList[i].ToString(), true);
            }
        }
    }

    /// <summary>
    /// With no jump clips this only deactivates the group.
    /// </summary>
    private void doNineFishJump_Hide()
    {
        for (int i = 0; i < mFishJumpController.Count; i++)
        {
            mFishJumpController[i].setSequence("hide", true);
        }
        mComponent.FishJumpGroup.SetActive(false);
    }

    #endregion "Color"

    /// <summary>
    /// walk_out plays only when mRightAnswerCount is exactly 1; later clean rounds use watch_fish.
    /// </summary>
    private void doPeepAndChirp()
    {
        mComponent.GAFMCPeep_Chirp.internalFrameNumber = 0;
        if (mRightAnswerCount == 1)
        {
            mComponent.GAFMCPeep_Chirp.setSequence("walk_out", true);
        }
        else
        {
            mComponent.GAFMCPeep_Chirp.setSequence("watch_fish", true);
        }
    }

    /// <summary>
    /// Clips are paused, the background slide stopped, pending invokes cancelled and voice stopped,
    /// so no queued step fires after leaving or restarting. The under-water clips and objects are
    /// touched only once their prefabs have loaded; back may be pressed before.
    /// </summary>
    private void doPauseAll()
    {
        mComponent.GAFMCQuackWalking.pause();
        if (mIsUnderWaterLoadDone == true)
        {
            mIntroFish.pause();
            mGAFMCQuackSwimming.pause();
            mQuackSwimmingController.MCQuackBalloon.pause();
        }
        mComponent.GAFMCPeep_Chirp.pause();
        stopAllInvoke();
        if (mIsUnderWaterLoadDone == true)
        {
            mUnderWater.TransformUnderWaterBG.DOKill();
            doNineFishPause();
            mUnderWater.FishAll.SetActive(false);
        }
        doNineFishJump_Hide();

        Singleton<AudioMgr>.Get.StopVoice();
    }

    #region "InputEvent"
    /// <summary>
    /// Button index maps to the number Kind + index; for example, Kind 2 and index 1 means 3.
    /// StopVoice cuts the question so the response is heard at once. A wrong answer also shows the
    /// restart button.
    /// </summary>
    public void OnAnswer(int index)
    {
        if (mGameStatus != EGameStatus.Answer)
            return;

        int answer = NowTopic.Kind + index;
        float voiceTime = 0;
        Singleton<AudioMgr>.Get.StopVoice();
        if (NowTopic.FishQuantity == answer)
        {
            voiceTime = Singleton<AudioMgr>.Get.PlayVoice("success_a", "FishSwish/");
            startInvoke("onSuccessAEnd", voiceTime);
        }
        else
        {
            mComponent.ButtonRestart.gameObject.SetActive(true);
            int failNext = UnityEngine.Random.Range(0,FAIL_VOICE.Length);
            voiceTime = Singleton<AudioMgr>.Get.PlayVoice(FAIL_VOICE[failNext], "FishSwish/");
            startInvoke("onFailTryAgainEnd", voiceTime);
        }
    }

    /// <summary>
    /// Pauses everything first, so no pending step runs while hidden, then stores this screen in
    /// UI2D.TempUI and switches to the games menu.
    /// </summary>
    public void OnBack()
    {
        doPauseAll();
        Singleton<UI2D>.Get.TempUI = this;
        UIFishSwish.Visible = false;
        UIGames.Visible = true;
    }

    /// <summary>
    /// Ignored during Intro, when the underwater objects used below may not be loaded yet. Clearing
    /// mTopicList makes init generate five new rounds and reset the score, after the background and
    /// the quack loop are put back to their starting state.
    /// </summary>
    public void OnRestart()
    {
        if (mGameStatus == EGameStatus.Intro)
            return;
        doPauseAll();
        Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());
        mComponent.ButtonRestart.gameObject.SetActive(false);
        mGAFMCQuackSwimming.gameObject.SetActive(true);
        mGAFMCQuackSwimming.setSequence("quack_loop_start", true);
        mUnderWater.TransformUnderWaterBG.localPosition = Vector3.zero;
        mTopicList.Clear();
        mGameStatus = EGameStatus.Game;
        init();
    }


    #endregion "InputEvent"
}
