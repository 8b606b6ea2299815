/*
 * Runs a screen of tappable animals, each toggling a GAF movie clip (or, for Newton, an Animator)
 * together with a sound. InitData pauses music and starts an intro of three voice clips chained by
 * Invoke, each scheduled for the previous clip's length. Animal taps are ignored until mGameStatus
 * becomes Game, either at the end of that chain or through OnSkip. Each GAF animal follows the
 * same pattern: a playing flag, a frame trigger that keeps the idle Default sequence looping, and
 * an on_stop_play handler that picks the next sequence from the one that just ended.
 */
using UnityEngine;
using GAF;
using GAF.Core;
using GAFInternal.Core;

public class UISoundsLikeFun : UIBase<UISoundsLikeFun> 
{
    /// <summary>
    /// Intro blocks all animal taps and Game enables them; InitData sets Intro, and onIntro3End or
    /// OnSkip set Game.
    /// </summary>
    private enum EGameStatus
    {
        Intro,
        Game,
    }

    private UISoundsLikeFunComponent mComponent;

    private EGameStatus mGameStatus;

    /// <summary>
    /// One flag per animal, true while its active animation or looping sound runs. The tap handlers
    /// read it to choose between starting and stopping, and for quack to ignore taps.
    /// </summary>
    private bool mQuackIsPlaying;
    private bool mNewtonIsPlaying;
    private bool mBunnyIsPlaying;
    private bool mButterflyIsPlaying;
    private bool mPeepIsPlaying;
    private bool mChirpIsPlaying;
    private bool mBeaverIsPlaying;
    private bool mHummingBirdIsPlaying;

    protected override void InitComponent()
    {
        // The component must sit on the same GameObject, since every later line dereferences it.
        mComponent = gameObject.GetComponent<UISoundsLikeFunComponent>();

        mComponent.ButtonBack.SetCallback(OnBack);
        mComponent.ButtonSkip.SetCallback(OnSkip);
        mComponent.ButtonQuack.SetCallback(OnQuack);
        mComponent.ButtonNewton.SetCallback(OnNewton);
        mComponent.ButtonBunny.SetCallback(OnBunny);
        mComponent.ButtonButterfly.SetCallback(OnButterfly);
        mComponent.ButtonPeep.SetCallback(OnPeep);
        mComponent.ButtonChirp.SetCallback(OnChirp);
        mComponent.ButtonBeaver.SetCallback(OnBeaver);
        mComponent.ButtonHummingBird.SetCallback(OnHummingBird);

        mQuackIsPlaying = false;
        mNewtonIsPlaying = false;
        mBunnyIsPlaying = false;
        mButterflyIsPlaying = false;
        mPeepIsPlaying = false;
        mChirpIsPlaying = false;
        mBeaverIsPlaying = false;
        mHummingBirdIsPlaying = false;

        // For each GAF clip the stop handler is subscribed and the idle trigger registered before
        // the looping Default sequence starts, so both are in place when playback begins.
        mComponent.MCQuack.on_stop_play += onQuackClipStop;
        enableQuackTrigger(true);
        mComponent.MCQuack.setSequence("Default", true);

        mComponent.MCBunny.on_stop_play += onBunnyClipStop;
        enableBunnyTrigger(true);
        mComponent.MCBunny.setSequence("Default", true);

        mComponent.MCButterfly.on_stop_play += onButterflyClipStop;
        enableButterflyDefaultTrigger(true);
        mComponent.MCButterfly.setSequence("Default", true);

        mComponent.MCPeep.on_stop_play += onPeepClipStop;
        enablePeepDefaultTrigger(true);
        mComponent.MCPeep.setSequence("Default", true);

        mComponent.MCChirp.on_stop_play += onChirpClipStop;
        enableChirpDefaultTrigger(true);
        mComponent.MCChirp.setSequence("Default", true);

        mComponent.MCBeaver.on_stop_play += onBeaverClipStop;
        enableBeaverDefaultTrigger(true);
        mComponent.MCBeaver.setSequence("Default", true);

        mComponent.MCHummingBird.on_stop_play += onHummingBirdClipStop;
        enableHummingBirdDefaultTrigger(true);
        mComponent.MCHummingBird.setSequence("Default", true);
        // Idle hit box for the hummingbird. OnHummingBird swaps it for a different offset box
        // while playing, and its stop branch restores this exact box.
        mComponent.BoxColliderHummingBird.center = Vector3.zero;
        mComponent.BoxColliderHummingBird.size = new Vector3(167f, 46f);

        // Scales the background so it covers the whole screen at any aspect ratio, measured
        // against UIRoot's manual design size.
        UIRoot uiRoot = Singleton<UI2D>.Get.GetComponent<UIRoot>();
        Vector2 uiRect = new Vector2(uiRoot.manualWidth, uiRoot.manualHeight);

        // Example: a 1024x768 design on a 1920x1080 screen gives rates 0.533 and 0.711. The larger
        // rate, 0.711, yields an expected size of about 1365x768, so the background scales by
        // 1.333 horizontally and 1 vertically.
        float widthScreenRate = uiRect.x / Screen.width;
        float heightScreenRate = uiRect.y / Screen.height;
        // Taking the larger rate keeps one axis at exactly 1 and makes the other at least 1, so
        // the background is stretched, never shrunk.
        float scaleRate = Mathf.Max(widthScreenRate, heightScreenRate);
        Vector2 expectedScreenSize = new Vector2(Screen.width * scaleRate, Screen.height * scaleRate);

        mComponent.TextureBG.transform.localScale = new Vector3(expectedScreenSize.x / uiRect.x, expectedScreenSize.y / uiRect.y);
    }

    protected override void InitData()
    {
        // Music stays paused for the whole screen and is resumed only in OnBack.
        Singleton<AudioMgr>.Get.PauseMusic();

        StopVoiceWhenHide = true;
        // Setting Intro blocks animal taps until the intro chain ends or is skipped.
        mGameStatus = EGameStatus.Intro;
        doIntro();
    }

    /// <summary>
    /// Schedules a named method once. If a call with that name is already pending, this one is
    /// ignored, so the intro chain never queues a second copy of a step.
    /// </summary>
    void startInvoke(string name, float time)
    {
        if (IsInvoking(name))
        {
            return;
        }

        Invoke(name, time);
    }

    /// <summary>
    /// Same guard for repeating calls: a repeat that is already running keeps its original delay
    /// and rate.
    /// </summary>
    void startInvokeRepeat(string name, float delay, float rate)
    {
        if (IsInvoking(name))
        {
            return;
        }

        InvokeRepeating(name, delay, rate);
    }

    /// <summary>
    /// Cancels the named call only if it is pending; a name with nothing pending is a no-op.
    /// </summary>
    void stopInvoke(string name)
    {
        if (!IsInvoking(name))
        {
            return;
        }

        CancelInvoke(name);
    }

    /// <summary>
    /// Cancels every pending Invoke and InvokeRepeating on this behaviour, whatever the name.
    /// </summary>
    void stopAllInvoke()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Shows Skip and plays intro1. The clip length that PlayVoice returns schedules onIntro1End,
    /// so each step begins as the previous voice ends: intro1, intro2, intro3, then Game.
    /// </summary>
    void doIntro()
    {
        mComponent.ButtonSkip.gameObject.SetActive(true);

        float clipLength = Singleton<AudioMgr>.Get.PlayVoice("intro1", "SoundsLikeFun/");
        startInvoke("onIntro1End", clipLength);
    }

    void onIntro1End()
    {
        float clipLength = Singleton<AudioMgr>.Get.PlayVoice("intro2", "SoundsLikeFun/");
        startInvoke("onIntro2End", clipLength);
    }

    void onIntro2End()
    {
        float clipLength = Singleton<AudioMgr>.Get.PlayVoice("intro3", "SoundsLikeFun/");
        startInvoke("onIntro3End", clipLength);
    }

    /// <summary>
    /// End of the chain; animal taps are accepted from here on.
    /// </summary>
    void onIntro3End()
    {
        mGameStatus = EGameStatus.Game;
        doGame();
    }
    
    /// <summary>
    /// Leaving the intro only hides Skip, because the animals have been looping their idle
    /// sequences since InitComponent.
    /// </summary>
    void doGame()
    {
        mComponent.ButtonSkip.gameObject.SetActive(false);
    }

    #region quack
    /// <summary>
    /// Both branches pass the same callback and frame 84, so a remove undoes the earlier add.
    /// </summary>
    void enableQuackTrigger(bool enable)
    {
        if (enable)
        {
            mComponent.MCQuack.addTrigger(onQuackDefaultTrigger, 84);
        }
        else
        {
            mComponent.MCQuack.removeTrigger(onQuackDefaultTrigger, 84);
        }
    }

    /// <summary>
    /// Fires at frame 84 while idle and restarts Default, which keeps the idle animation looping.
    /// </summary>
    void onQuackDefaultTrigger(GAFBaseClip baseClip)
    {
        mComponent.MCQuack.stop();
        mComponent.MCQuack.setSequence("Default", true);
    }

    /// <summary>
    /// Only the end of on matters here. It clears the flag, re-registers the idle trigger and
    /// returns to Default, and that is what lets the next tap through.
    /// </summary>
    void onQuackClipStop(IGAFMovieClip clip)
    {
        string name = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (name == "on")
        {
            mQuackIsPlaying = false;
            mComponent.MCQuack.stop();
            enableQuackTrigger(true);
            mComponent.MCQuack.setSequence("Default", true);
        }
    }

    /// <summary>
    /// Quack is one-shot: taps while on plays are ignored until onQuackClipStop clears the flag.
    /// </summary>
    public void OnQuack()
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        if (mQuackIsPlaying)
        {
            return;
        }

        mQuackIsPlaying = true;
        mComponent.MCQuack.stop();
        // The idle trigger is removed first, so reaching frame 84 during on does not jump back to
        // Default.
        enableQuackTrigger(false);
        mComponent.MCQuack.setSequence("on", true);
        Singleton<AudioMgr>.Get.PlayVoice("quack", "SoundsLikeFun/");
    }
    #endregion

    #region newton
    /// <summary>
    /// Toggles Newton through the Animator; a cross-fade of 0 switches state at once. Stopping
    /// kills the newton sound, but this method never starts it; SoundsLikeFunNewton.OnHitNewton
    /// does that.
    /// </summary>
    public void OnNewton()
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        if (mNewtonIsPlaying)
        {
            mNewtonIsPlaying = false;
            Singleton<AudioMgr>.Get.StopSound("newton");
            mComponent.AnimatorNewton.CrossFade("Newton_Sleep", 0f);
        }
        else
        {
            mNewtonIsPlaying = true;
            mComponent.AnimatorNewton.CrossFade("Newton_on", 0f);
        }
    }
    #endregion   

    #region bunny
    /// <summary>
    /// Same add/remove pairing as quack, on frame 86 of the bunny clip.
    /// </summary>
    void enableBunnyTrigger(bool enable)
    {
        if (enable)
        {
            mComponent.MCBunny.addTrigger(onBunnyDefaultTrigger, 86);
        }
        else
        {
            mComponent.MCBunny.removeTrigger(onBunnyDefaultTrigger, 86);
        }
    }

    /// <summary>
    /// Always stops the clip at frame 86 but restarts Default only when idle, so the trigger cannot
    /// pull a playing bunny back to idle.
    /// </summary>
    void onBunnyDefaultTrigger(GAFBaseClip baseClip)
    {
        mComponent.MCBunny.stop();
        if (!mBunnyIsPlaying)
        {
            mComponent.MCBunny.setSequence("Default", true);
        }
    }

    /// <summary>
    /// Bunny plays on, then repeats loop until OnBunny switches to end. When end finishes, the
    /// sound stops, the flag clears, and the idle trigger and Default return.
    /// </summary>
    void onBunnyClipStop(IGAFMovieClip clip)
    {
        string name = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (name == "on")
        {
            mComponent.MCBunny.stop();
            mComponent.MCBunny.setSequence("loop", true);
        }
        else if (name == "loop")
        {
            mComponent.MCBunny.stop();
            mComponent.MCBunny.setSequence("loop", true);
        }
        else if (name == "end")
        {
            mBunnyIsPlaying = false;
            Singleton<AudioMgr>.Get.StopSound("bunny");
            mComponent.MCBunny.stop();
            enableBunnyTrigger(true);
            mComponent.MCBunny.setSequence("Default", true);
        }
    }

    public void OnBunny()
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        // A tap while playing only requests end. The flag stays true until end finishes, so
        // another tap during end restarts end rather than starting the bunny again.
        if (mBunnyIsPlaying)
        {
            mComponent.MCBunny.stop();
            mComponent.MCBunny.setSequence("end", true);
        }
        else
        {
            mBunnyIsPlaying = true;
            mComponent.MCBunny.stop();
            enableBunnyTrigger(false);
            mComponent.MCBunny.setSequence("on", true);
            // The looping sound stops only when the end sequence completes, not at the stop tap.
            Singleton<AudioMgr>.Get.PlaySoundLoop("bunny", "SoundsLikeFun/");
        }
    }
    #endregion

    #region butterfly
    /// <summary>
    /// Butterfly idle trigger, on frame 79.
    /// </summary>
    void enableButterflyDefaultTrigger(bool enable)
    {
        if (enable)
        {
            mComponent.MCButterfly.addTrigger(onButterflyDefaultTrigger, 79);
        }
        else
        {
            mComponent.MCButterfly.removeTrigger(onButterflyDefaultTrigger, 79);
        }
    }

    /// <summary>
    /// Unlike the other animals, this trigger removes itself and switches to sit. Default therefore
    /// plays once up to frame 79, and since nothing in this class re-registers the trigger, the
    /// butterfly afterwards moves only between sit and on.
    /// </summary>
    void onButterflyDefaultTrigger(GAFBaseClip baseClip)
    {
        Debug.LogFormat("Default trigger: {0}", baseClip.name);
        mComponent.MCButterfly.stop();
        enableButterflyDefaultTrigger(false);
        mComponent.MCButterfly.setSequence("sit", true);
    }

    /// <summary>
    /// on repeats while playing. When sit finishes, the flag clears, the looping sound stops and
    /// sit repeats, so after a stop tap the sound lasts until sit completes once.
    /// </summary>
    void onButterflyClipStop(IGAFMovieClip clip)
    {
        string name = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (name == "on")
        {
            mComponent.MCButterfly.stop();
            mComponent.MCButterfly.setSequence("on", true);
        }
        else if (name == "sit")
        {
            mButterflyIsPlaying = false;
            Singleton<AudioMgr>.Get.StopSound("butterfly");
            mComponent.MCButterfly.stop();
            mComponent.MCButterfly.setSequence("sit", true);
        }
    }

    public void OnButterfly()
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        // The stop tap switches to sit, but mButterflyIsPlaying stays true until sit ends, so a
        // tap before then requests sit again instead of starting.
        if (mButterflyIsPlaying)
        {
            mComponent.MCButterfly.stop();
            mComponent.MCButterfly.setSequence("sit", true);
        }
        else
        {
            mButterflyIsPlaying = true;
            mComponent.MCButterfly.stop();
            mComponent.MCButterfly.setSequence("on", true);
            Singleton<AudioMgr>.Get.PlaySoundLoop("butterfly", "SoundsLikeFun/");
        }
    }
    #endregion

    #region peep
    /// <summary>
    /// Peep idle trigger, on frame 65.
    /// </summary>
    void enablePeepDefaultTrigger(bool enable)
    {
        if (enable)
        {
            mComponent.MCPeep.addTrigger(onPeepDefaultTrigger, 65);
        }
        else
        {
            mComponent.MCPeep.removeTrigger(onPeepDefaultTrigger, 65);
        }
    }

    /// <summary>
    /// Stops at frame 65 and restarts Default only while peep is idle.
    /// </summary>
    void onPeepDefaultTrigger(GAFBaseClip baseClip)
    {
        mComponent.MCPeep.stop();
        if (!mPeepIsPlaying)
        {
            mComponent.MCPeep.setSequence("Default", true);
        }
    }

    /// <summary>
    /// Only on is handled: it repeats for as long as peep plays, and stopping is handled entirely
    /// in OnPeep.
    /// </summary>
    void onPeepClipStop(IGAFMovieClip clip)
    {
        string name = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (name == "on")
        {
            mComponent.MCPeep.stop();
            mComponent.MCPeep.setSequence("on", true);
        }
    }

    public void OnPeep()
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        // Peep stops at once on a tap, resetting the flag, trigger, Default sequence and sound
        // together.
        if (mPeepIsPlaying)
        {
            mPeepIsPlaying = false;
            mComponent.MCPeep.stop();
            enablePeepDefaultTrigger(true);
            mComponent.MCPeep.setSequence("Default", true);
            Singleton<AudioMgr>.Get.StopSound("peep");
        }
        else
        {
            mPeepIsPlaying = true;
            mComponent.MCPeep.stop();
            enablePeepDefaultTrigger(false);
            mComponent.MCPeep.setSequence("on", true);
            Singleton<AudioMgr>.Get.PlaySoundLoop("peep", "SoundsLikeFun/");
        }
    }
    #endregion

    #region chirp
    /// <summary>
    /// Chirp idle trigger, on frame 62.
    /// </summary>
    void enableChirpDefaultTrigger(bool enable)
    {
        if (enable)
        {
            mComponent.MCChirp.addTrigger(onChirpDefaultTrigger, 62);
        }
        else
        {
            mComponent.MCChirp.removeTrigger(onChirpDefaultTrigger, 62);
        }
    }

    void onChirpDefaultTrigger(GAFBaseClip baseClip)
    {
        mComponent.MCChirp.stop();
        if (!mChirpIsPlaying)
        {
            mComponent.MCChirp.setSequence("Default", true);
        }
    }

    /// <summary>
    /// Chirp plays on, then start, then repeats loop. The chirp sound begins only when start
    /// finishes, so a stop tap before that point finds no sound to stop.
    /// </summary>
    void onChirpClipStop(IGAFMovieClip clip)
    {
        string name = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (name == "on")
        {
            mComponent.MCChirp.stop();
            mComponent.MCChirp.setSequence("start", true);
        }
        else if (name == "start")
        {
            mComponent.MCChirp.stop();
            mComponent.MCChirp.setSequence("loop", true);
            Singleton<AudioMgr>.Get.PlaySoundLoop("chirp", "SoundsLikeFun/");
        }
        else if (name == "loop")
        {
            mComponent.MCChirp.stop();
            mComponent.MCChirp.setSequence("loop", true);
        }
    }

    public void OnChirp()
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        if (mChirpIsPlaying)
        {
            mChirpIsPlaying = false;
            mComponent.MCChirp.stop();
            enableChirpDefaultTrigger(true);
            mComponent.MCChirp.setSequence("Default", true);
            Singleton<AudioMgr>.Get.StopSound("chirp");
        }
        else
        {
            // Starting plays only the on sequence; onChirpClipStop adds the sound later.
            mChirpIsPlaying = true;
            mComponent.MCChirp.stop();
            enableChirpDefaultTrigger(false);
            mComponent.MCChirp.setSequence("on", true);
        }
    }
    #endregion

    #region beaver
    /// <summary>
    /// Beaver idle trigger, on frame 59.
    /// </summary>
    void enableBeaverDefaultTrigger(bool enable)
    {
        if (enable)
        {
            mComponent.MCBeaver.addTrigger(onBeaverDefaultTrigger, 59);
        }
        else
        {
            mComponent.MCBeaver.removeTrigger(onBeaverDefaultTrigger, 59);
        }
    }

    void onBeaverDefaultTrigger(GAFBaseClip baseClip)
    {
        mComponent.MCBeaver.stop();
        if (!mBeaverIsPlaying)
        {
            mComponent.MCBeaver.setSequence("Default", true);
        }
    }

    /// <summary>
    /// Beaver plays on once and then repeats loop until OnBeaver resets it to Default.
    /// </summary>
    void onBeaverClipStop(IGAFMovieClip clip)
    {
        string name = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (name == "on")
        {
            mComponent.MCBeaver.stop();
            mComponent.MCBeaver.setSequence("loop", true);
        }
        else if (name == "loop")
        {
            mComponent.MCBeaver.stop();
            mComponent.MCBeaver.setSequence("loop", true);
        }
    }

    public void OnBeaver()
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        if (mBeaverIsPlaying)
        {
            mBeaverIsPlaying = false;
            mComponent.MCBeaver.stop();
            enableBeaverDefaultTrigger(true);
            mComponent.MCBeaver.setSequence("Default", true);
            Singleton<AudioMgr>.Get.StopSound("beaver");
        }
        else
        {
            mBeaverIsPlaying = true;
            mComponent.MCBeaver.stop();
            enableBeaverDefaultTrigger(false);
            mComponent.MCBeaver.setSequence("on", true);
            Singleton<AudioMgr>.Get.PlaySoundLoop("beaver", "SoundsLikeFun/");
        }
    }
    #endregion

    #region hummingbird
    /// <summary>
    /// Hummingbird idle trigger, on frame 26.
    /// </summary>
    void enableHummingBirdDefaultTrigger(bool enable)
    {
        if (enable)
        {
            mComponent.MCHummingBird.addTrigger(onHummingBirdDefaultTrigger, 26);
        }
        else
        {
            mComponent.MCHummingBird.removeTrigger(onHummingBirdDefaultTrigger, 26);
        }
    }

    void onHummingBirdDefaultTrigger(GAFBaseClip baseClip)
    {
        mComponent.MCHummingBird.stop();
        if (!mHummingBirdIsPlaying)
        {
            mComponent.MCHummingBird.setSequence("Default", true);
        }
    }

    /// <summary>
    /// on leads into a repeating loop. return, played after a stop tap, brings back the idle
    /// trigger and Default when it finishes.
    /// </summary>
    void onHummingBirdClipStop(IGAFMovieClip clip)
    {
        string name = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
        if (name == "on")
        {
            mComponent.MCHummingBird.stop();
            mComponent.MCHummingBird.setSequence("loop", true);
        }
        else if (name == "loop")
        {
            mComponent.MCHummingBird.stop();
            mComponent.MCHummingBird.setSequence("loop", true);
        }
        else if (name == "return")
        {
            mComponent.MCHummingBird.stop();
            enableHummingBirdDefaultTrigger(true);
            mComponent.MCHummingBird.setSequence("Default", true);
        }
    }

    public void OnHummingBird()
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        // The flag clears and the idle hit box is restored at once, while the trigger waits for
        // return to finish, so a tap during return starts on again.
        if (mHummingBirdIsPlaying)
        {
            mHummingBirdIsPlaying = false;
            mComponent.BoxColliderHummingBird.center = Vector3.zero;
            mComponent.BoxColliderHummingBird.size = new Vector3(167f, 46f);
            mComponent.MCHummingBird.stop();
            mComponent.MCHummingBird.setSequence("return", true);
            Singleton<AudioMgr>.Get.StopSound("hummingbird");
        }
        else
        {
            mHummingBirdIsPlaying = true;
            // Moves and resizes the hit box for the playing pose; the stop branch restores the box
            // from InitComponent.
            mComponent.BoxColliderHummingBird.center = new Vector3(-314, -41);
            mComponent.BoxColliderHummingBird.size = new Vector3(135, 128);
            mComponent.MCHummingBird.stop();
            enableHummingBirdDefaultTrigger(false);
            mComponent.MCHummingBird.setSequence("on", true);
            Singleton<AudioMgr>.Get.PlaySoundLoop("hummingbird", "SoundsLikeFun/");
        }
    }
    #endregion

    /// <summary>
    /// Stops sound, resumes the music paused in InitData, stores this screen in UI2D.TempUI, then
    /// hides it and shows UIGames. Animal flags are left as they are.
    /// </summary>
    public void OnBack()
    {
        Singleton<AudioMgr>.Get.StopSound();
        Singleton<AudioMgr>.Get.ReplayMusic();

        Singleton<UI2D>.Get.TempUI = this;
        Visible = false;
        UIBase<UIGames>.Visible = true;
    }

    /// <summary>
    /// Jumps straight to Game: it stops the voice and cancels all three intro steps, because only
    /// one is pending at a time and which one depends on how far the intro got.
    /// </summary>
    public void OnSkip()
    {
        Debug.Log("OnSkip");

        mGameStatus = EGameStatus.Game;

        Singleton<AudioMgr>.Get.StopVoice();

        stopInvoke("onIntro1End");
        stopInvoke("onIntro2End");
        stopInvoke("onIntro3End");

        doGame();
    }
}
