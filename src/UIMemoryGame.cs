/*
 * Runs a leaf-flipping pairs memory game. The level's enum value is the number of leaves, and each
 * pair of leaves shares a house or animal picture. Play stores the level and shows the UI; OnShow
 * colours the background and calls init, which lays out the leaves and deals shuffled picture
 * pairs. Progress is driven by mGameStatus and by Invoke timers chained after voice clips. OnLeaf
 * starts a flip, the half-flip callback shows the picture, the flip-complete callback speaks its
 * name, and onHouseAndAnimalVoice judges the two turned leaves. Clearing the board leads through
 * voice and the success clip into a new round.
 */
using DG.Tweening;
using GAF.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI class handler for MemoryGame
/// </summary>
public class UIMemoryGame : UIBase<UIMemoryGame>
{
    /// <summary>
    /// Names of the two praise clips; one is picked at random after each match.
    /// </summary>
    private static string[] GOODJOB = new string[]{ "goodjob", "nicegoing" };

    private const string PATH_LEAFINSIDE_TEXTURE = "Sprite/HouseHunt/Leaf/leaf{0}_inside";
    private const string PATH_ANIMAL_TEXTURE = "Sprite/HouseHunt/Animals/{0}";
    private const string PATH_HOUSE_TEXTURE = "Sprite/HouseHunt/House/{0}";

    /// <summary>
    /// Leaves turned per try. It also divides the leaf count to get the number of distinct
    /// pictures.
    /// </summary>
    private const int MAX_TEMPBUTTON = 2;       // max temp button amount
    /// <summary>
    /// Inside mask textures are numbered from 1 up to this value. OnLeaf also divides a leaf index
    /// by it to find the grid row.
    /// </summary>
    private const int MAX_LEAFINSIDE_KIND = 4;  // max leaf inside kind

    /// <summary>
    /// Tutorial ignores taps until the instruction voice ends or is skipped. Game accepts taps.
    /// Flip blocks taps while a leaf turns and its pair is judged. GameComplete blocks taps until
    /// the next round.
    /// </summary>
    private enum EGameStatus
    {
        Tutorial = 0,
        Game = 1,
        Flip = 2,
        GameComplete = 3,
    }
    /// <summary>
    /// Each value is the number of leaves dealt. Easy gives 4 leaves (2 pairs), Normal 8 (4 pairs)
    /// and Hard 16 (8 pairs).
    /// </summary>
    public enum EMemoryLevel
    {
        Easy = 4, Normal = 8, Hard = 16,
    }

    private UIMemoryGameComponent mComponent;
    private EMemoryLevel mMode;

    private EGameStatus mGameStatus;
    private List<GameObject> mLeafList;
    private Dictionary<int, Texture2D> mLeafInside;             // inside list
    /// <summary>
    /// Textures keyed by house or animal name; the keys are the topics dealt onto leaves.
    /// </summary>
    private Dictionary<string, Texture2D> mTextureDic;
    private List<UIButtonLeaf> mButtonLeaves;

    private List<string> mTopicList;

    /// <summary>
    /// Leaves turned in the current try, at most two; a set, so the same leaf cannot be counted
    /// twice.
    /// </summary>
    private HashSet<int> mTempButtonIndex;

    /// <summary>
    /// The leaf tapped last; the flip callbacks read it to find the picture and the overlay
    /// position.
    /// </summary>
    private int mCurrentSelectLeafIndex;
    /// <summary>
    /// Leaves still on the board. Each match lowers it by 2, and 0 means the board is cleared.
    /// </summary>
    private int mCurrentLeafAmount;

    #region super override
    /// <summary>
    /// initial commponent
    /// </summary>
    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIMemoryGameComponent>();
        mComponent.ButtonBack.SetCallback(OnBack);
        mComponent.ButtonRestart.SetCallback(OnRestart);
        mComponent.ButtonSkip.SetCallback(OnSkip);

        mButtonLeaves = new List<UIButtonLeaf>();
        // Each leaf button calls OnLeaf with its array index, and its UIButtonLeaf is stored at
        // that same index.
        for (int i = 0; i < mComponent.ButtonLeaves.Length; i++)
        {
            int index = i;
            mComponent.ButtonLeaves[i].SetCallback(this, "OnLeaf", index);
            mButtonLeaves.Add(mComponent.ButtonLeaves[i].GetComponent<UIButtonLeaf>());
        }

        mLeafInside = new Dictionary<int, Texture2D>();
        for (int i = 0; i < MAX_LEAFINSIDE_KIND; i++ )
        {
            int index = i + 1;
            Texture2D texture = Resources.Load(string.Format(PATH_LEAFINSIDE_TEXTURE, index)) as Texture2D;
            mLeafInside.Add(index, texture);
        }

        mTextureDic = new Dictionary<string, Texture2D>();
        // House & Animals Texture
        for (int i = 0; i < GameData.HouseHuntData.Length; i++)
        {
            // House
            string houseName = GameData.HouseHuntData[i].House;
            Texture2D texture = Resources.Load(string.Format(PATH_HOUSE_TEXTURE, houseName)) as Texture2D;
            // Names are dictionary keys, so a name repeated anywhere in HouseHuntData would make
            // Add throw.
            mTextureDic.Add(houseName, texture);

            // Animals
            for (int j = 0; j < GameData.HouseHuntData[i].Animals.Count; j++)
            {
                string animalName = GameData.HouseHuntData[i].Animals[j];
                texture = Resources.Load(string.Format(PATH_ANIMAL_TEXTURE, animalName)) as Texture2D;
                mTextureDic.Add(animalName, texture);
            }
        }

        // Subscribed once here. onMovieClipStop puts the clip back on loop and starts a new round
        // after success.
        mComponent.MovieClipPeep.on_stop_play += onMovieClipStop;               // movieclip stop callback
        mComponent.MovieClipPeep.setSequence(
            "loop", true);                                                       // set default movie clip gfx
    }
    /// <summary>
    /// initial data and resource
    /// </summary>
    protected override void InitData()
    {
        // Only this first set-up starts in Tutorial; new rounds and restarts set Game before init.
        mGameStatus = EGameStatus.Tutorial;

        mLeafList = new List<GameObject>();

        mTopicList = new List<string>();

        mTempButtonIndex = new HashSet<int>();
    }
    /// <summary>
    /// call when UI be visible
    /// </summary>
    protected override void OnShow()
    {
        InitDefaultText(gameObject);
        Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM);

        // setBGColor and init read mMode, so Play must set the level before the UI is shown.
        setBGColor();
        init();
    }
    #endregion
    #region initial
    /// <summary>
    /// initial component
    /// </summary>
    private void init()
    {
        // temp button
        mTempButtonIndex.Clear();

        // setting memory level
        setMemoryLevel();

        // setting topic
        setTopic();

        // status tutorial
        if (mGameStatus == EGameStatus.Tutorial)
        {
            // Taps stay blocked until the instruction voice ends. onTutorialEnd is scheduled after
            // the clip's length, or is called earlier by Skip.
            float delay = Singleton<AudioMgr>.Get.PlayVoice("turnover", "MemoryGame/");
            mComponent.ButtonRestart.gameObject.SetActive(false);
            mComponent.ButtonSkip.gameObject.SetActive(true);
            Invoke("onTutorialEnd", delay);
        }
        else if(mGameStatus == EGameStatus.Game)
        {
            mComponent.ButtonRestart.gameObject.SetActive(false);
            mComponent.ButtonSkip.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// play tutorial end
    /// </summary>
    private void onTutorialEnd()
    {
        mGameStatus = EGameStatus.Game;
        mComponent.ButtonRestart.gameObject.SetActive(false);
        mComponent.ButtonSkip.gameObject.SetActive(false);
        // When Skip ends the tutorial early, the pending timed call is cancelled and the voice is
        // stopped.
        if (IsInvoking("onTutorialEnd"))
        {
            CancelInvoke("onTutorialEnd");
        }
        Singleton<AudioMgr>.Get.StopVoice();
    }

    #region init-bgcolor
    /// <summary>
    /// set BG color
    /// </summary>
    private void setBGColor()
    {
        switch (mMode)
        {
            case EMemoryLevel.Easy:
                mComponent.BG.color = new Color32(129, 230, 186, 255);
                break;

            case EMemoryLevel.Normal:
                mComponent.BG.color = new Color32(129, 177, 230, 255);
                break;
            case EMemoryLevel.Hard:
                mComponent.BG.color = new Color32(179, 139, 236, 255);
                break;
            default:
                break;
        }
    }
    #endregion
    #region init-memorylevel
    /// <summary>
    /// set memory level
    /// </summary>
    private void setMemoryLevel()
    {
        // The level's value is the leaf count. For example, Normal gives 8: leaves 0 to 7 move
        // into the grid, get their closed symbol and are shown, and the rest move to TempGroup.
        int leafAmount = Convert.ToInt32(mMode);
        mLeafList.Clear();
        for (int i = 0; i < mComponent.ButtonLeaves.Length; i++)
        {
            if (i < leafAmount)
            {
                mComponent.ButtonLeaves[i].transform.SetParent(mComponent.GridLeafs.transform);
                mComponent.ButtonLeaves[i].transform.localScale = Vector3.one;
                mButtonLeaves[i].gameObject.SetActive(true);
                mButtonLeaves[i].SetLeafSymb();                                             // set leaf symb
                mLeafList.Add(mComponent.ButtonLeaves[i].gameObject);
            }
            else
            {
                mComponent.ButtonLeaves[i].transform.SetParent(mComponent.TempGroup.transform);
            }
        }

        // temp close
        for (int i = 0; i < mComponent.TextureLeafBackAy.Length; i++)
        {
            // Both picture overlays are hidden at the start of each round.
            mComponent.TextureLeafBackAy[i].gameObject.SetActive(false);
        }

        // Easy puts 2 leaves per line (2×2); Normal and Hard put 4 per line (2×4 and 4×4).
        switch (mMode)
        {
            case EMemoryLevel.Easy:
                mComponent.GridLeafs.maxPerLine = 2;
                break;
            default:
                mComponent.GridLeafs.maxPerLine = 4;
                break;
        }
        mComponent.GridLeafs.Reposition();
    }
    #endregion
    #region init-topic
    /// <summary>
    /// set topic
    /// </summary>
    private void setTopic()
    {
        int leafAmount = Convert.ToInt32(mMode);
        mCurrentLeafAmount = leafAmount;

        // For example, Hard needs 16 / 2 = 8 pictures.
        int houseAmount = leafAmount / MAX_TEMPBUTTON;

        string[] fullKeys = new string[mTextureDic.Count];          // copy key from textureDataDic
        mTextureDic.Keys.CopyTo(fullKeys, 0);

        // MultiRandom picks houseAmount indices into the key array. Appending the list to itself
        // puts each pick in twice, so Hard gets 16 entries forming 8 pairs.
        List<int> keyIndices = RandomUtil.MultiRandom(0, mTextureDic.Count, houseAmount);   // random topic textrue
        keyIndices.AddRange(keyIndices);                                                    // add pairs topic textrue
        string[] topics = new string[leafAmount];

        for (int i = 0; i < leafAmount; i++)
        {
            // keyIndices holds 2 × houseAmount entries, which equals leafAmount because every
            // level's leaf count is even.
            topics[i] = fullKeys[keyIndices[i]];
        }
        // After the shuffle, topic i belongs to leaf i for the rest of the round.
        RandomUtil.Shuffle(topics);

        mTopicList.Clear();
        mTopicList.AddRange(topics);
    }
    /// <summary>
    /// get topic texture
    /// </summary>
    /// <param name="leafIndex">icon texture index</param>
    /// <returns>texture</returns>
    private Texture2D getTopicTexture(int leafIndex)
    {
        string houseOrAnimal = mTopicList[leafIndex];
        // A topic with no texture gives null, so that leaf shows no picture.
        if (!mTextureDic.ContainsKey(houseOrAnimal))
        {
            return null;
        }
        return mTextureDic[houseOrAnimal];
    }
    /// <summary>
    /// identify is pair topic
    /// </summary>
    /// <param name="indexAy">pair array</param>
    /// <returns>result</returns>
    private bool isPair(int[] indexAy)
    {
        // A pair needs exactly two indices whose topic names are equal.
        if (indexAy == null)
        {
            return false;
        }
        if (indexAy.Length != MAX_TEMPBUTTON)
        {
            return false;
        }
        string houseOrAnimal1 = mTopicList[indexAy[0]];
        string houseOrAnimal2 = mTopicList[indexAy[1]];
        return houseOrAnimal1 == houseOrAnimal2;
    }
    #endregion
    #endregion
    #region next-round control
    /// <summary>
    /// do next round
    /// </summary>
    private void doNextRound()
    {
        mGameStatus = EGameStatus.Game;
        init();
    }
    #endregion
    #region callback
    #region callback-movieclip
    /// <summary>
    /// movieclip on success end
    /// </summary>
    private void onSuccessMovieClip()
    {
        doNextRound();
    }
    /// <summary>
    /// movileclip on stop
    /// </summary>
    /// <param name="clip">clip</param>
    private void onMovieClipStop(GAFInternal.Core.IGAFMovieClip clip)
    {
        // Any clip that ends other than loop goes back to loop; a finished success clip also
        // starts the next round.
        string lastSequence = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());     // last sequence name
        if (lastSequence != "loop")
        {
            mComponent.MovieClipPeep.setSequence("loop", true);
        }
        if (lastSequence == "success")
        {
            onSuccessMovieClip();
        }
    }
    #endregion
    /// <summary>
    /// play House and Animal voice / gameover voice
    /// </summary>
    private void onHouseAndAnimalVoice()
    {
        // Runs after a leaf's name voice. With one leaf turned, taps reopen for the second leaf;
        // with two, the pair is judged.
        if(mTempButtonIndex.Count == 1)
        {
            mGameStatus = EGameStatus.Game;
        }
        else if(mTempButtonIndex.Count == MAX_TEMPBUTTON)
        {
            int[] indexAy = new int[2];
            // The overlays are hidden by slot 0 and 1, not by leaf, because OnFlipHalf filled them
            // in turn order.
            mTempButtonIndex.CopyTo(indexAy, 0);
            if(isPair(indexAy))
            {
                // movieclip
                mComponent.MovieClipPeep.setSequence("right", true);

                // hide button
                for (int i = 0; i < indexAy.Length; i++)
                {
                    mButtonLeaves[indexAy[i]].gameObject.SetActive(false);
                    mComponent.TextureLeafBackAy[i].gameObject.SetActive(false);
                }
                // Status stays Flip during the praise voice; onCorrectVoice reopens taps or ends
                // the game.
                mCurrentLeafAmount -= 2;

                // random good job or nice going
                int goodjobIndex = UnityEngine.Random.Range(0, 2);               
                float delay = Singleton<AudioMgr>.Get.PlayVoice(GOODJOB[goodjobIndex], "HouseHunt/");
                Invoke("onCorrectVoice", delay);
            }
            else
            {
                // On a mismatch both leaves get their closed symbol back, their overlays are
                // hidden and taps reopen at once.
                mComponent.MovieClipPeep.setSequence("wrong", true);
                for (int i = 0; i < indexAy.Length; i++)
                {
                    mButtonLeaves[indexAy[i]].SetLeafSymb();
                    mComponent.TextureLeafBackAy[i].gameObject.SetActive(false);
                }
                mGameStatus = EGameStatus.Game;
            }
            // Emptying the set starts the next try.
            mTempButtonIndex.Clear();
        }
    }
    /// <summary>
    /// play game complete voice
    /// </summary>
    private void onCorrectVoice()
    {
        // Leaves remain, so play goes on. The restart button appears after the first match of a
        // round and stays until the board is cleared.
        if (mCurrentLeafAmount > 0)
        {
            mGameStatus = EGameStatus.Game;
            // check button reset show
            if (!mComponent.ButtonRestart.gameObject.activeSelf)
            {
                mComponent.ButtonRestart.gameObject.SetActive(true);
            }
        }
        else
        {
            // Board cleared: restart is hidden, and after the closing voice onGameCompleteVoice
            // starts the success clip.
            mGameStatus = EGameStatus.GameComplete;
            mComponent.ButtonRestart.gameObject.SetActive(false);
            float delay = Singleton<AudioMgr>.Get.PlayVoice("gotthemall", "HouseHunt/");
            Invoke("onGameCompleteVoice", delay);
        }
    }
    /// <summary>
    /// play game complete voice
    /// </summary>
    private void onGameCompleteVoice()
    {
        mComponent.MovieClipPeep.setSequence("success", true);
        // The play-again voice starts 1.2 s after the success clip. When that clip stops,
        // onMovieClipStop deals a new round.
        Invoke("onPlayGameCompletVoice", 1.2f);
    }
    /// <summary>
    /// play game complete voice
    /// </summary>
    private void onPlayGameCompletVoice()
    {
        Singleton<AudioMgr>.Get.PlayVoice("peepletsplayagain", "HouseHunt/");
    }
    #endregion
    #region public function
    /// <summary>
    /// button back callback
    /// </summary>
    public void OnBack()
    {
        Singleton<AudioMgr>.Get.StopVoice();
        // Stops voice, records this UI as the TempUI of UI2D, hides it and shows the games menu.
        Singleton<UI2D>.Get.TempUI = this;
        Visible = false;
        UIBase<UIGames>.Visible = true;
    }
    /// <summary>
    /// button restart callback
    /// </summary>
    public void OnRestart()
    {
        Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());
        // A leaf still flipping and a pending voice step belong to the old board.
        CancelInvoke();
        // For every leaf, its transform's tweens are killed and both flip callbacks are cleared,
        // so a flip still running cannot call into the new board.
        for (int i = 0; i < mButtonLeaves.Count; i++)
        {
            mButtonLeaves[i].transform.DOKill();
            mButtonLeaves[i].FlipHalfCallback = null;
            mButtonLeaves[i].FlipOverCompleteCallback = null;
        }
        mGameStatus = EGameStatus.Game;
        init();
    }

    /// <summary>
    /// skip callback
    /// </summary>
    public void OnSkip()
    {
        // Skip acts only while the tutorial voice is running.
        if (mGameStatus != EGameStatus.Tutorial)
        {
            return;
        }
        onTutorialEnd();
    }
    /// <summary>
    /// leaf button callback
    /// </summary>
    /// <param name="index">leaf index</param>
    public void OnLeaf(int index)
    {
        // A tap counts only in Game status, with fewer than two leaves turned, on a leaf not
        // already turned. Switching to Flip then blocks every other tap until the flip and its
        // voice are done.
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }
        if (mTempButtonIndex.Count >= MAX_TEMPBUTTON)
        {
            return;
        }
        if (mTempButtonIndex.Contains(index))
        {
            return;
        }
        mGameStatus = EGameStatus.Flip;
        mTempButtonIndex.Add(index);
        mCurrentSelectLeafIndex = index;
        mButtonLeaves[index].FlipHalfCallback = OnFlipHalf;
        mButtonLeaves[index].FlipOverCompleteCallback = OnFlipOverComplete;
        mButtonLeaves[index].FlipLeafOver();

        // row is index / 4, matching Hard's 4-per-line grid. On Hard, row 0 plays top, rows 1 and
        // 2 play middle, and row 3 plays bottom; Easy and Normal always play middle.
        int row = index / MAX_LEAFINSIDE_KIND;
        if (mMode == EMemoryLevel.Easy || mMode == EMemoryLevel.Normal)
        {
            mComponent.MovieClipPeep.setSequence("middle", true);
        }
        else
        {
            switch (row)
            {
                case 0:
                    mComponent.MovieClipPeep.setSequence("top", true);
                    break;
                case 1:
                case 2:
                    mComponent.MovieClipPeep.setSequence("middle", true);
                    break;
                default:
                    mComponent.MovieClipPeep.setSequence("bottom", true);
                    break;
            }
        }
    }
    /// <summary>
    /// when flip halfed
    /// </summary>
    /// <param name="leafKind">leaf icon kind</param>
    public void OnFlipHalf(int leafKind)
    {
        // The first turned leaf uses overlay 0 and the second uses overlay 1.
        int texIndex = 0;
        Texture2D topicTex = getTopicTexture(mCurrentSelectLeafIndex);
        if (mTempButtonIndex.Count == 1)
        {
            texIndex = 0;
        }
        else if (mTempButtonIndex.Count == MAX_TEMPBUTTON)
        {
            texIndex = 1;
        }

        UITexture texture = mComponent.TextureLeafBackAy[texIndex];
        // The overlay is placed on the leaf, starts flat in Y and grows to full height in 0.2 s.
        // It shows the topic picture through the mask for leafKind, which must be a key from 1 to
        // 4.
        texture.transform.localPosition = mButtonLeaves[mCurrentSelectLeafIndex].transform.localPosition;
        texture.transform.localScale = new Vector3(1, 0);
        texture.gameObject.SetActive(true);
        texture.material.SetTexture("_MainTex", topicTex);                 // house or animal texture
        texture.material.SetTexture("_Mask", mLeafInside[leafKind]);       // inside texture
        texture.transform.DOScaleY(1, 0.2f);
    }
    /// <summary>
    /// when flip over complete
    /// </summary>
    public void OnFlipOverComplete()
    {
        // The voice clip is named after the topic, and the pair is judged only once it has played.
        float delay = Singleton<AudioMgr>.Get.PlayVoice(mTopicList[mCurrentSelectLeafIndex], "HouseHunt/");
        Invoke("onHouseAndAnimalVoice", delay);
    }
    #endregion
    #region play
    /// <summary>
    /// play
    /// </summary>
    public void Play(EMemoryLevel level)
    {
        // The level is set before Visible so that the show step reads the new mode.
        mMode = level;
        Visible = true;
    }
    #endregion
}
