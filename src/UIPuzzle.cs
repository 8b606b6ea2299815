/*
 * Runs the jigsaw screen. InitComponent picks a 4:3 or 16:9 layout from the screen aspect, sizes
 * the background, and creates the PuzzleTexture builder and a hidden pool for cells. nextTopic
 * loads the current topic's picture into the builder, which later calls OnTextureCreate; that
 * method fills the scroll grid with cells that each show one slice, and records each cell's
 * correct position and snapping distance. Drag callbacks merge neighbouring pieces into shared
 * GroupNo groups, move groups together and lock a group once it is near its correct spot; when
 * every piece is locked, UINext offers the next topic. mGameStatus gates play, and a voiced
 * tutorial runs until a touch or key skips it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class UIPuzzle : UIBase<UIPuzzle>
{
    /// <summary>
    /// Logical board size in UI units; cell sizes, snapping distances and play-area margins are all
    /// fractions of it.
    /// </summary>
    static private Vector3 PUZZLESIZE = new Vector3(1920, 1080);
    /// <summary>
    /// Columns by rows for each EPuzzleLevel, indexed by the enum's integer value.
    /// </summary>
    static private Vector2[] PUZZLELEVEL = new Vector2[] 
        { 
            new Vector2(3, 2),          // Easy
            new Vector2(4, 3),          // Normal
            new Vector2(5, 4)           // Hard
        };

    private const string SUB_PUZZLETEXTURE = "Prefab/UI/Sub/PuzzleTexture";
    private const string SUB_PUZZLECELL = "Prefab/UI/Sub/PuzzleCell";
    /// <summary>
    /// createTopic builds one topic per picture, numbered 1 to TEXTURE_AMOUNT.
    /// </summary>
    private const int TEXTURE_AMOUNT = 5;
    private const int TOPIC_AMOUNT = 1;


    private UIPuzzleComponent mComponent;

    /// <summary>
    /// Queue of remaining topics; index 0 is always the board being played.
    /// </summary>
    private List<TTopic> mTopicList = new List<TTopic>();
    /// <summary>
    /// Every cell object ever created, current ones first; this list persists across boards so
    /// cells can be reused.
    /// </summary>
    private List<DragDropPuzzle> mPuzzleCellList = new List<DragDropPuzzle>();
    /// <summary>
    /// Pieces currently dropped in the play area; grouping, group moves and locking only look at
    /// this list.
    /// </summary>
    private List<DragDropPuzzle> mInPuzzleList = new List<DragDropPuzzle>();

    private PuzzleTexture mCreateTexture;
    private GameObject mCreateTextureObj;
    private GameObject mPuzzleCellPrefab;

    private bool mIs4X3;
    private bool mIsPrompt;                                 // 圖示提示
    private Transform mPoolRoot;
    private EPuzzleLevel mLevel;

    private EGameStatus mGameStatus;

    // 新手教學用
    private int mTutorialCount;
    private int[] mTutorialPromptList;

    private Vector2 mRealScreenSize;		// 實際螢幕大小

    /// <summary>
    /// Each layout has its own drag scale box, scroll view and grid; these properties return the
    /// one for the active layout.
    /// </summary>
    public DragDropScale DDS
    {
        get
        {
            if(mIs4X3)
            {
                return mComponent.DDS4X3;
            }
            else
            {
                return mComponent.DDS16X9;
            }
        }
        set
        {
            if(mIs4X3)
            {
                mComponent.DDS4X3 = value;
            }
            else
            {
                mComponent.DDS16X9 = value;
            }
        }
    }

    private UIScrollView mScrollView
    {
        get
        {
            if (mIs4X3)
            {
                return mComponent.ScrollView4X3;
            }
            else
            {
                return mComponent.ScrollView16X9;
            }
        }
        set
        {
            if (mIs4X3)
            {
                mComponent.ScrollView4X3 = value;
            }
            else
            {
                mComponent.ScrollView16X9 = value;
            }
        }
    }

    private UIGrid mGrid
    {
        get
        {
            if (mIs4X3)
            {
                return mComponent.Grid4X3;
            }
            else
            {
                return mComponent.Grid16X9;
            }
        }
        set
        {
            if (mIs4X3)
            {
                mComponent.Grid4X3 = value;
            }
            else
            {
                mComponent.Grid16X9 = value;
            }
        }
    }

    private float SpriteBGHeight
    {
        get
        {
            if(mIs4X3)
            {
                return mComponent.Sprite4X3BG.height;
            }
            else
            {
                // In the 16:9 layout the usable height is 60 units less than the background
                // sprite.
                return mComponent.Sprite16X9BG.height - 60;
            }
        }
    }

    /// <summary>
    /// Holds the play area's drawn edges as left, bottom, right and top, and is used to keep
    /// dropped groups inside.
    /// </summary>
    public Vector4 PuzzleAreaRect { set; get; }                        // 拼圖區

    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIPuzzleComponent>();

        mComponent.ButtonBack.SetCallback(OnBack);
        mComponent.ButtonRestart.SetCallback(OnRestart);
        mComponent.TogglePrompt.SetCallback(OnPrompt);

        UIRoot rootUI = UI2D.Get.GetComponent<UIRoot>();
        float _4x3 = 4f / 3f;
        float _16x9 = 16f / 9f;
        // 透過螢幕大小，來判斷是要出現在 4x3 的畫面或是 16x9 的畫面
        // offset 是偏移量，因為 Screen.width 不是都等於實際螢幕大小
        float offset = 3f;
        float screenSize = (float)Screen.width / Screen.height;
        // The cut-off lies a third of the way from 4:3 toward 16:9: 1.333 + 0.444 / 3 ≈ 1.481, so
        // a 3:2 screen at 1.5 gets the 16:9 layout.
        mIs4X3 = screenSize <= _4x3 + (_16x9 - _4x3) / offset;

        if (mIs4X3)
        {
            mComponent.GameObject4X3.SetActive(true);
            mComponent.GameObject16X9.SetActive(false);
        }
        else
        {
            mComponent.GameObject4X3.SetActive(false);
            mComponent.GameObject16X9.SetActive(true);
        }

        Vector2 rootSize = new Vector2(rootUI.manualWidth, rootUI.manualHeight);
        float xRatio = rootSize.x / Screen.width;
        float yRatio = rootSize.y / Screen.height;
        // Using the larger ratio gives the screen in UI units as it really is. For example, with a
        // manual size of 1920x1080 and a 2560x1080 screen, the ratios are 0.75 and 1, which gives
        // 2560x1080.
        float ratio = Mathf.Max(xRatio, yRatio);
        mRealScreenSize = new Vector2(Screen.width * ratio, Screen.height * ratio);

        // 16x8.8 拼圖區延伸到實際螢幕邊緣，不然兩邊黑
        if (mRealScreenSize.x > PUZZLESIZE.x)
        {
            // With a real width of 2560 this is (2560 - 1920) / 2 = 320, which pushes each anchor
            // 320 units outward.
            float offsetX = (mRealScreenSize.x - PUZZLESIZE.x) / 2;
            mComponent.TextureBG.leftAnchor.absolute = (int)offsetX;
            mComponent.TextureBG.rightAnchor.absolute = -(int)offsetX;
        }

        //==== 延後製作 ===========
        var prefPuzzle = Resources.Load(SUB_PUZZLETEXTURE) as GameObject;
        mCreateTextureObj = Instantiate(prefPuzzle);
        mCreateTextureObj.transform.localScale = Vector3.one;
        // The builder is placed far to the side so its cells stay out of the visible UI while the
        // picture is rendered.
        mCreateTextureObj.transform.localPosition = new Vector3(3000, 0);
        mCreateTexture = mCreateTextureObj.GetComponent<PuzzleTexture>();

        //==== 拼圖格子 ===========
        mPuzzleCellPrefab = Resources.Load(SUB_PUZZLECELL) as GameObject;
        
        mPoolRoot = new GameObject("PoolRoot").transform;
        mPoolRoot.SetParent(transform);
        mPoolRoot.localScale = Vector3.one;
        mPoolRoot.localPosition = Vector3.zero;
        // The pool stays inactive, so cells parked under it by hideAllCell are hidden together.
        mPoolRoot.gameObject.SetActive(false);

        PuzzleAreaRect = mComponent.GameObjectPuzzleRoot.GetComponent<UIWidget>().drawingDimensions;
    }

    protected override void InitData()
    {
        mIsPrompt = false;
        mGameStatus = EGameStatus.Tutorial;
        mTutorialCount = 0;
    }

    protected override void OnShow()
    {
        // Loading a topic starts the texture build; play and the tutorial begin at once, and the
        // pieces appear when OnTextureCreate runs.
        nextTopic();
        if (mGameStatus == EGameStatus.Tutorial)
        {
            UITutorial.Get.SetParent(transform);
            onTutorialVoice();
        }
    }

    protected override void Destroy()
    {
        // Frees the generated textures before the builder object is destroyed.
        mCreateTexture.DestroyCellGroup();
        
        Destroy(mCreateTextureObj);
        base.Destroy();
    }

    void Update()
    {
        // While the tutorial runs, any touch or key press ends it at once.
        if (mGameStatus != EGameStatus.Tutorial) { return; }

        if (Input.touchCount > 0 || Input.anyKeyDown)
        {
            skipTutorial();
        }
    }

    private void onTutorialVoice()
    {
        // Steps run from 0 to 2; once the count is 3, set by the last step or by skipTutorial, the
        // next call ends the tutorial.
        if (mTutorialCount < 0 || mTutorialCount > 2)
        {
            skipTutorial();
            return;
        }

        string voiceName = string.Format("intro_{0}", mTutorialCount + 1);
        // The returned voice length is used below as the delay before the next step, so each step
        // lasts as long as its narration.
        float delayTime = AudioMgr.Get.PlayVoice(voiceName, "PuzzleGame/");

        switch (mTutorialCount)
        {
            case 0:
                #region 移動拼圖
                Vector3 movePos = Vector3.zero;
                if(mIs4X3)
                {
                    movePos = new Vector3(0, -mRealScreenSize.y / 2);
                }
                else
                {
                    // In 16:9 the hand points 168 units left of the right edge at the bottom; in
                    // 4:3 it points at the bottom centre.
                    movePos = new Vector3(mRealScreenSize.x / 2 - 168, -mRealScreenSize.y / 2);
                }
                UITutorial.Get.SetHandPosition(10, movePos);
                break;
            #endregion
            case 1:

                #region 開啟提示
                Vector3 promptPos = Vector3.zero;
                if (mIs4X3)
                {
                    promptPos = new Vector3(126, -mRealScreenSize.y / 2 + 220);
                }
                else
                {
                    promptPos = new Vector3(mRealScreenSize.x / 2 - 168 + 126, -mRealScreenSize.y / 2 + 220);
                }
                UITutorial.Get.SetHandPosition(11, promptPos);
                break;
            #endregion
            case 2:

                #region 拼圖提示
                UITutorial.Visible = false;

                // Builds a shuffled order of cell indices so the hint tour shows the pieces in
                // random order.
                mTutorialPromptList = new int[mPuzzleCellList.Count];
                for (int i = 0; i < mPuzzleCellList.Count; i++)
                {
                    mTutorialPromptList[i] = i;
                }
                RandomUtil.Shuffle(mTutorialPromptList);

                StartCoroutine(onTutorialPrompt(0));
                break;
            #endregion
            default:
                UITutorial.Visible = false;
                break;

        }
        mTutorialCount++;
        // Schedules the next step by name, which lets skipTutorial cancel it with CancelInvoke.
        Invoke("onTutorialVoice", delayTime);
    }

    /// <summary>
    /// Shows the correct spot of one piece each second and wraps back to the first after the last,
    /// for as long as the status stays Tutorial; once it changes, it hides the hint and stops.
    /// </summary>
    IEnumerator onTutorialPrompt(int index)
    {
        showPrompt(mPuzzleCellList[mTutorialPromptList[index]]);

        yield return new WaitForSeconds(1f);

        if(mGameStatus == EGameStatus.Tutorial)
        {
            int next = index + 1;
            if (next >= mTutorialPromptList.Length)
            {
                next = 0;
            }
            // Yielding the nested enumerator makes Unity run the next step inside this coroutine.
            yield return onTutorialPrompt(next);
        }
        else
        {
            hidePrompt();
        }
    }

    private void skipTutorial()
    {
        // Setting the count past the last step makes any onTutorialVoice call that is already
        // running end the tutorial.
        mTutorialCount = 3;

        if(IsInvoking("onTutorialVoice"))
        {
            CancelInvoke("onTutorialVoice");
        }
        
        AudioMgr.Get.StopVoice();
        hidePrompt();
        UITutorial.Visible = false;
        mGameStatus = EGameStatus.Game;
    }

    //取下一關
    private void nextTopic()
    {
        if (mTopicList.Count == 0)
        {
            // An empty queue is refilled with a newly shuffled set, at the start and after all
            // topics or a restart.
            createTopic();
        }

        mInPuzzleList.Clear();
        mComponent.TexturePrompt.gameObject.SetActive(false);
        var texture = Resources.Load("Texture/" + mTopicList[0].TextureName) as Texture2D;
        mCreateTexture.gameObject.SetActive(true);
        // The puzzle area stays hidden until OnTextureCreate has laid out the new cells.
        mComponent.GameObjectPuzzleRoot.SetActive(false);

        mCreateTexture.SetData(mTopicList[0].SizeBoardX, mTopicList[0].SizeBoardY, texture);
        mComponent.TextureBG.mainTexture = texture;

        StartCoroutine(ShowLevelText());

        System.GC.Collect();
    }

    IEnumerator ShowLevelText()
    {
        mComponent.LabelLevel.gameObject.SetActive(true);
        mComponent.LabelLevel.text = string.Format("{0} X {1}", mTopicList[0].SizeBoardX, mTopicList[0].SizeBoardY);
        yield return new WaitForSeconds(2);
        mComponent.LabelLevel.gameObject.SetActive(false);

        // Play is allowed after the level label has shown for 2 seconds, which also ends a restart
        // or completion state; a running tutorial sets it itself when it ends.
        if (mGameStatus != EGameStatus.Tutorial) { mGameStatus = EGameStatus.Game; }
    }

    //隨機組拼圖關卡
    private void createTopic()
    {
        mTopicList.Clear();
        // Makes the numbers 1 to 5, shuffles them and adds one topic per number at the current
        // level's board size; {0:00} gives names such as Puzzle_03.
        int[] texNumbers = new int[TEXTURE_AMOUNT];
        for (int i = 0; i < TEXTURE_AMOUNT; i++)
        {
            texNumbers[i] = i + 1;
        }
        RandomUtil.Shuffle(texNumbers);

        int index = (int)mLevel;
        for (int i = 0; i < texNumbers.Length; i++)
        {
            TTopic topic = new TTopic((int)PUZZLELEVEL[index].x, (int)PUZZLELEVEL[index].y, string.Format("Puzzle_{0:00}", texNumbers[i]));
            mTopicList.Add(topic);
        }
    }

    private void hideAllCell()
    {
        if(mPuzzleCellList.Count == 0){ return; }

        for(int i = 0 ; i < mPuzzleCellList.Count ; ++i)
        {
            // Cells are parked in the inactive pool, not destroyed, so addCell can reuse them on
            // the next board.
            mPuzzleCellList[i].transform.SetParent(mPoolRoot);
            mPuzzleCellList[i].gameObject.SetActive(false);
        }

    }

    private GameObject addCell(GameObject parent, GameObject prefab, int index)
    {
        // Reuses the cell at this index if one exists, else creates a new one, which keeps list
        // index equal to cellIndex.
        if(mPuzzleCellList.Count <= index)
        {
            GameObject newObj = NGUITools.AddChild(parent, prefab);
            mPuzzleCellList.Add(newObj.GetComponent<DragDropPuzzle>());
            
            return newObj;
        }
        else
        {
            mPuzzleCellList[index].transform.SetParent(parent.transform);
            return mPuzzleCellList[index].gameObject;
        }
    }

    /// <summary>
    /// Gives the grid's cells random two-digit names; OnTextureCreate then sorts the grid by name,
    /// so the tray order is random. The padding keeps name order equal to number order up to 99.
    /// </summary>
    private void shufflePuzzle()
    {
        int count = mGrid.transform.childCount;

        int rightNum;
        List<int> order = new List<int>(count);
        for(int i = 0; i < count; ++i)
        {
            order.Add(i);
        }

        order.ShuffleList();

        for (int i = 0 ; i < count ; ++i)
        {
            rightNum = order[i];
            mPuzzleCellList[i].gameObject.name = string.Format("PuzzleCell{0:00}", rightNum);
        }
    }

    void waitNextTopic()
    {
        // Drops the finished topic so index 0 becomes the next one.
        mTopicList.RemoveAt(0);
        mGameStatus = EGameStatus.Game;
        nextTopic();
    }

    public void CheckPuzzleComplete()
    {
        int amount = mTopicList[0].SizeBoardX * mTopicList[0].SizeBoardY;
        for (int i = 0; i < amount; ++i)
        {
            // Any piece still interactable means the board is not finished.
            if (mPuzzleCellList[i].interactable == true) { return; }
        }

        mGameStatus = EGameStatus.GameComplete;

        // Integer Random.Range excludes 3, so this picks playagain1 or playagain2.
        int index = Random.Range(1, 3);
        string voiceName = "playagain" + index;
        AudioMgr.Get.PlayVoice(voiceName, "PuzzleGame/");
        AudioMgr.Get.PlaySound("Harp", "UI/");

        // Passes waitNextTopic and OnBack to the next-level prompt as its two callbacks.
        UINext.Get.SetNext(waitNextTopic, OnBack);
    }

    public void RepositionScrollView()
    {
        int count = mGrid.transform.childCount;
        if (count > 0) { count--; }
        // The last cell's scroll offset: with 6 cells of width 200, this is -1000. Scrolling
        // further than this springs back.
        float maxPos = count * mGrid.cellWidth * -1;

        if (mScrollView.transform.localPosition.x < maxPos)
        {
            SpringPanel.Begin(mScrollView.gameObject, new Vector3(maxPos, 0), 8f);
        }
    }

    /// <summary>
    /// Collects the dragged piece's group. It then tests every other placed piece that is a grid
    /// neighbour of a group member, up, down, left or right. For each one, it works out where that
    /// member should sit relative to the other piece.
    /// </summary>
    public void CheckInPuzzleGroup(DragDropPuzzle curPuzzle)
    {
        int groupNo = curPuzzle.GroupNo;
        List<DragDropPuzzle> tempList = new List<DragDropPuzzle>();

        for (int i = 0; i < mInPuzzleList.Count; i++)
        {
            if (mInPuzzleList[i].GroupNo == groupNo)
            {
                tempList.Add(mInPuzzleList[i]);
            }
        }

        for (int i = 0; i < mInPuzzleList.Count; i++)
        {
            if (mInPuzzleList[i].GroupNo == groupNo) { continue; }
            DragDropPuzzle tempPuzzle = mInPuzzleList[i];

            for (int j = 0; j < tempList.Count; j++)
            {
                DragDropPuzzle movePuzzle = tempList[j];

                if ((movePuzzle.PosX == tempPuzzle.PosX && (movePuzzle.PosY == tempPuzzle.PosY - 1 || movePuzzle.PosY == tempPuzzle.PosY + 1)) ||
                    (movePuzzle.PosY == tempPuzzle.PosY && (movePuzzle.PosX == tempPuzzle.PosX - 1 || movePuzzle.PosX == tempPuzzle.PosX + 1)))
                {
                    // Offsets between correct positions stay fixed. For example, RightPos values
                    // (-640,270) and (0,270) differ by (-640,0), so if the neighbour is at
                    // (100,50), the member belongs at (-540,50).
                    Vector3 move = movePuzzle.RightPos - tempPuzzle.RightPos;
                    Vector3 tempPos = tempPuzzle.transform.localPosition + move;
                    move = tempPos - movePuzzle.transform.localPosition;

                    // Within the snap distance, the whole dragged group shifts by the same amount
                    // and takes the neighbour's GroupNo. After that, no other member is tested
                    // against this neighbour.
                    if (move.magnitude < movePuzzle.DockValue)
                    {
                        for (int j1 = 0; j1 < tempList.Count; j1++)
                        {
                            tempList[j1].transform.localPosition += move;
                            tempList[j1].GroupNo = tempPuzzle.GroupNo;
                        }
                        break;
                    }
                }
            }
        }

    }

    public void CheckCorrectPos(DragDropPuzzle puzzle)
    {
        // Pieces can only lock during Game, so placements made during the tutorial, a restart or
        // completion are ignored.
        if (mGameStatus != EGameStatus.Game) { return; }

        int groupNo = puzzle.GroupNo;
        Vector3 move = puzzle.RightPos - puzzle.transform.localPosition;

        // Too far from the correct spot: only a click sounds and the piece stays movable.
        if (move.magnitude > puzzle.DockValue)
        {
            AudioMgr.Get.PlaySound("click", "NightLight/");
            return;

        }

        // The whole group moves by the same offset and is locked by turning off its collider and
        // interactable. Because grouped pieces already keep their correct spacing, each one lands
        // on its own RightPos.
        for (int i = 0; i < mInPuzzleList.Count; i++)
        {
            if (mInPuzzleList[i].GroupNo != groupNo) { continue; }
            mInPuzzleList[i].transform.localPosition += move;
            mInPuzzleList[i].GetComponent<BoxCollider>().enabled = false;
            mInPuzzleList[i].interactable = false;

            AudioMgr.Get.PlaySound("LivesPop", "UI/");
        }

        CheckPuzzleComplete();
    }

    public void AddInPuzzle(DragDropPuzzle puzzle, bool isInPuzzle)
    {
        if (isInPuzzle)
        {
            if (!mInPuzzleList.Contains(puzzle))
            {
                mInPuzzleList.Add(puzzle);
            }
            // Entering the play area may merge the piece into a neighbouring group.
            CheckInPuzzleGroup(puzzle);
        }
        else
        {
            if (mInPuzzleList.Contains(puzzle))
            {
                mInPuzzleList.Remove(puzzle);
            }
        }
    }

    public void OnTextureCreate(Texture2D texture)
    {
        mCreateTexture.gameObject.SetActive(false);

        hideAllCell();

        int sizeBoardX = mTopicList[0].SizeBoardX;
        int sizeBoardY = mTopicList[0].SizeBoardY;


        for (int y = 0; y < sizeBoardY; y++)
        {
            for (int x = 0; x < sizeBoardX; x++)
            {
                int cellIndex = x + sizeBoardX * y;

                GameObject cell = addCell(mGrid.gameObject, mPuzzleCellPrefab, cellIndex);
                cell.SetActive(true);

                UITexture uiTexture = cell.GetComponent<UITexture>();
                uiTexture.mainTexture = texture;
                // Each cell gets an equal share of twice the board size, which matches the doubled
                // picture from PuzzleTexture; a 3x2 board gives 1280x1080.
                uiTexture.width = ((int)(PUZZLESIZE.x * 2)) / sizeBoardX;
                uiTexture.height =((int)(PUZZLESIZE.y * 2)) / sizeBoardY;
                // UV origin is at the bottom, so row 0 takes the top slice: on 3x2, cell (1,0)
                // gets (0.333, 0.5, 0.333, 0.5).
                Rect newRect = new Rect(x * 1f / sizeBoardX, 1f - (y + 1) * 1f / sizeBoardY, 1f / sizeBoardX, 1f / sizeBoardY);
                uiTexture.uvRect = newRect;

                BoxCollider cellCollider = cell.GetComponent<BoxCollider>();
                cellCollider.enabled = true;
                cellCollider.size = new Vector3(uiTexture.width * 0.5f, uiTexture.height * 0.5f);

                // Scales the cell so its height fits the tray background; the same value is given
                // to the drag scale box as its drop scale.
                float newScale = SpriteBGHeight / uiTexture.height;
                cell.transform.localScale = new Vector3(newScale, newScale);
                DDS.DropScale = newScale;


                float cellWidth = mTopicList[0].SizeCellX;
                float cellHeight = mTopicList[0].SizeCellY;
                DragDropPuzzle puzzle = cell.GetComponent<DragDropPuzzle>();
                puzzle.interactable = true;
                // Centres the board on the origin. For 3x2 with 640x540 cells, cell (0,0) gets (0
                // - 960 + 320, 0 + 540 - 270) = (-640, 270).
                puzzle.RightPos = new Vector3(x * cellWidth - sizeBoardX * cellWidth / 2 + cellWidth / 2, -y * cellHeight + sizeBoardY * cellHeight / 2 - cellHeight / 2);
                // For 640x540 cells, the snap distance is 540 / 4 = 135 units.
                puzzle.DockValue = mTopicList[0].DockValue;
                puzzle.IsTheLast = cellIndex == (sizeBoardX * sizeBoardY - 1);
                puzzle.IsInPuzzleArea = false;
                puzzle.restriction = UIDragDropItem.Restriction.Vertical;
                puzzle.PosX = x;
                puzzle.PosY = y;
                // Each piece starts as its own group, numbered by its cell index.
                puzzle.GroupNo = cellIndex;   
            }
        }

        shufflePuzzle();

        // Sorting by name applies the random names from shufflePuzzle.
        mGrid.sorting = UIGrid.Sorting.Alphabetic;
        mGrid.Reposition();
        mScrollView.ResetPosition();
        mComponent.GameObjectPuzzleRoot.SetActive(true);
    }

    public void OnMovePuzzleGroup(Vector3 delta, DragDropPuzzle curPuzzle)
    {
        int groupNo = curPuzzle.GroupNo;
        // Moves every other piece in the dragged piece's group by the same drag delta.
        for(int i = 0; i < mInPuzzleList.Count; i++)
        {
            if(mInPuzzleList[i] == curPuzzle) { continue; }
            if (mInPuzzleList[i].GroupNo == groupNo)
            {
                mInPuzzleList[i].transform.localPosition += delta;
            }
        }
    }

    public void OnCheckTheLastPuzzle(DragDropPuzzle currentPuzzle , bool isStart)
    {
        // Only the 16:9 layout hides the scale box, and only while the last piece is being
        // dragged.
        if(mIs4X3){ return; }
        if(!currentPuzzle.IsTheLast){ return; }

        if(isStart)
        {
            DDS.gameObject.SetActive(false);
        }
        else
        {
            DDS.gameObject.SetActive(true);
        }
    }

    public void OnCheckGroupPuzzleDrag(DragDropPuzzle currentPuzzle, bool isStart)
    {
        if(!currentPuzzle.IsInPuzzleArea) { return; }

        // 不能離開拼圖區
        int groupNo = currentPuzzle.GroupNo;
        int len = 0;
        for(int i = 0; i < mInPuzzleList.Count; i++)
        {
            if (mInPuzzleList[i].GroupNo == groupNo)
            {
                len++;
            }
        }

        // The scale box is hidden only while a group of two or more pieces is dragged.
        if (len > 1)
        {
            // 開始拖曳的時候關掉 ScaleBox
            if (isStart)
            {
                DDS.gameObject.SetActive(false);
            }
            else
            {
                DDS.gameObject.SetActive(true);
            }
        }

        if (!isStart)
        {
            Vector3 newPos = currentPuzzle.transform.localPosition;
            // A piece dropped within a third of a cell of an edge is pulled to half a cell inside
            // it. On 3x2, the margin is 1920 / 3 / 3 = 213 and the offset is 320.
            int marginX = (int)PUZZLESIZE.x / mTopicList[0].SizeBoardX / 3;
            int marginY = (int)PUZZLESIZE.y / mTopicList[0].SizeBoardY / 3;
            int offsetX = (int)PUZZLESIZE.x / mTopicList[0].SizeBoardX / 2;
            int offsetY = (int)PUZZLESIZE.y / mTopicList[0].SizeBoardY / 2;

            if (newPos.x < PuzzleAreaRect.x + marginX) { newPos.x = PuzzleAreaRect.x + offsetX; }
            if (newPos.x > PuzzleAreaRect.z - marginX) { newPos.x = PuzzleAreaRect.z - offsetX; }
            if (newPos.y < PuzzleAreaRect.y + marginY) { newPos.y = PuzzleAreaRect.y + offsetY; }
            if (newPos.y > PuzzleAreaRect.w - marginY) { newPos.y = PuzzleAreaRect.w - offsetY; }

            Vector3 deltaPos = newPos - currentPuzzle.transform.localPosition;
            currentPuzzle.transform.localPosition = newPos;
            // The rest of the group follows the clamped piece by the same correction.
            OnMovePuzzleGroup(deltaPos, currentPuzzle);
        }
    }

    private void showPrompt(DragDropPuzzle currentPuzzle)
    {
        UITexture cellTexture = currentPuzzle.GetComponent<UITexture>();
        mComponent.TexturePrompt.gameObject.SetActive(true);
        mComponent.TexturePrompt.mainTexture = cellTexture.mainTexture;
        mComponent.TexturePrompt.width = cellTexture.width;
        mComponent.TexturePrompt.height = cellTexture.height;
        mComponent.TexturePrompt.uvRect = cellTexture.uvRect;
        // The hint shows the piece's own slice at its correct position on the board.
        mComponent.TexturePrompt.transform.localPosition = currentPuzzle.RightPos;
    }

    private void hidePrompt()
    {
        mComponent.TexturePrompt.gameObject.SetActive(false);
    }

    public void OnShowPrompt(DragDropPuzzle currentPuzzle)
    {
        // Hints show only while the prompt toggle is on.
        if(!mIsPrompt) { return; }

        showPrompt(currentPuzzle);
    }

    public void OnHidePrompt()
    {
        if (!mIsPrompt) { return; }
        hidePrompt();
    }

    public void OnBack()
    {
        UI2D.Get.TempUI = this;
        UIBase<UIPuzzle>.Visible = false;
        UIGames.Visible = true;
    }

    public void OnRestart()
    {
        // Restart is ignored except during Game; the status stays Restart until ShowLevelText
        // ends.
        if (mGameStatus != EGameStatus.Game) { return; }

        Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());

        // Clearing the queue makes nextTopic build a new shuffled set.
        mTopicList.Clear();
        mGameStatus = EGameStatus.Restart;
        nextTopic();
    }

    public void OnPrompt()
    {
        mIsPrompt = UIToggle.current.value;
    }

    public enum EPuzzleLevel
    {
        Easy, Normal, Hard
    }

    public void Play(EPuzzleLevel level)
    {
        // The level is read by createTopic the next time the topic queue is empty.
        mLevel = level;
        UIBase<UIPuzzle>.Visible = true;
    }

    private enum EGameStatus
    {
        Tutorial,     // 新手教學
        Restart,      // 重新排
        Game,         // 遊戲進行中
        GameComplete, // 完成，準備下一關
    }

    private struct TTopic
    {
        public int SizeBoardX;
        public int SizeBoardY;
        public string TextureName;

        public TTopic(int sizeBoardX, int sizeBoardY, string textureName)
        {
            SizeBoardX = sizeBoardX;
            SizeBoardY = sizeBoardY;
            TextureName = textureName;
        }

        public float SizeCellX
        {
            get
            {
                // For 3 columns this is 1920 / 3 = 640 units; the division is in floating point,
                // unlike PuzzleTexture's pixel sizes.
                return (PUZZLESIZE.x / SizeBoardX);
            }
        }

        public float SizeCellY
        {
            get
            {
                return (PUZZLESIZE.y / SizeBoardY);
            }
        }

        public float DockValue
        {
            get
            {
                // A quarter of the shorter cell side is the distance within which a piece snaps to
                // a neighbour or locks into place.
                return ((Mathf.Min(SizeCellX, SizeCellY) / 4));
            }
        }
    }

}
