/*
 * Runs a stage-based placement puzzle. Each stage record from GameData.DQuackSnacks builds fixed
 * pieces under AnchorUp and draggable pieces under AnchorDown. PutItem, called with a dropped
 * piece, uses mStage.PutItems to fit it into one or two free slots or send it back. Chains of
 * Invoke calls order the voices, hint hands and layer changes, and initStage cancels any that are
 * still pending. Stage 1 comes first. nextStage then picks random stages from rising number
 * ranges, and on its fifth call the finish screen takes over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UIQuackSnacks : UIBase<UIQuackSnacks>
{
    /// <summary>
    /// Scene references fetched in InitComponent; every other method uses them.
    /// </summary>
    private UIQuackSnacksComponent mComponent;

    /// <summary>
    /// The current stage's pieces, fixed ones first and then draggable ones; as long as every
    /// UpItems entry is a valid prefab index, itemList[i] is the fixed piece named i.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();

    /// <summary>
    /// The current stage record; its PutItems array is reset on each load and then holds, for each
    /// slot, 0 when free or the number of the piece that fills it.
    /// </summary>
    private TQuackSnacks mStage;

    private int mStageNo = 1;

    /// <summary>
    /// Counts stages left by completion or skip in this run; nextStage uses it to choose the next
    /// number range and to end the run at Max_StageCount.
    /// </summary>
    private int mStageCount = 0;
    private int Max_StageCount = 5;


    public UIQuackSnacks(){}
    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIQuackSnacksComponent>();
		mComponent.ButtonBack.SetCallback(OnBack);
		mComponent.ButtonTree.SetCallback(OnClickTree);
		mComponent.ButtonNext.SetCallback(OnNext);
        mComponent.ButtonSkip.SetCallback(OnSkip);
        mComponent.ButtonRestart.SetCallback(OnRestart);
	    // Next and Restart start hidden; initStage shows Restart only for stages after 1.
	    mComponent.ButtonNext.gameObject.SetActive(false);
        mComponent.ButtonRestart.gameObject.SetActive(false);
    }

    protected override void InitData()
    {
        StopVoiceWhenHide = true;
        // mStageNo starts at 1, so the first load builds the stage that has the hand hints and
        // intro voices.
        initStage (mStageNo);
    }

    /// <summary>
    /// Waits sec seconds, then shows the hole hint 300 units below the dragged piece and, after 1.2
    /// seconds, starts sliding it toward itemList[0]; nothing shows if UIGameAndVideo is visible or
    /// HandToHole has been cleared.
    /// </summary>
    private IEnumerator showHandToHole(Transform trans,float sec)
    {
        yield return new WaitForSeconds (sec);
        if (mComponent.HandToHole && !UIGameAndVideo.Visible)
        {
            mComponent.HandToHole.SetActive(true);
            Vector3 resultPos = new Vector3(trans.localPosition.x, trans.localPosition.y - 300, 0);
            mComponent.HandToHole.transform.localPosition = resultPos;
            Invoke("handMoveToHole", 1.2f);
        }
    }

    private void hideHandToHole()
    {
        if (mComponent.HandToHole)
        {
            mComponent.HandToHole.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the hand over 1.2 seconds to 300 units below the first fixed piece, then hides it
    /// after 2 seconds.
    /// </summary>
    private void handMoveToHole()
    {
        if (mComponent.HandToHole && !UIGameAndVideo.Visible)
        {
            Vector3 resultPos = new Vector3(itemList[0].transform.localPosition.x, itemList[0].transform.localPosition.y - 300, 0);
            mComponent.HandToHole.transform.DOLocalMove(resultPos,1.2f);
            Invoke("hideHandToHole",2);
        }
    }

    /// <summary>
    /// Second step of the stage 1 intro: plays intro_2 and uses its returned length to schedule the
    /// instructions; the chain stops once HandToTree is null.
    /// </summary>
    private void voiceIntro2()
    {
        if (mComponent.HandToTree)
        {
            float d = Singleton<AudioMgr>.Get.PlayVoice("intro_2", "QuackSnacks/");
            Invoke("voiceInstructions_1",d);
        }
    }

    private void voiceInstructions_1()
    {
        // The tree hint appears only while neither UIGameAndVideo nor UIGames is visible.
        if (mComponent.HandToTree && !UIGameAndVideo.Visible && !UIGames.Visible)
        {
            Singleton<AudioMgr>.Get.PlayVoice("instructions_1", "QuackSnacks/");
            mComponent.HandToTree.SetActive(true);
        }
    }

    /// <summary>
    /// Runs 0.1 seconds after initStage. It puts the hummingbird and each non-Hole piece on the
    /// InGame layer, using the piece's Sprite child when it has one. It then starts the opening
    /// voice: the intro chain for stage ID 1, otherwise the stage's StartVoice if one is set.
    /// </summary>
    private void setItemLayer()
    {
        mComponent.Ball.SetActive(false);
        mComponent.HummingBird.layer = LayerMask.NameToLayer("InGame");

        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].tag != "Hole")
            {
                Transform spriteTrans = itemList[i].transform.Find("Sprite");
                if (spriteTrans != null)
                {
                    spriteTrans.gameObject.layer = LayerMask.NameToLayer("InGame");
                }
                else
                {
                    itemList[i].layer = LayerMask.NameToLayer("InGame");
                }
            }
        }

        if (mStage.StageID == 1)
        {
            float d = Singleton<AudioMgr>.Get.PlayVoice("intro_1", "QuackSnacks/");
            Invoke("voiceIntro2", d);
        }
        else if (!string.IsNullOrEmpty(mStage.StartVoice))
        {
            Singleton<AudioMgr>.Get.PlayVoice(mStage.StartVoice,"QuackSnacks/");
        }

    }
    
    private void initStage(int no)
    {
        // Pending voices, hints and setItemLayer calls from the previous stage are cancelled so
        // they cannot run on the new board.
        CancelInvoke();
        mComponent.ButtonSkip.gameObject.SetActive(no == 1);
        mComponent.ButtonRestart.gameObject.SetActive(no > 1);
        
        for (int i = 0; i < itemList.Count; i++)
        {
            Destroy(itemList[i]);
        }
        itemList.Clear();

        // For an unknown stage number the board stays empty and mStage keeps the previous record,
        // but setItemLayer is still scheduled.
        if (GameData.DQuackSnacks.ContainsKey(no))
        {
            mStage = GameData.DQuackSnacks[no];
            // PutItems becomes a copy of UpItems, so non-zero entries start as occupied and 0
            // entries start as open slots.
            System.Array.Resize(ref mStage.PutItems, mStage.UpItems.Length);
            for (int i = 0; i < mStage.PutItems.Length; i++)
            {
                mStage.PutItems[i] = mStage.UpItems[i];
            }

            mComponent.ButtonTree.transform.localPosition = new Vector3(mStage.TreeX,mStage.TreeY,0);
            mComponent.AnimatorQuack.transform.localPosition = new Vector3(mStage.QuackX,mStage.QuackY,0);
            mComponent.AnimatorQuack.transform.localEulerAngles = new Vector3(0, mStage.QuackRotation, 0);

            //创建下层的item
            for (int i = 0; i < mStage.UpItems.Length; i++)
            {
                int itemNo = mStage.UpItems[i];
                // Prefab indices outside Items are skipped, which shifts every later itemList
                // index down by one.
                if (itemNo >= 0 && itemNo < mComponent.Items.Length)
                {
                    GameObject item = Instantiate(mComponent.Items[itemNo]);
                    // Fixed pieces are named by slot index, so a Hole surface's name parses back
                    // to its slot in PutItem.
                    item.name = "" + i;
                    item.transform.parent = mComponent.AnchorUp.transform;
                    setSpriteCollider(item, true);
                    item.transform.localPosition = new Vector3(mStage.UpX[i], mStage.UpY[i], 0);
                    item.transform.localScale = new Vector3(2.35f, 2.35f, 1);

                    itemList.Add(item);
                }
            }

            //创建上层的item
            for (int i = 0; i < mStage.DownItems.Length; i++)
            {
                int itemNo = mStage.DownItems[i];
                if (itemNo >= 0 && itemNo < mComponent.Items.Length)
                {
                    GameObject item = Instantiate(mComponent.Items[itemNo]);
                    // Draggable pieces are named 100, 200, 300 and so on (the third one is 300);
                    // this number is what PutItems stores for the slot the piece fills.
                    item.name = "" + ((i + 1) * 100);
                    // Sprite colliders stay off until the piece is placed in a slot.
                    setSpriteCollider(item, false);

                    UIDragDropItemQuack dragItem = item.AddComponent<UIDragDropItemQuack>();
                    UIButton button = item.AddComponent<UIButton>();
                    button.tweenTarget = item;
                    button.hover = new Color32(180, 180, 180, 255);
                    button.pressed = new Color32(180, 180, 180, 255);

                    item.transform.parent = mComponent.AnchorDown.transform;
                    item.transform.localPosition = new Vector3(mStage.DownX[i], mStage.DownY[i], 0);
                    item.transform.localScale = new Vector3(2.35f, 2.35f, 1);

                    // Taken after parenting and placement, so it holds the piece's starting world
                    // position.
                    dragItem.OriginalPosition = item.transform.position;

                    itemList.Add(item);
                }
            }
        }

       
        //set layer
        Invoke("setItemLayer", 0.1f);
    }

    /// <summary>
    /// A piece with a UISprite no wider than 60, or with no UISprite, fills one slot; wider pieces
    /// need two neighbouring slots.
    /// </summary>
    private bool isSingle(GameObject item)
    {
        UISprite uiSprite = item.GetComponent<UISprite>();
        if (uiSprite != null)
        {
            return uiSprite.width <= 60;
        }
        return true;
    }

    /// <summary>
    /// Clears every slot that holds this piece number, so a piece that filled one or two slots
    /// leaves none behind.
    /// </summary>
    private void resetPutIndex(int index)
    {
        for (int i = 0; i < mStage.PutItems.Length; i++)
        {
            if (mStage.PutItems[i] == index)
            {
                mStage.PutItems[i] = 0;
            }
        }
    }

    /// <summary>
    /// A single piece needs slot k to be 0. A double piece needs k below the last index, UpItems[k]
    /// equal to 0, and slots k and k+1 each free or already holding this piece. Example: with
    /// PutItems {0,0,5}, a double piece 100 fits at k=0 but not at k=1, because slot 2 holds 5.
    /// Negative k always fails.
    /// </summary>
    private bool canPut(int upIndex, int downIndex, bool single)
    {
        if (upIndex >= 0)
        {
            if (single)
            {
                return mStage.PutItems[upIndex] == 0;
            }
            else
            {
                if (upIndex < mStage.UpItems.Length - 1 && mStage.UpItems[upIndex] == 0)
                {
                    if (mStage.PutItems[upIndex + 1] == 0 || mStage.PutItems[upIndex + 1] == downIndex)
                    {
                        if (mStage.PutItems[upIndex] == 0 || mStage.PutItems[upIndex] == downIndex)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sets both kinds of 2D collider on the Sprite child; a piece without that child is left
    /// unchanged.
    /// </summary>
    private void setSpriteCollider(GameObject item, bool enable)
    {
        Transform spriteTrans = item.transform.Find("Sprite");
        if (spriteTrans != null)
        {
            BoxCollider2D boxCollider2DSprite = spriteTrans.gameObject.GetComponent<BoxCollider2D>();
            if (boxCollider2DSprite != null)
            {
                boxCollider2DSprite.enabled = enable;
            }
            PolygonCollider2D polygonCollider2D = spriteTrans.gameObject.GetComponent<PolygonCollider2D>();
            if (polygonCollider2D != null)
            {
                polygonCollider2D.enabled = enable;
            }
        }
    }

    /// <summary>
    /// Frees the piece's old slots, snaps it to the surface's world position, turns its colliders
    /// on and records it in slot upIndex, and also in upIndex+1 for a double piece that is not in
    /// the last slot.
    /// </summary>
    private void putItem(GameObject item, GameObject surface, int upIndex, int downIndex, bool single)
    {
        resetPutIndex(downIndex);
        item.transform.position = surface.transform.position;
        setSpriteCollider(item, true);
        // Tire pieces move 120 to the right after snapping, and Spring pieces move 68 right and 6
        // up.
        if (item.tag == "Tire")
        {
            item.transform.localPosition = new Vector3(item.transform.localPosition.x + 120, item.transform.localPosition.y, item.transform.localPosition.z);
        }
        else if (item.tag == "Spring")
        {
            item.transform.localPosition = new Vector3(item.transform.localPosition.x + 68, item.transform.localPosition.y + 6, item.transform.localPosition.z);
        }
        
        mStage.PutItems[upIndex] = downIndex;
        if (single == false && upIndex < mStage.PutItems.Length - 1)
        {
            mStage.PutItems[upIndex + 1] = downIndex;
        }

        //查找所有，如果全部放好，播放cheer
		if (mStageNo > 1) 
		{
			for (int i = 0; i < mStage.PutItems.Length; i++) 
			{
				if (mStage.PutItems [i] == 0) {
					return;
				}
			}
			Singleton<AudioMgr>.Get.PlayVoice ("done_4", "QuackSnacks/");
		}
    }

    //设置item放置的地方
    public void PutItem(GameObject item, GameObject surface, Vector3 originalPosition)
    {
        int upIndex = -1;
        int downIndex = -1;

        int.TryParse(item.name, out downIndex);
        if (surface != null && surface.tag == "Hole")
        {
            // TryParse gives 0 when the name is not a number, so slot 0 is then tried.
            int.TryParse(surface.name, out upIndex);

            //设置放置的地方
            bool single = isSingle(item);
            //如果可以放下
            if (canPut(upIndex, downIndex, single))
            {
                putItem(item, surface, upIndex, downIndex, single);
            }
            else if (canPut(upIndex - 1, downIndex, single))
            {
                //如果相邻的可以放下
                putItem(item, itemList[upIndex - 1], upIndex - 1, downIndex, single);
            }
            else
            {
                // On failure the piece's old slots are freed too, so a piece that is taken out and
                // dropped elsewhere no longer counts as placed.
                resetPutIndex(downIndex);
                item.transform.position = originalPosition;
                setSpriteCollider(item, false);
            }
        }
        else
        {
            resetPutIndex(downIndex);
            item.transform.position = originalPosition;
            setSpriteCollider(item, false);
        }
    }

    public void OnDragItemStart(Transform trans)
    {
        // On stage 1, a drag that starts while the hole hint is hidden plays instructions_7, hides
        // the tree hint and clears HandToTree, which ends the intro chain. It then shows the hole
        // hint 0.4 seconds later. After OnClickTree clears HandToHole, drags no longer do this.
        if (mStage.StageID == 1)
        {
            if (mComponent.HandToHole && !mComponent.HandToHole.activeInHierarchy)
            {
                Singleton<AudioMgr>.Get.StopVoice();
                Singleton<AudioMgr>.Get.PlayVoice("instructions_7", "QuackSnacks/");

                if (mComponent.HandToTree)
                {
                    mComponent.HandToTree.SetActive(false);
                }
                mComponent.HandToTree = null;
                StartCoroutine(showHandToHole(trans, 0.4f));
            }
        }
    }

    protected override void OnShow()
    {
        Singleton<AudioMgr>.Get.StopVoice();
        // Switches the shared camera to 2D UI events for this screen; OnBack switches it back to
        // 3D.
        Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM);
		Singleton<UI2D>.Get.SetCameraEventType (UICamera.EventType.UI_2D);
    }

    public void OnBack()
    {
        Singleton<UI2D>.Get.SetCameraEventType(UICamera.EventType.UI_3D);
        Singleton<UI2D>.Get.TempUI = this;
        UIQuackSnacks.Visible = false;
        UIGames.Visible = true;

        // Hints are only hidden here; their references stay set.
        if (mComponent.HandToHole && mComponent.HandToHole.activeInHierarchy)
        {
            mComponent.HandToHole.SetActive(false);
        }
        if (mComponent.HandToTree && mComponent.HandToTree.activeInHierarchy)
        {
            mComponent.HandToTree.SetActive(false);
        }
    }

    /// <summary>
    /// UIFinish receives this method as its close action.
    /// </summary>
    public void OnClose()
    {
        OnBack();
        UIQuackSnacks.Visible = false;
    }

    /// <summary>
    /// Sets both hint references to null for good, which stops all later hint and intro steps, then
    /// plays the Drop and Wait animations.
    /// </summary>
    public void OnClickTree()
    {
        if (mComponent.HandToTree)
        {
            mComponent.HandToTree.SetActive(false);
            mComponent.HandToTree = null;
        }

        if (mComponent.HandToHole)
        {
            mComponent.HandToHole.SetActive(false);
            mComponent.HandToHole = null;
        }
        mComponent.AnimatorChirp.Play("Drop");
        mComponent.AnimatorQuack.Play("Wait");
    }

    /// <summary>
    /// Hides the hints without clearing them and moves on as a finished stage would; Skip is only
    /// shown on stage 1.
    /// </summary>
    public void OnSkip()
    {
        if (mComponent.HandToTree)
        {
            mComponent.HandToTree.SetActive(false);
        }
        if (mComponent.HandToHole)
        {
            mComponent.HandToHole.SetActive(false);
        }
        nextStage();
    }

    /// <summary>
    /// UIFinish receives this method as its restart action. The counters are reset so nextStage
    /// treats this call as the first step and picks a stage from 2 to 4.
    /// </summary>
    public void OnRestart()
    {
        Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());
        mStageNo = 0;
        mStageCount = 0;

        GameData.PlayingSecond = 0;
        nextStage();
        if (UIFinish.Visible)
        {
            Singleton<UI2D>.Get.SetCameraEventType(UICamera.EventType.UI_2D);
        }
        
    }

    /// <summary>
    /// Swaps the play area for the end scene, then calls voiceEnd one second after the jingle ends;
    /// voiceEnd calls nextStage one second after its own voice ends.
    /// </summary>
    public void OnNext()
    {
        mComponent.Ball.SetActive(false);
        mComponent.ButtonNext.gameObject.SetActive(false);
        mComponent.ButtonRestart.gameObject.SetActive(false);
		mComponent.UICenter.SetActive (false);

        mComponent.UIEndScene.SetActive(true);
        mComponent.AnimatorQuackDance.Play("Dance");
        
        float d = Singleton<AudioMgr>.Get.PlaySound("end_jingle", "QuackSnacks/");
        Invoke("voiceEnd", d + 1);
    }

    private void voiceEnd()
    {
        // The end voice is picked by stage number minus 1, wrapping with modulo; with 4 EndVoices,
        // stage 1 uses entry 0 and stage 6 uses entry 1.
        int endVoiceNo = Mathf.Max(0, mStageNo - 1);
        string voice = mComponent.EndVoices[endVoiceNo % mComponent.EndVoices.Length];
        float d = Singleton<AudioMgr>.Get.PlayVoice(voice, "QuackSnacks/");
        Invoke("nextStage", d + 1);
    }

    public void FailVoice()
    {
        if (!string.IsNullOrEmpty(mStage.FailVoice))
        {
            Singleton<AudioMgr>.Get.PlayVoice(mStage.FailVoice, "QuackSnacks/");
        }
        else
        {
            Singleton<AudioMgr>.Get.PlayVoice("missing_3","QuackSnacks/");
        }
    }

    public void SuccessVoice()
    {
        mComponent.ButtonSkip.gameObject.SetActive(false);
        // WinVoices must not be empty; a random entry plays and GoNext runs one second after it
        // ends.
        float d = Singleton<AudioMgr>.Get.PlayVoice(mComponent.WinVoices[Random.Range(0, mComponent.WinVoices.Length)], "QuackSnacks/");
        Invoke("GoNext", d + 1);
    }

	/// <summary>
	/// Scheduled by name from SuccessVoice.
	/// </summary>
	public void GoNext(){
		OnNext ();
	}

    /// <summary>
    /// Each call raises mStageCount and picks that step's stage with int Random.Range, whose upper
    /// bound is excluded: step 1 gives 2 to 4, step 2 gives 5 to 7, step 3 gives 8 to 10, step 4
    /// gives 11 up to GameData.QuackSnacks.Length. Later steps keep mStageNo. From step 5 on it
    /// opens UIFinish with the elapsed seconds, or, if UIFinish is already visible, restarts at
    /// stage 1.
    /// </summary>
    private void nextStage()
    {
        mStageCount++;
        switch (mStageCount)
        {
            case 1:
                mStageNo = Random.Range(2, 5);
                break;
            case 2:
                mStageNo = Random.Range(5, 8);
                break;
            case 3:
                mStageNo = Random.Range(8, 11);
                break;
            case 4:
                mStageNo = Random.Range(11, GameData.QuackSnacks.Length + 1);
                break;
        }
        if (mStageCount < Max_StageCount)
        {
            mComponent.UICenter.SetActive(true);
            mComponent.UIEndScene.SetActive(false);
            initStage(mStageNo);
        }
        else
        {
            if (!UIFinish.Visible)
            {
                UIFinish.Get.SetFinishData(OnRestart, OnClose, GameData.PlayingSecond, true);
            }
            else
            {
                GameData.PlayingSecond = 0;
                mStageCount = 0;
                mStageNo = 1;
                mComponent.UICenter.SetActive(true);
                mComponent.UIEndScene.SetActive(false);
                initStage(mStageNo);
            }
        }
    }

    
}
