/*
 * Runs a picture-ordering mini-game: after an intro voice the player picks one of seven topics,
 * then drags that topic's 4 or 6 pictures into numbered drop slots. Control moves mostly through
 * timed callbacks: Invoke after voice lengths, AudioMgr voice-list callbacks, GAF clip stop
 * events, and an arrow animation event forwarded by UIRoundAndRoundCircleAni. GameStatus gates
 * input. Topic buttons work only in List and Skip only in Intro, and Back during a topic returns
 * to the intro instead of leaving. initGame builds a rotated slot layout and arrow queues, which
 * OnArrowInEnd and playArrowOut consume. CheckGameComplete scores the board, sends wrong pictures
 * back, and either narrates the finished cycle or restarts the idle prompt timer.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using GAFInternal.Core;

public class UIRoundAndRound : UIBase<UIRoundAndRound> {
    /// <summary>
    /// Picked by Random.Range(0, 3) in CheckGameComplete, whose exclusive upper bound reaches
    /// exactly these three entries.
    /// </summary>
    private static string[] FAIL_VOICES = {"cycle_fail_keeptrying", "cycle_fail_nearlydone", "cycle_fail_notquite" };
    /// <summary>
    /// Picture counts for the two layouts; they are also the keys of mDropPosition and choose
    /// between the Four and Six arrow animation names.
    /// </summary>
    private const int FOUR_CIRCLE = 4;
    private const int SIX_CIRCLE = 6;
    /// <summary>
    /// Seconds without a check before onNonResponseTimer plays a prompt; the timer re-arms itself,
    /// so prompts repeat at this interval until StopNonResponseTimer or CancelInvoke.
    /// </summary>
    private const float NONRESPONSE_TIMER = 18.0f;
    private const string PATH_SUB_RARBUTTON = "Prefab/UI/Sub/RoundAndRoundButton";
    private const string RIGHT_ORDER = "cycle_success_allpictures";
    /// <summary>
    /// Formatted with the number of correctly placed pictures, e.g. 2 gives "cycle_fail_2right".
    /// </summary>
    private const string FAIL_RIGHT_NUM = "cycle_fail_{0}right";
    /// <summary>
    /// {0} is the lower-cased topic name; {1} is 0 for the clip queued on full success and 1 to
    /// PicQuality for the per-slot clips in onWaitSuccessVoice.
    /// </summary>
    private const string RIGHT_CYCLE = "cycle_win_3_{0}cycle_{1}";
    private const string NONRESPONSE_VOICE = "cycle_pause_{0}";
    /// <summary>
    /// Must equal the method name onNonResponseTimer, because Invoke, IsInvoking and CancelInvoke
    /// look the method up by this string.
    /// </summary>
    private const string NONRESPONSE_FUN_NAME = "onNonResponseTimer";

    /// <summary>
    /// Picked by Random.Range(0, 4), so all four entries are reachable.
    /// </summary>
    private static string[] SUCCESS_VOICES = { "cycle_success_goodwork", "cycle_success_hooray", "cycle_success_nicejob", "cycle_success_youdidit" };
    /// <summary>
    /// WaitVoice lasts through the fail narration; onWaitFailVoice sets Game again once that voice
    /// list is done.
    /// </summary>
    public enum EGameStatus
    {
        Intro = 0,
        List,
        Game,
        WaitVoice
    }
    private UIRoundAndRoundComponent mComponent;
    private GameObject mSubButton;
    private TRoundAndRoundData mTopic;
    /// <summary>
    /// Arrow-in queue: onPlayItemIntroAction plays its head, and each OnArrowInEnd animation event
    /// plays the next one.
    /// </summary>
    private List<int> mArrowInOrder = new List<int>();
    /// <summary>
    /// Arrow-out queue in the same order as mArrowInOrder, drained by playArrowOut during the
    /// success narration.
    /// </summary>
    private List<int> mArrowOutOrder = new List<int>();
    /// <summary>
    /// Local positions of the drop slots keyed by picture count; initGame reads the entry for
    /// mTopic.PicQuality.
    /// </summary>
    private Dictionary<int, List<Vector3>> mDropPosition;
    /// <summary>
    /// The six pooled buttons created once in InitComponent; button i shows picture i+1 and belongs
    /// in drop slot i.
    /// </summary>
    private List<RoundAndRoundButton> mButtonList;
    /// <summary>
    /// Holder under GameGroup where buttons not used by the current topic are parked.
    /// </summary>
    private GameObject mButtonTemp;
    /// <summary>
    /// True from InitData until the first topic is opened; picks which peep greeting sequence
    /// doGame plays.
    /// </summary>
    private bool mIsFirstClick;
    /// <summary>
    /// Reset in initGame each round, so only the first wrong check of a round plays the
    /// almost-right reaction.
    /// </summary>
    private bool mIsFirstWrong;

    public EGameStatus GameStatus;

    public UIRoundAndRound()
    {

    }

    /// <summary>
    /// Wires buttons and GAF clip callbacks, then builds a pool of SIX_CIRCLE buttons that both
    /// layouts reuse without instantiating per round.
    /// </summary>
    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIRoundAndRoundComponent>();
        UIButtonExt.SetCallback(mComponent.ButtonBack, OnBack);
        UIButtonExt.SetCallback(mComponent.ButtonSkip, OnSkip);
        UIButtonExt.SetCallback(mComponent.ButtonBirdIntro, OnBirdIntro);
        UIButtonExt.SetCallback(mComponent.ButtonDandelionIntro, OnDandelionIntro);
        UIButtonExt.SetCallback(mComponent.ButtonButterflyIntro, OnButterflyIntro);
        UIButtonExt.SetCallback(mComponent.ButtonSunflowerIntro, OnSunflowerIntro);
        UIButtonExt.SetCallback(mComponent.ButtonTurtleIntro, OnTurtleIntro);
        UIButtonExt.SetCallback(mComponent.ButtonTreeIntro, OnTreeIntro);
        UIButtonExt.SetCallback(mComponent.ButtonCherryIntro, OnCherryIntro);
        mComponent.MCBirdIntro.setDefaultSequence(true);
        mComponent.MCButterflyIntro.setDefaultSequence(true);
        // When this trigger fires, onSunFlowerOverStop puts the sunflower clip back on its default
        // sequence.
        mComponent.MCSunflowerIntro.addTrigger(onSunFlowerOverStop, 128u);
        mComponent.MCSunflowerIntro.setDefaultSequence(true);
        mComponent.MCTurtleIntro.setDefaultSequence(true);

        // These stop events drive the peep reaction chains handled in the onPeep methods below.
        mComponent.GameScenePeepController.MCPeepFirstAction.on_stop_play += onPeepOtherClick;
        mComponent.GameScenePeepController.MCPeepPosition.on_stop_play += onPeepPosition;
        mComponent.GameScenePeepController.MCPeepDisappoint.on_stop_play += onPeepDisappoint;
        mComponent.GameScenePeepController.MCPeepAlmostRight.on_stop_play += onPeepAlmostRight;
        mComponent.GameScenePeepController.MCPeepCorrectSpin.on_stop_play += onPeepCorrectSpin;

        mSubButton = Resources.Load(PATH_SUB_RARBUTTON) as GameObject;
        mButtonList = new List<RoundAndRoundButton>();
        mButtonTemp = new GameObject();
        mButtonTemp.transform.SetParent(mComponent.GameGroup.transform);

        // Buttons are named button1 to button6 and stay inactive until initGame assigns them.
        for (int i = 0; i < SIX_CIRCLE; i++)
        {
            GameObject item = Instantiate(mSubButton);
            item.name = string.Format("button{0}", i + 1);
            item.transform.SetParent(mButtonTemp.transform);
            item.transform.localScale = Vector3.one;

            RoundAndRoundButton button = item.GetComponent<RoundAndRoundButton>();
            item.SetActive(false);
            mButtonList.Add(button);
        }
        mComponent.CircleCycle.SetActive(false);
        mComponent.GameScenePeepController.SetActive(false);
    }

    /// <summary>
    /// Fills the layout table and starts the first intro; it uses mComponent, so InitComponent must
    /// have run before it.
    /// </summary>
    protected override void InitData()
    {
        mDropPosition = new Dictionary<int, List<Vector3>>();
        List<Vector3> fourPos = new List<Vector3>();
        fourPos.Add(new Vector3(40f, 100f));
        fourPos.Add(new Vector3(400f, 300f));
        fourPos.Add(new Vector3(780f, 100f));
        fourPos.Add(new Vector3(400, -120f));
        mDropPosition.Add(FOUR_CIRCLE, fourPos);
        List<Vector3> sixPos = new List<Vector3>();
        sixPos.Add(new Vector3(100f, 230f));
        sixPos.Add(new Vector3(400f, 300f));
        sixPos.Add(new Vector3(700f, 230f));
        sixPos.Add(new Vector3(700f, -50f));
        sixPos.Add(new Vector3(400f, -120f));
        sixPos.Add(new Vector3(100, -50));

        mDropPosition.Add(SIX_CIRCLE, sixPos);



        mIsFirstClick = true;
        GameStatus = EGameStatus.Intro;
        // Passing true gives the wondering voice and leaves CircleCycle hidden.
        doIntro(true);
    }

    /// <summary>
    /// Shows the intro scene and, after the voice length t returned by PlayVoice, calls
    /// doSelectItem to open topic selection.
    /// </summary>
    private void doIntro(bool isFirst = false)
    {
        mComponent.IntroGroup.SetActive(true);
        mComponent.GameGroup.SetActive(false);
        mComponent.GameScenePeepController.SetActive(false);
        mComponent.ButtonSkip.gameObject.SetActive(true);
        string voice = string.Empty;
        if (!isFirst)
        {
            // Later intros, after a topic, reveal CircleCycle, which InitComponent hid.
            if (!mComponent.CircleCycle.activeSelf)
            {
                mComponent.CircleCycle.SetActive(true);
            }
            mComponent.AnimatorPeepIntro.CrossFade("PayoffHappy", 0f);
            voice = "cycle_intro_letsexplore";
        }
        else
        {
            voice = "cycle_intro_peepwondering";
        }
        float t = Singleton<AudioMgr>.Get.PlayVoice(voice, "RoundAndRound/");
        // doSelectItem is invoked by name, so renaming it breaks this call and the CancelInvoke
        // calls in OnBack and OnSkip.
        Invoke("doSelectItem", t);
    }

    private void doSelectItem()
    {
        
        GameStatus = EGameStatus.List;
        Singleton<AudioMgr>.Get.StopVoice();
        mComponent.ButtonSkip.gameObject.SetActive(false);
    }

    private void onBirdIntroStop()
    {
        mComponent.MCBirdIntro.setDefaultSequence(true);
        mComponent.MCBirdIntro.setAnimationWrapMode(GAFWrapMode.Loop);
        doGame(1);
    }

    /// <summary>
    /// Every topic handler follows the same pattern. It acts only in List and switches to Game so a
    /// second tap is ignored. It then plays the rollover animation and voice, and after the voice
    /// length starts the board through doGame with the topic id, bird 1 up to cherry 7.
    /// </summary>
    public void OnBirdIntro()
    {
        if (GameStatus != EGameStatus.List)
            return;
        GameStatus = EGameStatus.Game;
        mComponent.AnimatorPeepIntro.CrossFade("IntroBird", 0f);
        // Once makes the rollover play a single time; onBirdIntroStop sets Loop again before
        // starting the board.
        mComponent.MCBirdIntro.setAnimationWrapMode(GAFWrapMode.Once);
        mComponent.MCBirdIntro.setSequence("bird_over", true);
        float t = Singleton<AudioMgr>.Get.PlayVoice("cycle_rollover_bird", "RoundAndRound/");
        Invoke("onBirdIntroStop", t);
    }

    private void onWaitDandelionIntro()
    {
        doGame(2);
    }

    public void OnDandelionIntro()
    {
        if (GameStatus != EGameStatus.List)
            return;
        GameStatus = EGameStatus.Game;
        mComponent.AnimatorPeepIntro.CrossFade("IntroDandelion", 0f);
        mComponent.AnimatorDandelionIntro2.CrossFade("Click", 0f);
        float t = Singleton<AudioMgr>.Get.PlayVoice("cycle_rollover_dandelion", "RoundAndRound/");
        Invoke("onWaitDandelionIntro", t);
    }

    private void onButterflyIntroStop()
    {
        mComponent.MCButterflyIntro.setDefaultSequence(true);
        doGame(3);
    }

    public void OnButterflyIntro()
    {
        if (GameStatus != EGameStatus.List)
            return;
        GameStatus = EGameStatus.Game;
        mComponent.AnimatorPeepIntro.CrossFade("IntroButterfly", 0f);
        mComponent.MCButterflyIntro.setSequence("butterfly_over", true);
        float t = Singleton<AudioMgr>.Get.PlayVoice("cycle_rollover_butterfly", "RoundAndRound/");
        Invoke("onButterflyIntroStop", t);
    }

    /// <summary>
    /// Trigger callback registered in InitComponent; it only resets the clip, while
    /// onSunflowerIntroStop starts the board.
    /// </summary>
    private void onSunFlowerOverStop( GAFInternal.Core.GAFBaseClip clip )
    {
        mComponent.MCSunflowerIntro.setDefaultSequence(true);
    }

    private void onSunflowerIntroStop()
    {
        doGame(4);
    }

    public void OnSunflowerIntro()
    {
        if (GameStatus != EGameStatus.List)
            return;
        GameStatus = EGameStatus.Game;
        mComponent.AnimatorPeepIntro.CrossFade("IntroSunflower", 0f);
        mComponent.MCSunflowerIntro.setSequence("sunflower_over", true);
        float t = Singleton<AudioMgr>.Get.PlayVoice("cycle_rollover_sunflower", "RoundAndRound/");
        Invoke("onSunflowerIntroStop", t);
    }
    
    private void onTurtleIntroStop()
    {
        mComponent.MCTurtleIntro.setDefaultSequence(true);
        mComponent.MCTurtleIntro.setAnimationWrapMode(GAFWrapMode.Loop);
        doGame(5);
    }

    public void OnTurtleIntro()
    {
        if (GameStatus != EGameStatus.List)
            return;
        GameStatus = EGameStatus.Game;
        mComponent.AnimatorPeepIntro.CrossFade("IntroTurtle", 0f);
        mComponent.MCTurtleIntro.setAnimationWrapMode(GAFWrapMode.Once);
        mComponent.MCTurtleIntro.setSequence("turtle_over", true);
        float t = Singleton<AudioMgr>.Get.PlayVoice("cycle_rollover_turtle", "RoundAndRound/");
        Invoke("onTurtleIntroStop", t);
    }

    private void onTreeIntroStop()
    {
        doGame(6);
    }

    public void OnTreeIntro()
    {
        if (GameStatus != EGameStatus.List)
            return;
        GameStatus = EGameStatus.Game;
        mComponent.AnimatorPeepIntro.CrossFade("IntroTree", 0f);
        mComponent.MCTreeIntro.setSequence("tree_over", true);
        float t = Singleton<AudioMgr>.Get.PlayVoice("cycle_rollover_tree", "RoundAndRound/");
        Invoke("onTreeIntroStop", t);
        
    }

    private void onCherryIntroStop()
    {
        doGame(7);
    }

    public void OnCherryIntro()
    {
        if (GameStatus != EGameStatus.List)
            return;
        GameStatus = EGameStatus.Game;
        mComponent.AnimatorPeepIntro.CrossFade("IntroCherry", 0f);
        mComponent.MCCherryIntro.setSequence("cherry_over_last", true);
        float t = Singleton<AudioMgr>.Get.PlayVoice("cycle_rollover_cherrytree", "RoundAndRound/");
        Invoke("onCherryIntroStop", t);
    }

    /// <summary>
    /// Loads the topic from GameData and queues the transition and help voices. The board is built
    /// in onPlayItemIntroAction when the voice list reports index 0. An id missing from the data
    /// sends the player back to the intro.
    /// </summary>
    private void doGame(int id)
    {
        
        mComponent.IntroGroup.SetActive(false);
        mComponent.GameScenePeepController.SetActive(true);
        mComponent.GameGroup.SetActive(false);

        if (!GameData.DRoundAndRoundData.ContainsKey(id))
        {
            doIntro(false);
            return;
        }
        mTopic = GameData.DRoundAndRoundData[id];
        // The first topic opened plays the full greeting; later topics play the play-through
        // sequence, which onPeepOtherClick chains onward.
        if (mIsFirstClick)
        {
            firstClickPlay();
            mIsFirstClick = false;
        }
        else
        {
            otherClickPlay();
        }
        // Voice key uses the lower-cased topic name, e.g. a Name of "Bird" gives
        // "cycle_trans_bird".
        string voice = string.Format("cycle_trans_{0}", mTopic.Name.ToLower());
        Singleton<AudioMgr>.Get.AddVoiceList(voice, "RoundAndRound/");
        Singleton<AudioMgr>.Get.AddVoiceList("cycle_cycleintro_helppeep", "RoundAndRound/");
        Singleton<AudioMgr>.Get.AddVoiceList("cycle_cycleintro_firstnext", "RoundAndRound/");
        Singleton<AudioMgr>.Get.PlayVoiceList(onPlayItemIntroAction);

        
    }

    /// <summary>
    /// Callback for the three doGame voices. At index 0 it builds the board and starts the first
    /// arrow-in, whose end event drives the rest. When the list is done the idle timer starts.
    /// </summary>
    private void onPlayItemIntroAction( int index , bool isDone) {
        if( 0 == index ) {

            initGame();

			// Popping here leaves length minus 1 arrows queued, which is what makes OnArrowInEnd's
			// slot arithmetic start at slot 1.
			int arrowIndex = mArrowInOrder [0];
			mArrowInOrder.RemoveAt(0);
			if (mTopic.PicQuality == FOUR_CIRCLE) {
				
				mComponent.AnimatorArrows [arrowIndex].CrossFade (string.Format ("FourArrowIn_{0}", arrowIndex + 1), 0f);
			} else {
				mComponent.AnimatorArrows [arrowIndex].CrossFade (string.Format ("SixArrowIn_{0}", arrowIndex + 1), 0f);
			}

			// Slot 0 grows from the half scale set in initGame; later slots grow in OnArrowInEnd.
			mComponent.DropAy [0].transform.DOScale (Vector3.one, 0.5f).SetDelay (0.5f).SetEase (Ease.OutBounce);
		}
		if( isDone )
			StartNonResponseTimer ();
    }

    /// <summary>
    /// Resets the board for mTopic. It rotates the slot layout by a random offset and builds the
    /// arrow queues in the same rotation. It shrinks the active drop slots and splits buttons
    /// between pre-placed slots and the drag area. PicQuality must be 4 or 6, the only keys of
    /// mDropPosition.
    /// </summary>
    private void initGame()
    {
        mComponent.GameGroup.SetActive(true);
        mIsFirstWrong = true;
        int length = mTopic.PicQuality;
        
        mArrowInOrder.Clear();
        mArrowOutOrder.Clear();

        Vector3[] dropPositions = new Vector3[length];
        // Integer Random.Range excludes the maximum, so pos is 0 to length-1.
        int pos = Random.Range(0,length);
        // Slot i takes layout position (pos + i) mod length, e.g. length 4 and pos 2 give
        // positions 2, 3, 0, 1; both arrow queues record the same sequence.
        for (int i = 0, posIndex = pos; i < length; i++,posIndex++)
        {
            if (posIndex >= length)
                posIndex = 0;
            dropPositions[i] = mDropPosition[length][posIndex];
            mArrowInOrder.Add(posIndex);
            mArrowOutOrder.Add(posIndex);
        }

        // Moves the last index to the front of both queues, so the example above becomes 1, 2, 3,
        // 0.
        int lastIndex = mArrowInOrder[length - 1];
        mArrowInOrder.RemoveAt(length - 1);
        mArrowInOrder.Insert(0, lastIndex);

        mArrowOutOrder.RemoveAt(length - 1);
        mArrowOutOrder.Insert(0, lastIndex);
        

        for (int i = 0; i < mComponent.DropAy.Length; i++)
        {
            if (i < length)
            {
                mComponent.DropAy[i].gameObject.SetActive(true);
                mComponent.DropAy[i].transform.localPosition = dropPositions[i];
                // Active slots start at half scale and are grown to full size one by one as the
                // arrows play in.
                mComponent.DropAy[i].transform.localScale = Vector3.one * 0.5f;
                // Number is the picture index this slot expects; CheckGameComplete compares it
                // with each button's index.
                mComponent.DropAy[i].Number = i;
                mComponent.DropAy[i].SetContainerBGEmpty();
            }
            else
            {
                mComponent.DropAy[i].gameObject.SetActive(false);
            }

            // Cleared for every slot, shown or hidden, before the buttons are reassigned below.
            mComponent.DropAy[i].IsHaveItem = false;
        }

        for (int i = 0; i < mComponent.DragAy.Length; i++)
        {
            mComponent.DragAy[i].IsHaveItem = false;
        }
       
        int placedCount;
        // Integer Random.Range excludes the maximum: four pictures get 1 or 2 pre-placed, six get
        // 1 to 3.
        if( length == FOUR_CIRCLE) {
            placedCount = Random.Range(1,3);
        } else {
            placedCount = Random.Range(1,4);
        }
        
        // Assumes placedCount distinct indices in [0, length); those buttons start already
        // in their correct slot.
        List<int> inDrop = RandomUtil.MultiRandom(0, length, placedCount);
        int dragIndex = 0;
        for (int i = 0; i < mButtonList.Count; i++)
        {
            if (i < length)
            {
                
                bool isInDrop = false;
                for (int j = 0; j < placedCount; j++)
                {
                    if (i == inDrop[j])
                    {
                        isInDrop = true;
                        break;
                    }
                }

                UIDragDropContainerRoundAndRound container;
                if (isInDrop)
                {
                    // A pre-placed button goes into its own slot i, which is already correct, and
                    // is locked so it cannot be dragged out.
                    container = mComponent.DropAy[i];
                    mButtonList[i].Area = ERoundAndRoundArea.Drop;
                    mButtonList[i].IsLock = true;
                    mButtonList[i].IsDraggable = false;
                    mButtonList[i].SpriteBG.enabled = false;
                    container.SetContainerBGDefault();
                }
                else
                {
                    // dragIndex advances only for draggable buttons, so DragAy needs at least
                    // length minus placedCount entries.
                    container = mComponent.DragAy[dragIndex++];
                    mButtonList[i].Area = ERoundAndRoundArea.Drag;
                    mButtonList[i].IsLock = false;
                    mButtonList[i].IsDraggable = true;
                    mButtonList[i].SetBGDrag();
                }
                container.IsHaveItem = true;
                mButtonList[i].transform.SetParent(container.reparentTarget);
                mButtonList[i].transform.localScale = Vector3.one;
                mButtonList[i].transform.localPosition = Vector3.zero;
                mButtonList[i].DragDropItem.CurrentContainer = container;
                mButtonList[i].gameObject.SetActive(true);
                // Sprite name is "cycle", the topic name and a four-digit picture number, e.g.
                // Name "Bird" and i 0 give "cycleBird0001".
                string resName = string.Format("{0}{1:0000}", "cycle" + mTopic.Name, i + 1);
                mButtonList[i].SpriteItem.spriteName = resName;
                mButtonList[i].SpriteItem.MakePixelPerfect();
                // MakePixelPerfect sets the native size first, and the sprite is then drawn at
                // twice that size.
                mButtonList[i].SpriteItem.SetDimensions((int)mButtonList[i].SpriteItem.localSize.x * 2, (int)mButtonList[i].SpriteItem.localSize.y * 2);
                UIButtonExt.SetSprite(mButtonList[i].Button, resName);
            }
            else
            {
                // Buttons beyond PicQuality, such as the last two on a four-picture topic, go back
                // to the holder and are hidden.
                mButtonList[i].transform.SetParent(mButtonTemp.transform);
                mButtonList[i].transform.localPosition = Vector3.zero;
                mButtonList[i].gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// True when every one of the topic's buttons currently sits in a drop slot.
    /// </summary>
    public bool IsAllDropArea()
    {
        int dropCount = 0;
        int picCount = mTopic.PicQuality;
        for (int i = 0; i < picCount; i++)
        {
            if (mButtonList[i].Area == ERoundAndRoundArea.Drop)
            {
                dropCount++;
            }
        }
        return dropCount == picCount;
    }

    /// <summary>
    /// A button counts as right when its container's Number equals the button's own index. Right
    /// buttons are locked and wrong ones are sent back through BackToDragArea. Whether all were
    /// right decides the narration that follows.
    /// </summary>
    public void CheckGameComplete()
    {
        int rightCount = 0;
        // Drops any queued voices and the pending idle prompt before the result narration is
        // queued.
        Singleton<AudioMgr>.Get.ClearVoiceList();
        StopNonResponseTimer();
        
        int picCount = mTopic.PicQuality;
        for (int i = 0; i < picCount; i++)
        {
            if (mButtonList[i].DragDropItem.CurrentContainer.Number == i)
            {
                rightCount++;
                mButtonList[i].IsLock = true;
                mButtonList[i].IsDraggable = false;
                mButtonList[i].SetBGDrop();
            }
            else
            {
                BackToDragArea(mButtonList[i]);
            }
        }

        if (rightCount == picCount)
        {
            for (int i = 0; i < picCount; i++)
            {
                mButtonList[i].SetBGAllRight();
            }

            // One of four success lines, then the all-pictures line, then the whole-cycle clip
            // with index 0.
            int v = Random.Range(0, 4);
            Singleton<AudioMgr>.Get.AddVoiceList(SUCCESS_VOICES[v], "RoundAndRound/");
            Singleton<AudioMgr>.Get.AddVoiceList(RIGHT_ORDER, "RoundAndRound/");
            Singleton<AudioMgr>.Get.AddVoiceList(string.Format(RIGHT_CYCLE, mTopic.Name.ToLower(), 0), "RoundAndRound/");
            Singleton<AudioMgr>.Get.PlayVoiceList(onWaitSuccessVoice);
            mComponent.GameScenePeepController.MCPeepAction.setSequence("perfect", true);
            mComponent.GameScenePeepController.MCPeepCorrectSpin.setSequence("start", true);
        }
        else
        {
            GameStatus = EGameStatus.WaitVoice;
            int v = Random.Range(0, 3);
            Singleton<AudioMgr>.Get.AddVoiceList(FAIL_VOICES[v], "RoundAndRound/");
            Singleton<AudioMgr>.Get.AddVoiceList(string.Format(FAIL_RIGHT_NUM, rightCount), "RoundAndRound/");
            Singleton<AudioMgr>.Get.PlayVoiceList(onWaitFailVoice);

            // First wrong check of the round gets the almost-right reaction; later ones get the
            // disappointed reaction.
            if (mIsFirstWrong)
            {
                mIsFirstWrong = false;
                mComponent.GameScenePeepController.MCPeepAction.setSequence("good", true);
                mComponent.GameScenePeepController.MCPeepAlmostRight.setSequence("start", true);
            }
            else
            {
                mComponent.GameScenePeepController.MCPeepAction.setSequence("bad", true);
                mComponent.GameScenePeepController.MCPeepDisappoint.setSequence("start", true);
            }
        }
    }

    /// <summary>
    /// Moves the button into the first DragAy container without an item and frees the container it
    /// left. If every drag container is occupied, the button stays where it is.
    /// </summary>
    public void BackToDragArea(RoundAndRoundButton button)
    {
        UIDragDropContainerRoundAndRound oldContainer = button.DragDropItem.CurrentContainer;
        for (int j = 0; j < mComponent.DragAy.Length; j++)
        {
            if (mComponent.DragAy[j].IsHaveItem)
                continue;
            button.DragDropItem.CurrentContainer = mComponent.DragAy[j];
            oldContainer.IsHaveItem = false;
            button.DragDropItem.CurrentContainer.IsHaveItem = true;

            button.transform.SetParent(button.DragDropItem.CurrentContainer.reparentTarget);
            button.transform.localScale = Vector3.one;
            button.transform.localPosition = Vector3.zero;
            button.Area = ERoundAndRoundArea.Drag;
            button.IsDraggable = true;
            button.SetBGDrag();
            break;
        }
    }

    /// <summary>
    /// Only the final callback acts: it reopens play and restarts the idle timer.
    /// </summary>
    private void onWaitFailVoice(int index, bool isDone)
    {
        if (isDone)
        {
            GameStatus = EGameStatus.Game;
            StartNonResponseTimer();
        }
    }

    /// <summary>
    /// Narrates each slot in turn, using the length f returned by AddVoiceList to advance t. Slot i
    /// pops to 1.4 when its clip starts and shrinks back at its clip end minus 0.1*(i+1). With
    /// two-second clips, slot 0 pops at 0 and shrinks at 1.9, and slot 1 pops at 2 and shrinks at
    /// 3.8.
    /// </summary>
    private void onWaitSuccessVoice(int index, bool isDone)
    {
        if (!isDone )
            return;
        float t = 0f;
        for (int i = 0; i < mTopic.PicQuality; i++)
        {
            string voice = string.Format(RIGHT_CYCLE, mTopic.Name.ToLower(), i + 1);
            float f = Singleton<AudioMgr>.Get.AddVoiceList(voice, "RoundAndRound/");
            mComponent.DropAy[i].transform.DOScale(Vector3.one * 1.4f, 0.1f).SetDelay(t);
            t += f;
            mComponent.DropAy[i].transform.DOScale(Vector3.one, 0.1f).SetDelay(t - 0.1f * (i + 1));
        }

        Singleton<AudioMgr>.Get.PlayVoiceList(onWaitSuccessCycle);
        // The first arrow-out starts with the narration; onWaitSuccessCycle plays the rest, one
        // per callback.
        playArrowOut();
    }

    /// <summary>
    /// Before the list ends, each callback plays the next arrow-out and clears the background of
    /// the button at that index. When the list is done, the round ends and the intro returns with
    /// the let's-explore voice.
    /// </summary>
    private void onWaitSuccessCycle(int index, bool isDone)
    {
        if (!isDone) {
            playArrowOut();
            mButtonList [index].SpriteBG.enabled = false;
			mButtonList [index].DragDropItem.CurrentContainer.SetContainerBGDefault ();
		}
			else {
				GameStatus = EGameStatus.Intro;
				doIntro (false);
			}
	}

    /// <summary>
    /// Pops the head of mArrowOutOrder and plays its out animation; once the queue is empty further
    /// calls do nothing.
    /// </summary>
    private void playArrowOut()
    {
        if (mArrowOutOrder.Count == 0)
            return;

        int arrowIndex = mArrowOutOrder[0];
        mArrowOutOrder.RemoveAt(0);

        string str = string.Empty;
        if (mTopic.PicQuality == FOUR_CIRCLE)
        {
            str = string.Format("FourArrowOut_{0}", arrowIndex + 1);
        }
        else
        {
            str = string.Format("SixArrowOut_{0}", arrowIndex + 1);
        }
        mComponent.AnimatorArrows[arrowIndex].CrossFade(str, 0f);
    }

    private void firstClickPlay()
    {
        mComponent.GameScenePeepController.MCPeepFirstAction.setSequence("first_click_play", true);
    }

    private void otherClickPlay()
    {
        mComponent.GameScenePeepController.MCPeepFirstAction.setSequence("other_clicks_play_through", true);
    }

    /// <summary>
    /// Chains greeting clips on stop: the play-through sequence continues to first_click_finish,
    /// and that finish starts MCPeepPosition.
    /// </summary>
    private void onPeepOtherClick(GAFInternal.Core.IGAFMovieClip clip)
    {
        string str = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if ("other_clicks_play_through" == str)
        {
            mComponent.GameScenePeepController.MCPeepFirstAction.setSequence("first_click_finish", true);
        }
        else if ("first_click_finish" == str)
        {
            mComponent.GameScenePeepController.MCPeepPosition.play();
        }
    }

    /// <summary>
    /// When the position clip stops, the peep returns to its default action and the ant clip
    /// starts.
    /// </summary>
    private void onPeepPosition(GAFInternal.Core.IGAFMovieClip clip)
    {
        string str = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        mComponent.GameScenePeepController.MCPeepAction.setSequence("default", true);
        mComponent.GameScenePeepController.MCAnt.play();
    }

    /// <summary>
    /// Two-step reaction: start is followed by end, and after end the clip is reset and stopped and
    /// the peep action returns to default.
    /// </summary>
    private void onPeepDisappoint(GAFInternal.Core.IGAFMovieClip clip)
    {
        string str = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (str == "start")
        {
            clip.setSequence("end", true);
        }
        else if (str == "end")
        {
            clip.setDefaultSequence(true);
            clip.stop();
            mComponent.GameScenePeepController.MCPeepAction.setSequence("default", true);
        }
    }

    /// <summary>
    /// Same start-then-end chain as onPeepDisappoint, used for the first wrong check of a round.
    /// </summary>
    private void onPeepAlmostRight(GAFInternal.Core.IGAFMovieClip clip)
    {
        string str = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (str == "start")
        {
            clip.setSequence("end", true);
        }
        else if (str == "end")
        {
            clip.setDefaultSequence(true);
            clip.stop();
            mComponent.GameScenePeepController.MCPeepAction.setSequence("default", true);
        }
    }

    /// <summary>
    /// After its start sequence, the spin continues on MCPeepCorrectLoop.
    /// </summary>
    private void onPeepCorrectSpin(GAFInternal.Core.IGAFMovieClip clip)
    {
        string str = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (str == "start")
        {
            mComponent.GameScenePeepController.MCPeepCorrectLoop.play();
        }
    }

    /// <summary>
    /// Picks one of three prompts, the third naming the topic, then re-arms itself, so prompts keep
    /// coming every NONRESPONSE_TIMER seconds until stopped.
    /// </summary>
    private void onNonResponseTimer()
    {
        string voice = string.Empty;
        switch (Random.Range(0, 3))
        {
            case 0:
                voice = "cycle_pause_dragpictures";
                break;
            case 1:
                voice = "cycle_pause_whathappens";
                break;
            default:
                voice = string.Format(NONRESPONSE_VOICE, mTopic.Name.ToLower());
                break;
        }
        Singleton<AudioMgr>.Get.PlayVoice(voice, "RoundAndRound/");
        StartNonResponseTimer();
    }

    /// <summary>
    /// The IsInvoking check keeps at most one prompt pending, so repeated starts do not stack
    /// timers.
    /// </summary>
    public void StartNonResponseTimer()
    {
        if (!IsInvoking(NONRESPONSE_FUN_NAME))
        {
            Invoke(NONRESPONSE_FUN_NAME, NONRESPONSE_TIMER);
        }
    }

    public void StopNonResponseTimer()
    {
        if (IsInvoking(NONRESPONSE_FUN_NAME))
        {
            CancelInvoke(NONRESPONSE_FUN_NAME);
        }
    }
        	
    /// <summary>
    /// Called by the animation event at the end of each arrow-in. slot is how many arrows were
    /// already played, so it selects the next drop slot to scale in; e.g. with 4 pictures and 3
    /// queued, slot 1 grows.
    /// </summary>
    public void OnArrowInEnd()
    {
		if (mTopic == null)
			return;
		if (mArrowInOrder.Count == 0)
            return;
        string str = string.Empty;
        int arrowIndex = mArrowInOrder[0];
        int slot = 0;
        if (mTopic.PicQuality == FOUR_CIRCLE)
        {
            str = string.Format("FourArrowIn_{0}", arrowIndex + 1);
            slot = FOUR_CIRCLE - mArrowInOrder.Count;
        }
        else
        {
            str = string.Format("SixArrowIn_{0}", arrowIndex + 1);
            slot = SIX_CIRCLE - mArrowInOrder.Count;
        }
        mArrowInOrder.RemoveAt(0);
        mComponent.AnimatorArrows[arrowIndex].CrossFade(str, 0f);

        mComponent.DropAy[slot].transform.DOScale(Vector3.one, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBounce);
    }
	
    /// <summary>
    /// During a topic, in Game or WaitVoice, Back returns to the intro with the let's-explore
    /// voice. From Intro or List it hides this screen and shows UIGames.
    /// </summary>
    public void OnBack()
    {
        if (GameStatus == EGameStatus.Game || GameStatus == EGameStatus.WaitVoice)
        {
            // Cancels the idle timer and, while a topic's intro voice plays, the pending board start.
            CancelInvoke();
            GameStatus = EGameStatus.Intro;
            Singleton<AudioMgr>.Get.ClearVoiceList();
            doIntro();
        }
        else
        {
            if (EGameStatus.Intro == GameStatus)
            {
                // Stops the intro voice and cancels the pending doSelectItem before the screen is
                // hidden.
                Singleton<AudioMgr>.Get.StopVoice();
                CancelInvoke("doSelectItem");
            }
            Singleton<UI2D>.Get.TempUI = this;
            UIRoundAndRound.Visible = false;
            UIGames.Visible = true;
        }
    }

    /// <summary>
    /// Opens topic selection at once and cancels the delayed doSelectItem so it does not run a
    /// second time.
    /// </summary>
    public void OnSkip()
    {
        if (GameStatus != EGameStatus.Intro)
            return;
        CancelInvoke("doSelectItem");
        doSelectItem();
    }

    public void OnRestart()
    {
        Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());
    }
}
