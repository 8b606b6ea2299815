/*
 * Plays a queue of videos full screen with a Unity VideoPlayer. PlayPlaylist fills the queue and
 * shows the screen, and OnShow starts watchVideo. watchVideo takes the next ID and picks a
 * downloaded local file or a URL from VideoURLMgr, and preparePlayVideo hands it to the player.
 * onPrepareCompleted sizes the picture and starts playback; a repeating timer then updates the
 * time label and slider and calls checkPlayEnd. checkPlayEnd runs watchVideo again, which plays
 * the next ID or hides the screen once the queue is empty. The top and bottom bars fade six
 * seconds after the last input, and seeks resume through onSeekCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using RENNOTIA;
using System;

/// ui class.
public class UIVideo : UIBase<UIVideo>
{
    /// <summary>
    /// Names of methods run through Invoke and InvokeRepeating; renaming onVideoTimer or
    /// onTweenAlphaTimer without changing these strings stops the timers with no compile error.
    /// </summary>
    private const string VIDEOTIMER = "onVideoTimer";
    private const string TWEENALPHATIMER = "onTweenAlphaTimer";

    /// <summary>
    /// How many extra Prepare calls are allowed when a prepare finishes without the player being
    /// prepared.
    /// </summary>
    private const int REPREPARE_COUNT = 3;
    /// <summary>
    /// Index 0 is shown while paused and index 1 while playing; isPause compares the button sprite
    /// with index 0, so the sprite carries the pause state.
    /// </summary>
    private static readonly string[] PLAYBUTTON_SPRITENAMES = new string[] { "Btn_Play", "Btn_Pause" };

    private UIVideoComponent mComponent;
    private string mVideoURL;
    /// <summary>
    /// Length in seconds, from frameCount / frameRate. It is set in onPrepareCompleted and used by
    /// the time labels, slider, seek clamping and end checks.
    /// </summary>
    private double mTotalSecond;
    /// <summary>
    /// While true, OnClose and OnVideoScreen do nothing; preparePlayVideo, videoReset and
    /// OnVideoUnlock clear it.
    /// </summary>
    private bool mIsLock;    
    private bool mIsLocal;
    private string mVideoId;
    private int mID;
    public int ID
    {
        get { return mID; }
        // Each assignment records this ID as last seen now and saves the user data at once.
        set 
        {
            mID = value;
            GameData.UserAndVideo.SetLastSeen(mID, new TWatchTime(true, DateTime.Now));
            GameData.UserAndVideo.Save();
        }
    }
    private int mQuality;
    private int mReprepareCount;
    /// <summary>
    /// Start at 1024 by 720 and are replaced by the texture size when a prepared video has a
    /// different height.
    /// </summary>
    private float mVideoWidth = 1024f;
    private float mVideoHeight = 720f;
    private bool mIsProgressDrag;
    /// <summary>
    /// IDs still to play; watchVideo dequeues before playing, so the current ID is no longer in it.
    /// </summary>
    private Queue<int> mPlayQueue; 
    /// <summary>
    /// Whether Stop found the video playing, so Play resumes only what Stop paused.
    /// </summary>
    private bool mIsPlayingTemp;

    /// <summary>
    /// Init component
    /// </summary>
    protected override void InitComponent()
    {
        this.DestroyWhenHide = false;

		mComponent = gameObject.GetComponent<UIVideoComponent>();

        UIButtonExt.SetCallback(mComponent.ButtonDone, OnVideoDone);
        UIButtonExt.SetCallback(mComponent.ButtonLock, OnVideoLock);
        UIButtonExt.SetCallback(mComponent.ButtonUnlock, OnVideoUnlock);
        mComponent.ButtonUnlock.gameObject.SetActive(false);
        // Each of these buttons has two callbacks: one restarts the fade timer and one runs the
        // action. Play runs its action first, so the timer sees the state it leaves.
        UIButtonExt.SetCallback(mComponent.ButtonPlay, OnVideoPlay);
        UIButtonExt.SetCallback(mComponent.ButtonPlay, OnResetTimer);
        UIButtonExt.SetCallback(mComponent.ButtonPre, OnResetTimer);
        UIButtonExt.SetCallback(mComponent.ButtonPre, OnVideoGoPre);
        UIButtonExt.SetCallback(mComponent.ButtonNext, OnResetTimer);
        UIButtonExt.SetCallback(mComponent.ButtonNext, OnVideoGoNext);
        UIButtonExt.SetCallback(mComponent.ButtonScreen, OnVideoScreen);
        UIButtonExt.SetCallback(mComponent.ButtonSubtitle, OnShowSubtitle);
		// Slider changes only update the time label; the seek happens on release in onTouch.
		mComponent.SliderProgressBar.onChange.Add(new EventDelegate(OnProgressChange));
        UIEventListener.Get(mComponent.SliderProgressBar.gameObject).onPress = onTouch;
        // Player events drive the flow: a finished prepare starts playback, a finished seek either
        // resumes or ends the video, and an error closes the screen.
        mComponent.Video.prepareCompleted += onPrepareCompleted;
        mComponent.Video.seekCompleted += onSeekCompleted;
        mComponent.Video.errorReceived += onErrorMessage;
        mComponent.TweenAlphaTop.enabled = false;
        mComponent.TweenAlphaBottom.enabled = false;

        // Sizes the movie for the default 1024 by 720 before any video is known.
        initVideoRatio(mVideoWidth, mVideoHeight);
    }

    protected override void InitData()
    {
        mPlayQueue = new Queue<int>();
    }

    protected override void OnShow()
    {
        // Hides the lobby and the banner while videos play; OnHide shows the lobby again.
        UIBase<UILobby>.Visible = false;
        SGUSDKCallback.Get.ShowBanner(false);

        mComponent.ButtonUnlock.gameObject.SetActive(false);

        // The subtitle toggle appears only when the language is not English, and it is set back to
        // false each time the screen opens.
        if (GameData.Setting.Language == ELanguage.EN)
            mComponent.ButtonSubtitle.gameObject.SetActive(false);
        else
        {
            mComponent.ButtonSubtitle.gameObject.SetActive(true);
            mComponent.ButtonSubtitle.GetComponent<UIToggle>().Set(false, false);
        }

        this.StartCoroutine(watchVideo());
    }

    protected override void OnHide()
    {
        UIBase<UILoading>.Visible = false;
        UIBase<UILobby>.Visible = true;
        UIBase<UILobby>.Get.CheckVideoStatus();
        mPlayQueue.Clear();
        Singleton<AudioMgr>.Get.ReplayMusic();

        if (!GameData.Setting.ParentsTutorialFlag)
        {
            GameData.SaveParentsTutorialFlag();
        }

        base.OnHide();
    }

    private void DoParentsTutorial()
    {
        UIBase<UIMenu>.Get.OnNews();
    }

    private IEnumerator watchVideo()
    {
        // This short delay comes before every video, both on show and when checkPlayEnd moves on.
        yield return new WaitForSeconds(0.4f);

        if (mPlayQueue.Count > 0)
        {
            ID = mPlayQueue.Dequeue();
            // Index 1 marks the playing state, so isPause is false and the play and fade timers
            // that follow are not blocked.
            mComponent.ButtonPlay.SetSprite(PLAYBUTTON_SPRITENAMES[1]);

            // The bars are forced fully visible, with their tweens stopped, while the loading
            // object shows.
            enableTweenAlphaTimer(false);
            controllerTweenAlphaEnable(false);
            controllerVisible(true);

            mComponent.GameObjectLoading.SetActive(true);
            mComponent.SliderProgressBar.gameObject.SetActive(false);

            var folder = Application.persistentDataPath;
            var userData = GameData.UserAndVideo.GetUserData(ID);
            TVideoData data = GameData.DVideoData[ID];
            mComponent.Subtitle.Init(data.ID);
            //如果在下載佇列內, 表示不會有本機版 直接使用網路版本
            if (Singleton<DownloadMgr>.Get.IsInSchedule(ID))
            {
                VideoURLMgr.Get.GetVideoURL(data.VideoID, waitURL, mQuality);
            }
            else
                if (userData.IsDownloadDone)
	            {
	                // A finished download plays from persistentDataPath joined with its stored
	                // file name; every other case streams a URL fetched at mQuality.
	                mVideoURL = string.Format("{0}/{1}", folder, userData.FileName);
                    
                    waitURL(mVideoURL);
	            }
	            else
	            {
	                VideoURLMgr.Get.GetVideoURL(data.VideoID, waitURL, mQuality);
	            }
        }
        else
        {
            // An empty queue ends the session by hiding the screen, which runs OnHide.
            UIBase<UIVideo>.Visible = false;
        }
    }

    private void waitURL(string url)
    {
        mVideoURL = url;
        preparePlayVideo();
    }

    private void preparePlayVideo()
    {
        // A null or empty URL shows a warning hint and closes the screen instead of preparing.
        if(string.IsNullOrEmpty(mVideoURL))
        {
            UIBase<UIHint>.Get.ShowHint(TextConst.S(1023), EHint.Warn);
            UIBase<UIVideo>.Visible = false;
            return;
        }

        Singleton<AudioMgr>.Get.PauseMusic();

        mIsLock = false;
        mIsProgressDrag = false;
        // Each new video gets the full retry count back.
        mReprepareCount = REPREPARE_COUNT;
        mComponent.Video.url = mVideoURL;
        mComponent.Video.Prepare();
    }

    private string secondToTimeString(double second)
    {
        var time = TimeSpan.FromSeconds(second);
        var sb = new System.Text.StringBuilder();

        if (time.Hours > 0)
        {
            sb.Append(time.Hours.ToString());
            sb.Append(":");
        }

        sb.Append(string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds));

        return sb.ToString();
    }

    private void initVideoRatio(float w, float h)
    {
        // A screen narrower than the video, e.g. 4:3 (1.33) against 1024/720 (1.42), takes the
        // fixed 1920 by 1350 size. Otherwise the movie is resized so its height becomes the root's
        // activeHeight, with the width scaled in proportion.
        var ratio = w / h;
        var screenRatio = (float)Screen.width / (float)Screen.height;

        if (screenRatio < ratio)
        {
            mComponent.Movie.SetDimensions(1920, 1350);
        }
        else
        {
            var root = UI2D.Get.GetComponent<UIRoot>();
            var factor = (float)root.activeHeight / (float)mComponent.Movie.height;
            var size = new Vector2(Mathf.Ceil(mComponent.Movie.width * factor), Mathf.Ceil(mComponent.Movie.height * factor));

            mComponent.Movie.SetDimensions((int)size.x, (int)size.y);
        }

        // Videos not 720 high are scaled by 720/h, e.g. 1080 high gives 0.667; 720 high ones by 1.
        if (h != 720f)
        {
            float s = 720f / h;
            mComponent.Movie.transform.localScale = new Vector3(s, s, 1f);
        }
        else
        {
            mComponent.Movie.transform.localScale = Vector3.one;
        }
    }

    private void onPrepareCompleted(VideoPlayer vp)
    {
        UIBase<UILoading>.Visible = false;

        if(!vp.isPrepared)
        {
            Debug.LogWarningFormat("video is not prepared, reprepare count: {0}", mReprepareCount);
            // With the count at 3, a failing video is prepared up to three more times; after that
            // the method returns and the loading object stays on.
            if (mReprepareCount > 0)
            {
                mReprepareCount--;
                mComponent.Video.Prepare();
            }

            return;
        }

        // Only a new height triggers resizing, so a change of width alone keeps the old size.
        if (vp.texture != null && vp.texture.height != mVideoHeight)
        {
            mVideoWidth = vp.texture.width;
            mVideoHeight = vp.texture.height;
            initVideoRatio(mVideoWidth, mVideoHeight);
        }

        // e.g. 1500 frames at 25 fps gives 60 s, shown as 01:00.
        mTotalSecond = (float)vp.frameCount / vp.frameRate;
        mComponent.LabelTotalTime.text = secondToTimeString(mTotalSecond);
        mComponent.LabelCurrentTime.text = secondToTimeString(0d);

        Statistic.Get.LogEvent((int)EStatistic.F01_Play_Vedio, ID.ToString());

        this.StartCoroutine(onSyncSubtitle());
        // The player is not playing yet, so OnVideoPlay starts it together with the progress
        // timer.
        OnVideoPlay();
        enableTweenAlphaTimer(true);

        mComponent.GameObjectLoading.SetActive(false);
        mComponent.SliderProgressBar.gameObject.SetActive(true);

#region AD_Play
        ADPlayer.Get.ADVideoInit();
#endregion
    }

    private IEnumerator onSyncSubtitle()
    {
        yield return new WaitForSeconds(1f);

        // One second after playback starts, the subtitles are set to the player's time at that
        // moment.
        mComponent.Subtitle.SetProgress(mComponent.Video.time);
    }

    private void onSeekCompleted(VideoPlayer vp)
    {
        // A seek that lands in the last whole second, as OnVideoGoNext does when clamped to the
        // end, goes to checkPlayEnd instead of resuming.
        if (Mathf.FloorToInt((float)vp.time) == Mathf.FloorToInt((float)mTotalSecond))
        {
            checkPlayEnd();
        }
        else
        {
            // Playback resumes only when the button shows the playing sprite, but the timer that
            // setVideoTime stopped restarts either way.
            if (!isPause)
            {
                mComponent.Video.Play();
                mComponent.Subtitle.Play();
            }
            enableVideoTimer(true);
        }
    }

    private void onErrorMessage(VideoPlayer source, string message)
    {
        // Any player error closes the screen, and OnHide then clears the rest of the queue.
        Debug.LogErrorFormat("Error message: {0}", message);

        UIBase<UIVideo>.Visible = false;
    }

    private void enableVideoTimer(bool enable)
    {
        if(enable)
        {
            // Runs at once and then every 0.1 s; the check keeps a second repetition from
            // stacking.
            if (!IsInvoking(VIDEOTIMER))
                InvokeRepeating(VIDEOTIMER, 0.0f, 0.1f);
        }
        else
        {
            if (IsInvoking(VIDEOTIMER))
                CancelInvoke(VIDEOTIMER);
        }
    }

    private void enableTweenAlphaTimer(bool enable)
    {
        if(enable)
        {
            // Fires once after 6 s; a pending call is kept rather than restarted, and none is
            // started while paused.
            if (!IsInvoking(TWEENALPHATIMER) && !isPause)
                Invoke(TWEENALPHATIMER, 6.0f);
        }
        else
        {
            if (IsInvoking(TWEENALPHATIMER))
                CancelInvoke(TWEENALPHATIMER);
        }
    }

    private void resetAlphaTimer()
    {
        // Unlike enableTweenAlphaTimer, this cancels a pending fade so the 6 s count starts again.
        if (IsInvoking(TWEENALPHATIMER))
            CancelInvoke(TWEENALPHATIMER);

        // Never while paused, as in enableTweenAlphaTimer.
        if (!isPause)
            Invoke(TWEENALPHATIMER, 6.0f);
    }

    private void checkPlayEnd()
    {
        // Compares whole seconds, e.g. a total of 60.4 s and a time of 60.2 s both floor to 60 and
        // pass.
        if (Mathf.FloorToInt((float)mComponent.Video.time) < Mathf.FloorToInt((float)mTotalSecond))
            return;

        // Moves on only once the player has stopped, so a last second still playing waits for a
        // later tick.
        if(!mComponent.Video.isPlaying)
        {
            Debug.Log("video play end, play next video");
            enableVideoTimer(false);
            this.StartCoroutine(watchVideo());
        }
    }

    #region Controller

    private void onVideoTimer()
    {
        // Fraction played, for the slider, e.g. 30 s of 120 s gives 0.25.
        double rate = mComponent.Video.time / mTotalSecond;
        //check play ad
        ADPlayer.Get.CheckPlayAD(Mathf.FloorToInt((float)mComponent.Video.time),(int)(mTotalSecond/2));
        mComponent.LabelCurrentTime.text = secondToTimeString(mComponent.Video.time);
        mComponent.SliderProgressBar.value = (float)rate;

        checkPlayEnd();
    }

    private void onTweenAlphaTimer()
    {
        tweenAlphaVisible(false);
    }    

    private void tweenAlphaVisible(bool isVisible)
    {
        // Both tweens restart from the beginning; hiding plays them with true and showing plays
        // them with false.
        mComponent.TweenAlphaTop.ResetToBeginning();
        mComponent.TweenAlphaBottom.ResetToBeginning();

        if(isVisible)
        {
            mComponent.TweenAlphaTop.Play(false);
            mComponent.TweenAlphaBottom.Play(false);
        }
        else
        {
            mComponent.TweenAlphaTop.Play(true);
            mComponent.TweenAlphaBottom.Play(true);
        }
    }

    private void controllerVisible(bool isVisible)
    {
        if (isVisible)
        {
            // Other methods test for alpha 1 on the top bar to decide whether the controls are
            // showing.
            mComponent.TextureTopBar.alpha = 1f;
            mComponent.TextureBottomBar.alpha = 1f;
        }
        else
        {
            mComponent.TextureTopBar.alpha = 0f;
            mComponent.TextureBottomBar.alpha = 0f;
        }
    }

    private void controllerTweenAlphaEnable(bool isEnable)
    {
        // Stopping the tweens keeps a running fade from overriding an alpha set by
        // controllerVisible.
        mComponent.TweenAlphaTop.enabled = isEnable;
        mComponent.TweenAlphaBottom.enabled = isEnable;
    }
    #endregion

    private void onTouch(GameObject obj, bool isDown)
    {
        if (isDown)
        {
            // Pressing the slider shows faded bars and stops subtitles. It also stops the progress
            // timer so the timer does not move the slider under the finger.
            enableTweenAlphaTimer(false);
            if (mComponent.TextureTopBar.alpha != 1f)
            {
                controllerTweenAlphaEnable(false);
                controllerVisible(true);
            }
            enableVideoTimer(false);
            mComponent.Subtitle.Stop();
            mIsProgressDrag = true;
        }
        else
        {
            // On release the slider value sets the seek, e.g. 0.25 of 120 s seeks to 30 s.
            double time = mTotalSecond * mComponent.SliderProgressBar.value;
            this.StartCoroutine(WaitOneFrame(time));
            enableTweenAlphaTimer(true);
        }
    }

    private void videoReset()
    {
        // Clears the lock and stops both timers so nothing fires after the screen closes.
        mIsLock = false;

        enableVideoTimer(false);
        enableTweenAlphaTimer(false);

        mComponent.Video.Pause();
        mComponent.Subtitle.Done();
    }

    private void setVideoTime(double time)
    {
        try
        {
            mComponent.Video.Pause();
            // Setting time starts a seek; onSeekCompleted later resumes playback and restarts the
            // timer that is stopped below.
            mComponent.Video.time = time;
            mComponent.Subtitle.SetProgress(time);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("Seek video exception: {0}", ex.Message);
        }
        enableVideoTimer(false);
    }

    /// on event function
    public void OnClose()
    {
        // While locked, closing does nothing until OnVideoUnlock or a new video clears the lock.
        if (!mIsLock)
            OnVideoDone();
    }

    public void OnVideoDone()
    {
        // Closing mid-playlist drops the remaining IDs, because hiding runs OnHide.
        Statistic.Get.LogEvent((int)EStatistic.F04_Close_Vedio, ID.ToString());
        videoReset();
        UIBase<UIVideo>.Visible = false;
    }

    public void OnVideoLock()
    {
        mIsLock = true;

        // disable ui tween alpha
        enableTweenAlphaTimer(false);

        // controller invisible
        controllerVisible(false);

        mComponent.ButtonUnlock.gameObject.SetActive(true);
    }

    public void OnVideoUnlock()
    {
        mIsLock = false;
        mComponent.ButtonUnlock.gameObject.SetActive(false);

        // enable ui tween alpha
        enableTweenAlphaTimer(true);

        // controller visible
        controllerVisible(true);
    }

    public void OnVideoPlay()
    {
        // Toggles by the player's own state, and the button sprite follows it so isPause stays in
        // step.
        if(mComponent.Video.isPlaying)
        {
            // Index 0 marks paused, which also blocks new fade timers.
            mComponent.ButtonPlay.SetSprite(PLAYBUTTON_SPRITENAMES[0]);
            mComponent.Video.Pause();
            mComponent.Subtitle.Stop();
            enableVideoTimer(false);
            enableTweenAlphaTimer(false);
        }
        else
        {
            mComponent.ButtonPlay.SetSprite(PLAYBUTTON_SPRITENAMES[1]);
            mComponent.Video.Play();
            mComponent.Subtitle.Play();
            enableVideoTimer(true);
        }
    }

    public void Stop()
    {
        // Stop and Play work as a pair: Stop pauses only a playing video and Play resumes only in
        // that case, so a video that was already paused stays paused.
        mIsPlayingTemp = mComponent.Video.isPlaying;

        if (mIsPlayingTemp)
            OnVideoPlay();
    }

    public void Play()
    {
        if (mIsPlayingTemp)
            OnVideoPlay();
    }

    public void OnVideoGoPre()
    {
        // Goes back 20 s, clamped at 0, e.g. from 12 s it seeks to 0.
        double time = mComponent.Video.time - 20f;
        if (time < 0f)
            time = 0f;

        this.StartCoroutine(WaitOneFrame(time));
    }

    /// <summary>
    /// Used for backward and slider seeks: it pauses and sets frame 0, then seeks once the frame
    /// has ended; forward seeks call setVideoTime directly.
    /// </summary>
    private IEnumerator WaitOneFrame(double time)
    {
        mComponent.Video.Pause();
        mComponent.Video.frame = 0L;
        yield return new WaitForEndOfFrame();
        setVideoTime(time);
    }
    
    public void OnVideoGoNext()
    {
        // Goes forward 20 s, clamped to the length, e.g. at 90 s of 100 s it seeks to 100, which
        // onSeekCompleted treats as the end.
        double time = mComponent.Video.time + 20f;
        if (time > mTotalSecond)
            time = mTotalSecond;

        setVideoTime(time);
    }

    public void OnVideoScreen()
    {
        if (mIsLock)
            return;

        // Tapping the screen hides bars that are showing at once, or shows faded ones and starts a
        // fresh 6 s fade.
        if(mComponent.TextureTopBar.alpha == 1f)
        {
            enableTweenAlphaTimer(false);
            controllerVisible(false);
        }
        else
        {
            enableTweenAlphaTimer(false);
            controllerTweenAlphaEnable(false);
            controllerVisible(true);
            enableTweenAlphaTimer(true);
        }
    }

    public void OnResetTimer()
    {
        // Bars that are showing restart their 6 s countdown; faded ones are brought back first.
        if(mComponent.TextureTopBar.alpha == 1f)
        {
            resetAlphaTimer();
        }
        else
        {
            enableTweenAlphaTimer(false);
            controllerTweenAlphaEnable(false);
            controllerVisible(true);
            enableTweenAlphaTimer(true);
        }
    }

    public void OnProgressChange()
    {
        // Preview only: the label follows the slider, while the seek waits for release.
        double time = mTotalSecond * mComponent.SliderProgressBar.value;
        mComponent.LabelCurrentTime.text = secondToTimeString(time);
    }

    public void OnShowSubtitle()
    {
        var toggle = mComponent.ButtonSubtitle.GetComponent<UIToggle>();
        // Shows subtitles at the current time and play state when the toggle reads false, and
        // hides them otherwise.
        if(!toggle.value)
        {
            mComponent.Subtitle.Show(mComponent.Video.time, mComponent.Video.isPlaying);
        }
        else             
            mComponent.Subtitle.Hide();
    }

    public void PlayPlaylist(List<int> playlist, int quality = 720)
    {
        // Refused while IDs remain; because the playing ID has already left the queue, a new
        // playlist is accepted during the last video.
        if(mPlayQueue.Count != 0)
        {
            UIBase<UILoading>.Visible = false;
            Debug.Log("Playlist is already to play.");
            return;
        }

        mQuality = quality;

        mPlayQueue.Clear();
        for (int i = 0; i < playlist.Count; i++)
        {
            mPlayQueue.Enqueue(playlist[i]);
        }

        // Showing the screen runs OnShow, which starts the first video, e.g. [5, 7] plays 5 and
        // then 7.
        UIBase<UIVideo>.Visible = true;
    }

    private bool isPause
    {
        // The paused state comes from the play button sprite, not the player, so it still reads as
        // playing during a seek's pause.
        get { return mComponent.ButtonPlay.normalSprite == PLAYBUTTON_SPRITENAMES[0]; }
    }

}
