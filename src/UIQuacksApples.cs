/*
 * Runs the apple-kicking game: OnShow starts an intro voice chain, after which the player taps the
 * quack to kick an apple past sticks placed per level. Each voice or sound step schedules the next
 * through startInvoke using the clip's length, and mGameStatus moves from Intro to Tap, Game, then
 * Success; apple triggers report back through OnAppleTrigger. A pound starts the splash and fish
 * animation whose end leads to a success song, while bushes, holes or a stuck apple play a fail
 * voice and a grab_apple sequence that returns to Tap. mTopicList holds the remaining levels, the
 * current one first.
 */
using System.Collections.Generic;
using GAF.Core;
using GAFInternal.Core;
using UnityEngine;

public class UIQuacksApples : UIBase<UIQuacksApples>
{
    private const  int                    MAX_STICKS = 7;
    private const  int                    MAX_HOLES  = 3;
    private const  int                    MAX_LEVEL  = 5;
    private static string[]               BUSH_SOUND = { "fail_notquite", "fail_oops", "fail_tryagain" };
    /// <summary>
    /// Each entry names both a voice clip and a quack sequence of the same name, which is how
    /// onQuackPlayEnd recognises a finished success voice.
    /// </summary>
    private static string[]               SUCCESS_VOICE = { "great_job", "hooray", "we_didit" };
    /// <summary>
    /// Edge collider points for a bunny hole with direction 1 and for any other direction, chosen
    /// in initLevel.
    /// </summary>
    private static Vector2[]              HOLE_LEFT_COLLIDER = { new Vector2(-60f, -22f), new Vector2(0f, 11f) };
    private static Vector2[]              HOLE_RIGHT_COLLIDER = { new Vector2(-70, 15f), new Vector2(0f, -25f) };
    private        UIQuacksApplesComponent mComponent;
    private        EGameStatus             mGameStatus;
    private        List<TQuacksApplesData> mTopicList;
    private        int                     mLevelIndex;

    /// <summary>
    /// Reading this with an empty list first fills it through randomLevel, which also resets the
    /// play timer; the current level is the first entry.
    /// </summary>
    private TQuacksApplesData NowLevel
    {
        get
        {
            if (mTopicList.Count <= 0)
            {
                randomLevel();
            }
            return mTopicList[0];
        }
    }

    private enum EGameStatus
    {
        Intro   = 0,
        Tap     = 1,
        Game    = 2,
        Success = 3
    }

    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIQuacksApplesComponent>();
        UIButtonExt.SetCallback(mComponent.ButtonBack, OnBack);
        UIButtonExt.SetCallback(mComponent.ButtonRestart, OnRestart);
        UIButtonExt.SetCallback(mComponent.ButtonSkip, OnSkip);
        UIButtonExt.SetCallback(mComponent.ButtonQuackPlay, OnQuackPlay);

        // Clip stop callbacks drive the flow: the quack's end advances kick and grab_apple, the
        // fish's end starts the success phase, and each bunny clip is stopped when it ends.
        mComponent.GAFMCQuackPlay.on_stop_play += onQuackPlayEnd;
        // Registers onQuackPlayDefault for frame 67 of the quack clip, returning it to the Default
        // loop.
        mComponent.GAFMCQuackPlay.addTrigger(onQuackPlayDefault, 67);
        mComponent.GAFMCFish.on_stop_play += onFishSplashEnd;
        for (int i = 0; i < MAX_HOLES; i++)
        {
            mComponent.BunnyHoles[i].GAFMCBunny.on_stop_play += onBunnyEnd;
        }

        // Apple physics stays off until a kick finishes, so the apple rests in front of the quack.
        mComponent.GAFMCApple.GetComponent<Rigidbody2D>().simulated = false;

        mTopicList = new List<TQuacksApplesData>(MAX_LEVEL);
    }

    protected override void OnShow()
    {
        Singleton<AudioMgr>.Get.StopVoice();
        Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM);
        Singleton<UI2D>.Get.SetCameraEventType(UICamera.EventType.UI_2D);

        mGameStatus = EGameStatus.Intro;
        init();
    }

    /// <summary>
    /// Skips scheduling when a call of the same name is already pending, so repeated triggers
    /// cannot queue a chain step twice.
    /// </summary>
    private void startInvoke(string name, float time)
    {
        if (IsInvoking(name))
        {
            return;
        }

        Invoke(name, time);
    }

    private void init()
    {
        switch (mGameStatus)
        {
            case EGameStatus.Intro:
            {
                initLevel();

                mComponent.GameGroup.SetActive(true);
                mComponent.SuccessGroup.SetActive(false);
                mComponent.ButtonSkip.gameObject.SetActive(true);
                mComponent.ButtonRestart.gameObject.SetActive(false);
                // PlayVoice returns the clip length, used as the delay before the next intro step.
                float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("intro_helpquack", "QuacksApples/");
                startInvoke("onIntroHelpQuackEnd", voiceTime);
            }
                break;
            case EGameStatus.Tap:
            {
                initLevel();

                mComponent.ButtonSkip.gameObject.SetActive(false);
                // Restart shows only once a level has been cleared: a fresh set holds 5 levels,
                // after one success 4 remain, and 4 < 5.
                mComponent.ButtonRestart.gameObject.SetActive(mTopicList.Count < MAX_LEVEL);
                mComponent.GameGroup.SetActive(true);
                mComponent.SuccessGroup.SetActive(false);
                mComponent.GAFMCQuackPlay.setSequence("Default", true);
            }
                break;
            case EGameStatus.Success:
            {
                mComponent.ButtonSkip.gameObject.SetActive(true);
                mComponent.ButtonRestart.gameObject.SetActive(true);
                mComponent.GameGroup.SetActive(false);
                mComponent.SuccessGroup.SetActive(true);
                // Picks song1 to song5; the same name selects the success sequence and the voice,
                // and onSuccessSongEnd runs when the voice ends.
                int songIndex = Random.Range(1, MAX_LEVEL + 1);
                string songName = string.Format("song{0}", songIndex);
                mComponent.GAFMCQuackSuccess.setSequence(songName, true);
                mComponent.GAFMCQuackSuccess.play();
                
                float voiceTime = Singleton<AudioMgr>.Get.PlayVoice(songName, "QuacksApples/");

                startInvoke("onSuccessSongEnd", voiceTime);
            }
                break;
        }
    }

    private void randomLevel()
    {
        GameData.PlayingSecond = 0f;

        mTopicList.Clear();

        const int entriesPerLevel = 4;
        for (int i = 0; i < MAX_LEVEL; i++)
        {
            // Level i takes one of four entries, 4i to 4i+3; for i = 2 that is 8 to 11, so
            // GameData needs at least 20 entries.
            int ranIndex = Random.Range(i * entriesPerLevel, (i + 1) * entriesPerLevel);
            mTopicList.Add(GameData.QuacksApplesData[ranIndex]);
        }
    }

    private void initLevel()
    {
        TQuacksApplesData data = NowLevel;
        mComponent.BGGroup.transform.SetLocalPositionX(data.BackgroundX);
        mComponent.QuackPlayGroup.transform.localPosition = new Vector3(data.QuackX, data.QuackY);
        mComponent.AppleSplash.gameObject.SetActive(false);
        mComponent.FishSplash.gameObject.SetActive(false);

        initApple();

        // All seven sticks are hidden first, then the first StickAngle.Length are placed and
        // rotated from the level data, so the stick position arrays must be at least that long.
        for (int i = 0; i < MAX_STICKS; i++)
        {
            mComponent.Sticks[i].SetActive(false);
        }
        if (data.StickAngle.Length > 0)
        {
            for (int i = 0; i < data.StickAngle.Length; i++)
            {
                mComponent.Sticks[i].SetActive(true);
                mComponent.Sticks[i].transform.localPosition = new Vector3(data.StickX[i], data.StickY[i]);
                UIQuacksApples_LogButton logButton = mComponent.Sticks[i].GetComponent<UIQuacksApples_LogButton>();
                logButton.RotateStatus = data.StickAngle[i];
                logButton.SetRotate();
            }
        }
        // Sticks start on the UI layer with their box colliders enabled until a kick.
        setLayer(false);

        for (int i = 0; i < MAX_HOLES; i++)
        {
            mComponent.BunnyHoles[i].gameObject.SetActive(false);
        }
        if (data.HoleDirection != null && data.HoleDirection.Length > 0)
        {
            for (int i = 0; i < data.HoleDirection.Length; i++)
            {
                mComponent.BunnyHoles[i].gameObject.SetActive(true);
                mComponent.BunnyHoles[i].transform.localPosition = new Vector3(data.HoleX[i], data.HoleY[i]);
                // The direction value doubles as the frame shown by the facing clip, and direction
                // 1 picks the left collider shape.
                mComponent.BunnyHoles[i].GAFMCToward.internalFrameNumber = (uint)data.HoleDirection[i];
                mComponent.BunnyHoles[i].GAFMCToward.reload();
                EdgeCollider2D collider2D = mComponent.BunnyHoles[i].GetComponent<EdgeCollider2D>();
                if (data.HoleDirection[i] == 1)
                {
                    collider2D.points = HOLE_LEFT_COLLIDER;
                }
                else
                {
                    collider2D.points = HOLE_RIGHT_COLLIDER;
                }
            }
        }
    }

    private void initApple()
    {
        mComponent.GAFMCApple.gameObject.SetActive(true);
        mComponent.GAFMCApple.stop();
        mComponent.GAFMCApple.GetComponent<Rigidbody2D>().simulated = false;
        // Places the apple 125 units right of and 170 below the quack's level position; physics is
        // off again so it waits there.
        mComponent.GAFMCApple.transform.localPosition = new Vector3(NowLevel.QuackX + 125, NowLevel.QuackY - 170);
    }

    /// <summary>
    /// During play the current level's sticks move to the InGame layer with their box colliders
    /// off; between kicks they return to UI with colliders on.
    /// </summary>
    private void setLayer(bool isInGame)
    {
        int layer = LayerMask.NameToLayer("UI");
        if (isInGame)
        {
            layer = LayerMask.NameToLayer("InGame");
        }
        for (int i = 0; i < NowLevel.StickAngle.Length; i++)
        {
            mComponent.Sticks[i].layer = layer;
            mComponent.Sticks[i].GetComponent<BoxCollider2D>().enabled = !isInGame;
        }
    }

    /// <summary>
    /// Intro chain: help-quack, then fish-museum, then click-sticks, then click-me, each scheduled
    /// after the previous voice ends; the last step enters Tap and hides Skip.
    /// </summary>
    private void onIntroHelpQuackEnd()
    {
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("intro_fishmuseum", "QuacksApples/");
        mComponent.GAFMCQuackPlay.setSequence("intro_fishmuseum", true);

        startInvoke("onIntroFishMuseumEnd", voiceTime);
    }

    private void onIntroFishMuseumEnd()
    {
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("intro_clicksticks", "QuacksApples/");
        mComponent.GAFMCQuackPlay.setSequence("Default", true);
        startInvoke("onClickSticksEnd", voiceTime);
    }

    private void onClickSticksEnd()
    {
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("intro_clickme", "QuacksApples/");
        mComponent.GAFMCQuackPlay.setSequence("intro_clickme", true);

        startInvoke("onClickMeEnd", voiceTime);
    }

    private void onClickMeEnd()
    {
        mComponent.GAFMCQuackPlay.setSequence("Default", true);
        GameData.PlayingSecond = 0f;
        mGameStatus = EGameStatus.Tap;
        mComponent.ButtonSkip.gameObject.SetActive(false);
    }

    private void onQuackPlayEnd(IGAFMovieClip clip)
    {
        // Branches on which quack sequence just stopped: after kick the apple is released, after
        // grab_apple a new attempt begins, and after a success voice the quack idles.
        string sequenceName = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (sequenceName == "kick")
        {
            mComponent.GAFMCApple.GetComponent<Rigidbody2D>().simulated = true;
            mComponent.GAFMCApple.play();
            mComponent.GAFMCQuackPlay.setSequence("Default", true);
        }
        else if (sequenceName == "grab_apple")
        {
            mGameStatus = EGameStatus.Tap;
            mComponent.GAFMCQuackPlay.setSequence("Default", true);
            setLayer(false);
            initApple();
        }
        else if (sequenceName == SUCCESS_VOICE[0] || sequenceName == SUCCESS_VOICE[1] || sequenceName == SUCCESS_VOICE[2])
        {
            mComponent.GAFMCQuackPlay.setSequence("Default", true);
        }
    }

    private void onFishSplashEnd(IGAFMovieClip clip)
    {
        // The fish splash ending is what moves the game into the success song.
        mGameStatus = EGameStatus.Success;
        init();
    }

    private void onBunnyEnd(IGAFMovieClip clip)
    {
        clip.stop();
    }

    private void onQuackPlayDefault(GAFBaseClip baseClip)
    {
        mComponent.GAFMCQuackPlay.stop();
        mComponent.GAFMCQuackPlay.setSequence("Default", true);
    }

    /// <summary>
    /// Every fail path ends here: the apple is hidden and the quack plays grab_apple, whose end in
    /// onQuackPlayEnd resets the apple and returns to Tap.
    /// </summary>
    private void onFailVoiceEnd()
    {
        mComponent.GAFMCApple.gameObject.SetActive(false);
        mComponent.GAFMCQuackPlay.setSequence("grab_apple", true);
    }

    private void doFail()
    {
        Singleton<AudioMgr>.Get.PlaySound("sfx_splat", "QuacksApples/");
        int ranIndex = Random.Range(0, BUSH_SOUND.Length);
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice(BUSH_SOUND[ranIndex], "QuacksApples/");
        startInvoke("onFailVoiceEnd", voiceTime);
    }

    private void doStuck()
    {
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("fail_appplestuckgetanother", "QuacksApples/");
        startInvoke("onFailVoiceEnd", voiceTime);
    }

    private void doHole(int holeIndex)
    {
        mComponent.GAFMCApple.gameObject.SetActive(false);
        // Picks bunny1_popup to bunny3_popup whichever hole was hit.
        int ranIndex = Random.Range(0, MAX_HOLES) + 1;
        mComponent.BunnyHoles[holeIndex].GAFMCBunny.setSequence(string.Format("bunny{0}_popup", ranIndex), true);
        // PlaySound's return value times the step to onHoleEnd.
        float voiceTime = Singleton<AudioMgr>.Get.PlaySound("sfx_bunny", "QuacksApples/");
        startInvoke("onHoleEnd", voiceTime);
    }

    private void onHoleEnd()
    {
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("fail_myapple", "QuacksApples/");
        mComponent.GAFMCQuackPlay.setSequence("fail_myapple", true);
        startInvoke("onFailVoiceEnd", voiceTime);
    }

    private void onSuccessSongEnd()
    {
        // Drops the cleared level; with none left the finish screen gets restart and back
        // callbacks and the play time, otherwise the next level starts in Tap.
        mTopicList.RemoveAt(0);
        mGameStatus = EGameStatus.Tap;

        if (mTopicList.Count <= 0)
        {
            UIBase<UIFinish>.Get.SetFinishData(OnRestart, OnBack, GameData.PlayingSecond, true);
        }
        else
        {
            init();
        }
    }

    private void onAppleSplashEnd()
    {
        Singleton<AudioMgr>.Get.PlaySound("fishsplash", "QuacksApples/");
    }

    private void doPauseGAF()
    {
        mComponent.GAFMCBushesL.pause();
        mComponent.GAFMCBushesR.pause();
        mComponent.GAFMCFish.pause();
        mComponent.GAFMCQuackSuccess.pause();
        mComponent.GAFMCSplash.pause();
    }

    public void OnAppleTrigger(UIQuacksApples_Trigger.ETriggerKind kind)
    {
        switch (kind)
        {
            case UIQuacksApples_Trigger.ETriggerKind.Pound:
            {
                mComponent.AppleSplash.gameObject.SetActive(true);
                mComponent.FishSplash.gameObject.SetActive(true);
                mComponent.AppleSplash.SetLocalPositionX(mComponent.GAFMCApple.transform.localPosition.x);
                mComponent.FishSplash.SetLocalPositionX(mComponent.GAFMCApple.transform.localPosition.x);   
                mComponent.GAFMCSplash.setSequence("splash", true);
                mComponent.GAFMCSplash.play();
                mComponent.GAFMCFish.setDefaultSequence(true);
                mComponent.GAFMCFish.play();

                // The same random index chooses the quack sequence and the voice, so
                // onQuackPlayEnd later sees a success voice name.
                int ranIndex = Random.Range(0, 3);
                mComponent.GAFMCQuackPlay.setSequence(SUCCESS_VOICE[ranIndex], true);
                Singleton<AudioMgr>.Get.PlayVoice(SUCCESS_VOICE[ranIndex], "QuacksApples/");
                // The splash sound's length delays onAppleSplashEnd, which plays the fishsplash
                // sound.
                float voiceTime = Singleton<AudioMgr>.Get.PlaySound("splash", "QuacksApples/");
                startInvoke("onAppleSplashEnd", voiceTime);
            }
                break;
            case UIQuacksApples_Trigger.ETriggerKind.Bush_L:
            {
                mComponent.GAFMCBushesL.setDefaultSequence(true);
                mComponent.GAFMCBushesL.play();
                doFail();
            }
                break;
            case UIQuacksApples_Trigger.ETriggerKind.Bush_R:
            {
                mComponent.GAFMCBushesR.setDefaultSequence(true);
                mComponent.GAFMCBushesR.play();
                doFail();
            }
                break;
            case UIQuacksApples_Trigger.ETriggerKind.Stuck:
            {
                doStuck();
            }
                break;
            case UIQuacksApples_Trigger.ETriggerKind.Hole01:
            {
                doHole(0);
            }
                break;
            case UIQuacksApples_Trigger.ETriggerKind.Hole02:
            {
                doHole(1);
            }
                break;
            case UIQuacksApples_Trigger.ETriggerKind.Hole03:
            {
                doHole(2);
            }
                break;
        }
    }

    public void OnQuackPlay()
    {
        // Ignored unless waiting for a tap, so a kick cannot start during the intro, mid-flight or
        // in the success phase.
        if (mGameStatus != EGameStatus.Tap)
        {
            return;
        }
        mGameStatus = EGameStatus.Game;
        mComponent.GAFMCQuackPlay.setSequence("kick", true);
        Singleton<AudioMgr>.Get.PlaySound("sfx_kick", "QuacksApples/");
        // The layer switch happens now, while the apple is released only when the kick sequence
        // ends.
        setLayer(true);
    }

    public void OnBack()
    {
        doPauseGAF();
        Singleton<AudioMgr>.Get.StopVoice();
        // Cancels every pending chain step, not one name.
        CancelInvoke();
        Singleton<UI2D>.Get.SetCameraEventType(UICamera.EventType.UI_3D);
        // Stores this screen in TempUI before hiding it and showing the games list.
        Singleton<UI2D>.Get.TempUI = this;
        Visible            = false;
        UIBase<UIGames>.Visible = true;
    }

    public void OnRestart()
    {
        // Restarting from the finish screen restores the 2D event type.
        if (UIBase<UIFinish>.Visible)
        {
            Singleton<UI2D>.Get.SetCameraEventType(UICamera.EventType.UI_2D);
        }
        Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());
        doPauseGAF();
        Singleton<AudioMgr>.Get.StopVoice();
        CancelInvoke();
        // An empty list makes NowLevel draw a fresh set of levels and reset the play timer.
        mTopicList.Clear();
        mGameStatus = EGameStatus.Tap;
        init();
    }

    public void OnSkip()
    {
        // Only the intro and success phases pause clips, stop the voice and cancel pending calls;
        // skipping from Success counts as finishing the song and advances a level, while any other
        // phase restarts the current level in Tap.
        if (mGameStatus == EGameStatus.Intro || mGameStatus == EGameStatus.Success)
        {
            doPauseGAF();
            Singleton<AudioMgr>.Get.StopVoice();
            CancelInvoke();
        }

        if (mGameStatus == EGameStatus.Success)
        {
            onSuccessSongEnd();
            return;
        }

        mGameStatus = EGameStatus.Tap;
        init();
    }
}
