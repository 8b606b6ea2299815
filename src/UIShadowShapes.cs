/*
 * Runs a shadow-matching mini-game screen: an intro voice, a tutorial, then five rounds in which
 * the player picks an object and moves a slider or picks a flashlight until the cast shadow
 * matches an outline. mGameStatus gates player input, and Unity's name-based Invoke chains the
 * stages, each delayed by the length of the voice just started. createTopic draws the five rounds
 * from GameData.ShadowShapesLevelData. doGame then loads that round's meshes and sets up the
 * slider, lights and shadow, in that order. Player actions end in OnSliderDragFinish, which either
 * plays a wrong-answer voice or moves to the success screen, whose end advances mTopicIndex or
 * opens the finish screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShadowShapes : UIBase<UIShadowShapes>
{
    /// <summary>
    /// Stages of the screen. Flow runs Intro, Tutorial, Game; OnSliderDragFinish then sets Success,
    /// and onSuccessEnd returns to Game for the next round. OnSkip acts on Intro, Tutorial and
    /// Success only.
    /// </summary>
    private enum EGameStatus
    {
        Intro,
        Tutorial,
        Game,
        Success,
    }

    private UIShadowShapesComponent mComponent;

    /// <summary>
    /// The five rounds of the current run, rebuilt by createTopic. mTopicIndex points at the round
    /// being played, and every kind and ObjectName lookup in this class goes through it.
    /// </summary>
    private List<TShadowShapesLevelData> mTopicList;
    /// <summary>
    /// Current round's object names in shuffled order. Index i is the name shown on
    /// ButtonSelectItems[i], so OnSelectItem's index maps through this list, not through the level
    /// data's ObjectName.
    /// </summary>
    private List<string> mSelectItemNames;
    private int mTopicIndex;

    /// <summary>
    /// Per object name, the shadow meshes of the current round. List position is the slider step,
    /// or the light index in the 3lights kind; loadCurrentTopicMesh fills it.
    /// </summary>
    private Dictionary<string, List<Mesh>> mCurrentTopicMesh;

    private EGameStatus mGameStatus;

    private List<float> mVerticalScale;
    /// <summary>
    /// Written by checkCorrect and read by OnSliderDragFinish to choose between the wrong-answer
    /// voice and success.
    /// </summary>
    private bool mIsCorrect;
    /// <summary>
    /// Failed judgments in this round, reset by doGame. OnSliderDragFinish increments it only after
    /// playWrongVoice has read it.
    /// </summary>
    private int mWrongCount;
    /// <summary>
    /// Name of the object currently shown on the control. doGame sets it to empty and initSlider
    /// then picks one; while it is empty, OnSlideChange returns early because no mesh list has that
    /// key.
    /// </summary>
    private string mCurrentObject;
    /// <summary>
    /// Slider step, or light index in the 3lights kind. It selects both the shadow mesh and the
    /// thumb sprite frame.
    /// </summary>
    private int mCurrentSliderStep;

    /// <summary>
    /// Round kinds whose hint has been dismissed. Only InitData creates it and nothing here clears
    /// it, so a restart keeps hints hidden for kinds already seen.
    /// </summary>
    private HashSet<string> mHashInstruct;

    /// <summary>
    /// Wires every button and slider handler. Select-item and light buttons bind by method name, so
    /// renaming OnSelectItem or OnFlashlight breaks them. Each button passes its own array index.
    /// </summary>
    protected override void InitComponent()
    {
		StopVoiceWhenHide = true;
		mComponent = gameObject.GetComponent<UIShadowShapesComponent>();
		mComponent.ButtonBack.SetCallback(OnBack);
        mComponent.ButtonRestart.SetCallback(OnRestart);
        mComponent.ButtonSkip.SetCallback(OnSkip);

        for (int i = 0; i < mComponent.ButtonSelectItems.Length; ++i)
        {
            int index = i;
            mComponent.ButtonSelectItems[i].SetCallback(this, "OnSelectItem", index);
        }

        for (int i = 0; i < mComponent.ButtonLights.Length; ++i)
        {
            int index = i;
            mComponent.ButtonLights[i].SetCallback(this, "OnFlashlight", index);
        }

        // Both sliders share the same three handlers. The round kind decides which slider is
        // visible, and therefore which one fires.
        mComponent.SliderHorizontal.onChange.Add(new EventDelegate(OnSlideChange));
        mComponent.SliderHorizontal.onDragFinished = OnSliderDragFinish;
        mComponent.SliderHorizontal.SetOnPressEvent(OnPressSlider);

        mComponent.SliderVertical.onChange.Add(new EventDelegate(OnSlideChange));
        mComponent.SliderVertical.onDragFinished = OnSliderDragFinish;
        mComponent.SliderVertical.SetOnPressEvent(OnPressSlider);

        //让控制区域自适应分辨率
        UIRoot uiRoot = Singleton<UI2D>.Get.GetComponent<UIRoot>();
        // Maps the screen into root units using the larger of the two root-to-screen ratios, then
        // divides by the 1920x1080 design size. Example: a 1920x1080 root on a 2400x1080 screen
        // gives ratios 0.8 and 1, so max is 1, the size is 2400x1080, and the scale is x 1.25, y
        // 1.
        Vector2 rootSize = new Vector2(uiRoot.manualWidth, uiRoot.manualHeight);
        float ratioWidth = rootSize.x / Screen.width;
        float ratioHeight = rootSize.y / Screen.height;
        float max = Mathf.Max(ratioWidth, ratioHeight);
        Vector2 screenSize = new Vector2(Screen.width * max, Screen.height * max);
        Vector3 scale = new Vector3(screenSize.x / 1920f, screenSize.y / 1080f);

        //设置每个小游戏的缩放比例
        mComponent.IntroGroup.transform.localScale = scale;
        mComponent.TutorialGroup.transform.localScale = scale;
        mComponent.GameGroup.transform.localScale = scale;
        mComponent.SuccessGroup.transform.localScale = scale;
    }

    /// <summary>
    /// Resets the run's containers and starts the intro. It uses mComponent, so InitComponent must
    /// already have run.
    /// </summary>
    protected override void InitData()
    {
		StopVoiceWhenHide = true;
		mCurrentTopicMesh = new Dictionary<string, List<Mesh>>();
        mTopicList = new List<TShadowShapesLevelData>();

        mHashInstruct = new HashSet<string>();

        mSelectItemNames = new List<string>();

        mVerticalScale = new List<float>();
        mVerticalScale.Add(3f);
        mVerticalScale.Add(2.8f);
        mVerticalScale.Add(2.6f);
        mVerticalScale.Add(2.5f);
        mVerticalScale.Add(2.4f);

		this.mTopicIndex = 0;
        mGameStatus = EGameStatus.Intro;

        doIntro();
    }
    protected override void OnShow()
    {
		// Starts the screen's background music each time the screen is shown, separately from the
		// voices that drive the stages.
		Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM);
    }

    /// <summary>
    /// Schedules a method of this class by name after time seconds. The request is skipped if that
    /// name is already pending, so repeated triggers cannot queue a second stage change.
    /// </summary>
    private void startInvoke(string name, float time)
    {
        if (IsInvoking(name))
        {
            return;
        }

        Invoke(name, time);
    }

    /// <summary>
    /// Same guard as startInvoke, for a repeating call.
    /// </summary>
    private void startInvokeRepeat(string name, float delay, float rate)
    {
        if (IsInvoking(name))
        {
            return;
        }

        InvokeRepeating(name, delay, rate);
    }

    /// <summary>
    /// Cancels one pending call by name; an unscheduled name is a no-op.
    /// </summary>
    private void stopInvoke(string name)
    {
        if (!IsInvoking(name))
        {
            return;
        }

        CancelInvoke(name);
    }

    /// <summary>
    /// Cancels every pending Invoke on this behaviour, including onGameCorrect and onSuccessEnd.
    /// OnRestart relies on this.
    /// </summary>
    private void stopAllInvoke()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Shows only the intro group and places Skip for that layout. It schedules onIntroEnd for the
    /// moment the intro voice ends, using the length PlayVoice returns as the delay.
    /// </summary>
    private void doIntro()
    {
        mComponent.TutorialGroup.gameObject.SetActive(false);
        mComponent.GameGroup.SetActive(false);
        mComponent.SuccessGroup.SetActive(false);
        mComponent.IntroGroup.SetActive(true);

        mComponent.ButtonRestart.gameObject.SetActive(false);
        mComponent.ButtonBack.gameObject.SetActive(true);
        mComponent.ButtonSkip.gameObject.SetActive(true);
        mComponent.ButtonSkip.transform.localPosition = new Vector3(-130f, 80f);

        mComponent.AnimatorIntroChirp.CrossFade("Chirp_Game_Idle", 0f);
        float time = Singleton<AudioMgr>.Get.PlayVoice("audio_intro1", "ShadowShapes/");
        startInvoke("onIntroEnd", time);
    }

    /// <summary>
    /// Called by name from doIntro's scheduled Invoke; OnSkip cancels it and performs the same
    /// switch itself.
    /// </summary>
    private void onIntroEnd()
    {
        mGameStatus = EGameStatus.Tutorial;
        doTutorial();
    }

    /// <summary>
    /// Only switches groups and buttons. The tutorial advances when DoTutorial2 runs or when the
    /// player skips.
    /// </summary>
    private void doTutorial()
    {
        mComponent.IntroGroup.SetActive(false);
        mComponent.SuccessGroup.SetActive(false);
        mComponent.GameGroup.SetActive(false);
        mComponent.TutorialGroup.gameObject.SetActive(true);

        mComponent.ButtonRestart.gameObject.SetActive(false);
        mComponent.ButtonBack.gameObject.SetActive(true);
        mComponent.ButtonSkip.gameObject.SetActive(true);
        mComponent.ButtonSkip.transform.localPosition = new Vector3(-520f, 200f);
    }

    /// <summary>
    /// Plays the correct sound and the second tutorial voice. It then schedules onTutorialEnd after
    /// that voice, which builds the topics and starts the first round.
    /// </summary>
    public void DoTutorial2()
    {
        Singleton<AudioMgr>.Get.PlaySound("snd_correct", "ShadowShapes/");
        float time = Singleton<AudioMgr>.Get.PlayVoice("tutorial_mobile2", "ShadowShapes/");
        startInvoke("onTutorialEnd", time);
    }

    /// <summary>
    /// createTopic must run before doGame, because doGame reads mTopicList[mTopicIndex].
    /// </summary>
    private void onTutorialEnd()
    {
        mGameStatus = EGameStatus.Game;
        createTopic();
        doGame();
    }

    /// <summary>
    /// Builds five rounds from fixed bands of GameData.ShadowShapesLevelData, with entry 0 always
    /// first. Integer Random.Range excludes its upper bound, so the picks come from 1–5, 6–12,
    /// 13–18 and 19–24, and the table needs at least 25 entries.
    /// </summary>
    private void createTopic()
    {
		// Restarts the play timer that onSuccessEnd later hands to the finish screen.
		GameData.PlayingSecond = 0f;
        mTopicList.Clear();
        mTopicIndex = 0;
        //topic1   代表教学关卡上下
        int index = 0;
        mTopicList.Add(GameData.ShadowShapesLevelData[index]);

        //topic2   代表教学关卡左右
        index = UnityEngine.Random.Range(1, 6);
        mTopicList.Add(GameData.ShadowShapesLevelData[index]);

        //topic3   主题为上下显示物体投影选择
        index = UnityEngine.Random.Range(6, 13);
        mTopicList.Add(GameData.ShadowShapesLevelData[index]);

        //topic4   主题为左右显示物体投影选择
        index = UnityEngine.Random.Range(13, 19);
        mTopicList.Add(GameData.ShadowShapesLevelData[index]);

        //topic5   主题为3个光源显示物体投影选择  left = R,right = L
        index = UnityEngine.Random.Range(19, 25);
        mTopicList.Add(GameData.ShadowShapesLevelData[index]);
    }

    /// <summary>
    /// Builds a thumb sprite name from the object's PictureNumber for the current kind at step. For
    /// name obj and PictureNumber[step] 3 it gives obj_3, or obj_green_3 for the outline. It
    /// returns empty when the object or kind has no data, or when step is past the array.
    /// </summary>
    private string getSliderSpriteName(string objectName, int step, bool isOutline = false)
    {
        string kind = mTopicList[mTopicIndex].kind;

        if (!GameData.DShadowShapesObjectData.ContainsKey(objectName) || !GameData.DShadowShapesObjectData[objectName].ContainsKey(kind))
        {
            return string.Empty;
        }

        TShadowShapesObjectData data = GameData.DShadowShapesObjectData[objectName][kind];

        if (step >= data.PictureNumber.Length)
        {
            return string.Empty;
        }

        string spriteName = string.Empty;

        if (isOutline)
        {
            spriteName = string.Format("{0}_green_{1}", objectName, data.PictureNumber[step]);
        }
        else
        {
            spriteName = string.Format("{0}_{1}", objectName, data.PictureNumber[step]);
        }

        return spriteName;
    }

    /// <summary>
    /// Returns a uniform scale of PictureScale[step]. It falls back to 2 when the object, the kind
    /// or that step has no data.
    /// </summary>
    private Vector3 getSliderSpriteScale(string objectName, int step)
    {
        string kind = mTopicList[mTopicIndex].kind;

        if (!GameData.DShadowShapesObjectData.ContainsKey(objectName) || !GameData.DShadowShapesObjectData[objectName].ContainsKey(kind))
        {
            return Vector3.one * 2f;
        }

        TShadowShapesObjectData data = GameData.DShadowShapesObjectData[objectName][kind];

        if (step >= data.PictureScale.Length)
        {
            return Vector3.one * 2f;
        }

        return Vector3.one * data.PictureScale[step];
    }

    /// <summary>
    /// Picks a random name from the round's ObjectName, turns on its select button and makes it
    /// current. It then shows only the control for the round's kind, starting at StartIndex.
    /// </summary>
    private void initSlider()
    {
        string kind = mTopicList[mTopicIndex].kind;
        int selectObjectIndex = 0;

        if (mTopicList[mTopicIndex].ObjectName.Length > 1)
        {
            selectObjectIndex = UnityEngine.Random.Range(0, mTopicList[mTopicIndex].ObjectName.Length);
        }

        string selectObjectName = mTopicList[mTopicIndex].ObjectName[selectObjectIndex];

        // Loops only over the shuffled names, so the toggle turned on is the button whose label
        // matches the chosen name.
        for (int i = 0; i < mSelectItemNames.Count; ++i)
        {
            UIToggle toggle = mComponent.ButtonSelectItems[i].GetComponent<UIToggle>();
            toggle.startsActive = false;

            if (selectObjectName == mSelectItemNames[i])
            {
                mCurrentObject = mSelectItemNames[i];
                toggle.value = true;
            }
        }

        float percent = 0f;

        switch (kind)
        {
            case "updown":
            case "rd":
            case "ld":
                mComponent.SliderVertical.gameObject.SetActive(true);
                mComponent.SliderHorizontal.gameObject.SetActive(false);
                mComponent.Sprite3lightsSpace.gameObject.SetActive(false);

                mComponent.SpriteVerticalThumb.spriteName = getSliderSpriteName(mTopicList[mTopicIndex].ObjectName[selectObjectIndex], mTopicList[mTopicIndex].StartIndex);
                mComponent.SpriteVerticalThumb.MakePixelPerfect();
                mComponent.SpriteVerticalThumb.transform.localScale = getSliderSpriteScale(mTopicList[mTopicIndex].ObjectName[selectObjectIndex], mTopicList[mTopicIndex].StartIndex);

                mComponent.SpriteVerticalThumbOutline.spriteName = getSliderSpriteName(mTopicList[mTopicIndex].ObjectName[selectObjectIndex], mTopicList[mTopicIndex].StartIndex, true);
                mComponent.SpriteVerticalThumbOutline.MakePixelPerfect();
                mComponent.SpriteVerticalThumbOutline.transform.localScale = Vector3.one * 1.1f;
                mComponent.SpriteVerticalThumbOutline.gameObject.SetActive(false);

                // Converts a step to a slider value. With numberOfSteps 5, percent is 0.25 and
                // StartIndex 2 gives value 0.5; numberOfSteps must be above 1.
                percent = 1f / (mComponent.SliderVertical.numberOfSteps - 1);
                mComponent.SliderVertical.value = percent * mTopicList[mTopicIndex].StartIndex;
                mCurrentSliderStep = mTopicList[mTopicIndex].StartIndex;
                break;
            case "leftright":
                mComponent.SliderHorizontal.gameObject.SetActive(true);
                mComponent.SliderVertical.gameObject.SetActive(false);
                mComponent.Sprite3lightsSpace.gameObject.SetActive(false);

                mComponent.SpriteHorizontalThumb.spriteName = getSliderSpriteName(mTopicList[mTopicIndex].ObjectName[selectObjectIndex], mTopicList[mTopicIndex].StartIndex);
                mComponent.SpriteHorizontalThumb.MakePixelPerfect();
                mComponent.SpriteHorizontalThumb.transform.localScale = getSliderSpriteScale(mTopicList[mTopicIndex].ObjectName[selectObjectIndex], mTopicList[mTopicIndex].StartIndex);

                percent = 1f / (mComponent.SliderHorizontal.numberOfSteps - 1);
                mComponent.SliderHorizontal.value = percent * mTopicList[mTopicIndex].StartIndex;

                mComponent.SpriteHorizontalThumbOutline.spriteName = getSliderSpriteName(mTopicList[mTopicIndex].ObjectName[selectObjectIndex], mTopicList[mTopicIndex].StartIndex, true);
                mComponent.SpriteHorizontalThumbOutline.MakePixelPerfect();
                mComponent.SpriteHorizontalThumbOutline.transform.localScale = Vector3.one * 1.1f;
                mComponent.SpriteHorizontalThumbOutline.gameObject.SetActive(false);
                mCurrentSliderStep = mTopicList[mTopicIndex].StartIndex;
                break;
            // This kind has no slider. The space sprite uses frame _0 and the step-0 scale, while
            // the step itself holds the starting light.
            case "3lights":
                mComponent.Sprite3lightsSpace.gameObject.SetActive(true);
                mComponent.SliderHorizontal.gameObject.SetActive(false);
                mComponent.SliderVertical.gameObject.SetActive(false);
                mComponent.Sprite3lightsSpace.spriteName = string.Format("{0}_0", mTopicList[mTopicIndex].ObjectName[selectObjectIndex]);
                mComponent.Sprite3lightsSpace.MakePixelPerfect();
                mComponent.Sprite3lightsSpace.transform.localScale = getSliderSpriteScale(mTopicList[mTopicIndex].ObjectName[selectObjectIndex], 0);
                mCurrentSliderStep = mTopicList[mTopicIndex].StartIndex;
                break;
            default:
                break;
        }

        // Needs mCurrentObject, which the loop above sets, to look up the position data.
        setSliderPosition();
    }

    /// <summary>
    /// Switches the shown object while keeping the current step, and refreshes the sprites,
    /// position and shadow. It then judges at once through checkCorrect and OnSliderDragFinish, so
    /// choosing an object counts as an answer just like releasing the slider.
    /// </summary>
    private void setSlider(int index)
    {
        string kind = mTopicList[mTopicIndex].kind;
        mCurrentObject = mSelectItemNames[index];

        string spriteName = getSliderSpriteName(mCurrentObject, mCurrentSliderStep);
        string spriteNameOutline = getSliderSpriteName(mCurrentObject, mCurrentSliderStep, true);

        switch (kind)
        {
            case "updown":
            case "rd":
            case "ld":
                mComponent.SpriteVerticalThumb.spriteName = spriteName;
                mComponent.SpriteVerticalThumb.MakePixelPerfect();
                mComponent.SpriteVerticalThumb.transform.localScale = getSliderSpriteScale(mCurrentObject, mCurrentSliderStep);

                mComponent.SpriteVerticalThumbOutline.spriteName = spriteNameOutline;
                mComponent.SpriteVerticalThumbOutline.MakePixelPerfect();
                mComponent.SpriteVerticalThumbOutline.transform.localScale = Vector3.one * 1.1f;
                break;
            case "leftright":
                mComponent.SpriteHorizontalThumb.spriteName = spriteName;
                mComponent.SpriteHorizontalThumb.MakePixelPerfect();
                mComponent.SpriteHorizontalThumb.transform.localScale = getSliderSpriteScale(mCurrentObject, mCurrentSliderStep);

                mComponent.SpriteHorizontalThumbOutline.spriteName = spriteNameOutline;
                mComponent.SpriteHorizontalThumbOutline.MakePixelPerfect();
                mComponent.SpriteHorizontalThumbOutline.transform.localScale = Vector3.one * 1.1f;
                break;
            case "3lights":
                mComponent.Sprite3lightsSpace.spriteName = spriteName;
                mComponent.Sprite3lightsSpace.MakePixelPerfect();
                mComponent.Sprite3lightsSpace.transform.localScale = getSliderSpriteScale(mCurrentObject, 0);
                break;
            default:
                break;
        }

        setSliderPosition();
        setShadow();
        checkCorrect(mCurrentSliderStep);
        OnSliderDragFinish();
    }

    /// <summary>
    /// Moves the visible control to the object's SliderX/SliderY for this kind and sets the track
    /// length from SliderLength. It returns without change when there is no data. In 3lights only
    /// the sprite moves.
    /// </summary>
    private void setSliderPosition()
    {
        string kind = mTopicList[mTopicIndex].kind;

        if (!GameData.DShadowShapesObjectData.ContainsKey(mCurrentObject) || !GameData.DShadowShapesObjectData[mCurrentObject].ContainsKey(kind))
        {
            return;
        }

        TShadowShapesObjectData data = GameData.DShadowShapesObjectData[mCurrentObject][kind];

        switch (kind)
        {
            case "updown":
            case "rd":
            case "ld":
                mComponent.SliderVertical.transform.localPosition = new Vector3(data.SliderX, data.SliderY);
                mComponent.SliderVertical.foregroundWidget.height = data.SliderLength;
                mComponent.SliderVertical.ForceUpdate();
                break;
            case "leftright":
                mComponent.SliderHorizontal.transform.localPosition = new Vector3(data.SliderX, data.SliderY);
                mComponent.SliderHorizontal.foregroundWidget.width = data.SliderLength;
                mComponent.SliderHorizontal.ForceUpdate();
                break;
            case "3lights":
                mComponent.Sprite3lightsSpace.transform.localPosition = new Vector3(data.SliderX, data.SliderY);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 3lights has no thumb outline, so that kind falls through untouched.
    /// </summary>
    private void showSliderThumbOutline(bool isShow)
    {
        string kind = mTopicList[mTopicIndex].kind;

        switch (kind)
        {
            case "updown":
            case "rd":
            case "ld":
                mComponent.SpriteVerticalThumbOutline.gameObject.SetActive(isShow);
                break;
            case "leftright":
                mComponent.SpriteHorizontalThumbOutline.gameObject.SetActive(isShow);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows each kind's hint until that kind is in mHashInstruct, and hides it after that. Updown,
    /// leftright and 3lights also play a voice with the hint; rd and ld only show the vertical
    /// animation.
    /// </summary>
    private void doInstructVoice()
    {
        string kind = mTopicList[mTopicIndex].kind;

        switch (kind)
        {
            case "updown":
                if (!mHashInstruct.Contains(kind))
                {
                    Singleton<AudioMgr>.Get.PlayVoice("instruct_up_down", "ShadowShapes/");
                    mComponent.AnimatorSliderVertical.gameObject.SetActive(true);
                }
                else
                {
                    mComponent.AnimatorSliderVertical.gameObject.SetActive(false);
                }
                break;
            case "rd":
            case "ld":
                if (!mHashInstruct.Contains(kind))
                {
                    mComponent.AnimatorSliderVertical.gameObject.SetActive(true);
                }
                else
                {
                    mComponent.AnimatorSliderVertical.gameObject.SetActive(false);
                }
                break;
            case "leftright":
                if (!mHashInstruct.Contains(kind))
                {
                    Singleton<AudioMgr>.Get.PlayVoice("instruct_left_right", "ShadowShapes/");
                    mComponent.AnimatorSliderHorizontal.gameObject.SetActive(true);
                }
                else
                {
                    mComponent.AnimatorSliderHorizontal.gameObject.SetActive(false);
                }
                break;
            case "3lights":
                if (!mHashInstruct.Contains(kind))
                {
                    Singleton<AudioMgr>.Get.PlayVoice("flashlight_instruc_mobile", "ShadowShapes/");
                    mComponent.Animator3lightsButton.CrossFade("Instruct_Button", 0f);
                }
                else
                {
                    mComponent.Animator3lightsButton.CrossFade("instruct_Button_Idle", 0f);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// On the first slider press or light choice, records the kind as seen and hides its hint.
    /// Later calls for that kind return immediately.
    /// </summary>
    private void closeInstruct()
    {
        string kind = mTopicList[mTopicIndex].kind;

        if (mHashInstruct.Contains(kind))
        {
            return;
        }

        mHashInstruct.Add(kind);

        switch (kind)
        {
            case "updown":
            case "rd":
            case "ld":
                mComponent.AnimatorSliderVertical.gameObject.SetActive(false);
                break;
            case "leftright":
                mComponent.AnimatorSliderHorizontal.gameObject.SetActive(false);
                break;
            case "3lights":
                mComponent.Animator3lightsButton.CrossFade("instruct_Button_Idle", 0f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// For single-light kinds, activates one flashlight object and hides the light button with the
    /// same index; other buttons keep whatever state they had. For 3lights it shows all lights and
    /// buttons and turns on the button at StartIndex.
    /// </summary>
    private void initFlashlight()
    {
        string kind = mTopicList[mTopicIndex].kind;

        switch (kind)
        {
            case "updown":
            case "leftright":
                mComponent.Flashlights[0].SetActive(false);
                mComponent.Flashlights[1].SetActive(true);
                mComponent.Flashlights[2].SetActive(false);
                mComponent.ButtonLights[1].gameObject.SetActive(false);
                break;
            case "rd":
                mComponent.Flashlights[0].SetActive(false);
                mComponent.Flashlights[1].SetActive(false);
                mComponent.Flashlights[2].SetActive(true);
                mComponent.ButtonLights[2].gameObject.SetActive(false);
                break;
            case "ld":
                mComponent.Flashlights[0].SetActive(true);
                mComponent.Flashlights[1].SetActive(false);
                mComponent.Flashlights[2].SetActive(false);
                mComponent.ButtonLights[0].gameObject.SetActive(false);
                break;
            case "3lights":
                for (int i = 0; i < mComponent.Flashlights.Length; ++i)
                {
                    mComponent.Flashlights[i].SetActive(true);
                    mComponent.ButtonLights[i].gameObject.SetActive(true);
                }

                int index = mTopicList[mTopicIndex].StartIndex;
                UIToggle toggle = mComponent.ButtonLights[index].GetComponent<UIToggle>();
                toggle.value = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Precondition: mCurrentObject is a key loaded by loadCurrentTopicMesh, and mCurrentSliderStep
    /// is below that key's mesh count; otherwise the lookup throws.
    /// </summary>
    private void setShadow()
    {
        mComponent.MeshShadow.mesh = mCurrentTopicMesh[mCurrentObject][mCurrentSliderStep];
    }

    /// <summary>
    /// For each non-empty name in the round, loads the prefab Mesh/ShadowShapes/ plus kind prefix
    /// plus name from Resources. It stores the shared meshes of the prefab's child MeshFilters in
    /// hierarchy order, so child order defines step order. Example: kind rd with name obj loads
    /// R_obj. Any kind not listed, including 3lights, uses Three_.
    /// </summary>
    private void loadCurrentTopicMesh()
    {
        mCurrentTopicMesh.Clear();
        string assetName = string.Empty;

        switch (mTopicList[mTopicIndex].kind)
        {
            case "updown":
                assetName = "M_V_";
                break;
            case "leftright":
                assetName = "M_H_";
                break;
            case "rd":
                assetName = "R_";
                break;
            case "ld":
                assetName = "L_";
                break;
            default:
                assetName = "Three_";
                break;
        }

        for (int i = 0; i < mTopicList[mTopicIndex].ObjectName.Length; ++i)
        {
            if (string.IsNullOrEmpty(mTopicList[mTopicIndex].ObjectName[i]))
            {
                continue;
            }

            string selectObjectName = mTopicList[mTopicIndex].ObjectName[i];
            mCurrentTopicMesh.Add(selectObjectName, new List<Mesh>());

            string meshName = string.Format("Mesh/ShadowShapes/{0}{1}", assetName, selectObjectName);

            // Every name needs such a prefab; a null result makes the next line throw.
            GameObject meshPrefab = Resources.Load(meshName) as GameObject;
            MeshFilter[] meshFilters = meshPrefab.GetComponentsInChildren<MeshFilter>();

            for (int j = 0; j < meshFilters.Length; ++j)
            {
                mCurrentTopicMesh[selectObjectName].Add(meshFilters[j].sharedMesh);
            }
        }
    }

    /// <summary>
    /// Sets up the current round: resets the per-round state, shuffles the names onto the select
    /// buttons and places the level outline. It loads the meshes before initSlider and setShadow,
    /// because both read mCurrentTopicMesh through mCurrentObject.
    /// </summary>
    private void doGame()
    {
        mComponent.TutorialGroup.gameObject.SetActive(false);
        mComponent.IntroGroup.SetActive(false);
        mComponent.SuccessGroup.SetActive(false);
        mComponent.GameGroup.SetActive(true);

        mComponent.ButtonRestart.gameObject.SetActive(true);
        mComponent.ButtonRestart.transform.localPosition = new Vector3(-465f, -81f);
        mComponent.ButtonBack.gameObject.SetActive(true);
        mComponent.ButtonSkip.gameObject.SetActive(false);
        mComponent.Mask.SetActive(false);

        mComponent.AnimatorGameChirp.CrossFade("Chirp_Game_Idle", 0f);

        mIsCorrect = false;
        mWrongCount = 0;
        mCurrentObject = string.Empty;

        mSelectItemNames.Clear();

        // Shuffles a copy so the level data's ObjectName keeps index 0 as the answer that
        // checkCorrect compares against.
        string[] shuffledNames = new string[mTopicList[mTopicIndex].ObjectName.Length];
        mTopicList[mTopicIndex].ObjectName.CopyTo(shuffledNames, 0);

        RandomUtil.Shuffle<string>(shuffledNames);
        mSelectItemNames.AddRange(shuffledNames);

        for (int i = 0; i < mComponent.ButtonSelectItems.Length; ++i)
        {
            // Buttons beyond the round's name count are hidden.
            if (i < mTopicList[mTopicIndex].ObjectName.Length)
            {
                mComponent.ButtonSelectItems[i].gameObject.SetActive(true);
                mComponent.SpriteSelectItems[i].spriteName = string.Format("{0}_0", mSelectItemNames[i]);
            }
            else
            {
                mComponent.ButtonSelectItems[i].gameObject.SetActive(false);
            }
        }

        // The outline sprite is level plus the level number; checkCorrect swaps it for the _hover
        // variant.
        mComponent.SpriteShape.spriteName = string.Format("level{0}", mTopicList[mTopicIndex].Level);
        mComponent.SpriteShape.MakePixelPerfect();
        mComponent.SpriteShape.transform.localPosition = new Vector3(mTopicList[mTopicIndex].OutlinePosX, mTopicList[mTopicIndex].OutlinePosY);
        mComponent.SpriteShape.transform.localScale = new Vector3(mTopicList[mTopicIndex].OutlineScaleX, mTopicList[mTopicIndex].OutlineScaleY);

        loadCurrentTopicMesh();

        initSlider();
        initFlashlight();
        setShadow();

        doInstructVoice();
    }

    /// <summary>
    /// A match requires the shown object to be ObjectName[0] and the step to equal CorrectIndex;
    /// the outline then switches to the _hover sprite, and back otherwise. It only records
    /// mIsCorrect, and OnSliderDragFinish acts on it.
    /// </summary>
    private void checkCorrect(int index)
    {
        if (mTopicList[mTopicIndex].ObjectName[0] != mCurrentObject || mTopicList[mTopicIndex].CorrectIndex != index)
        {
            mComponent.SpriteShape.spriteName = string.Format("level{0}", mTopicList[mTopicIndex].Level);
            mIsCorrect = false;
        }
        else
        {
            mComponent.SpriteShape.spriteName = string.Format("level{0}_hover", mTopicList[mTopicIndex].Level);
            mIsCorrect = true;
        }
    }

    private void playWrongVoice()
    {
        string correctName = mTopicList[mTopicIndex].ObjectName[0];

        // Only the first miss (count 0) and the third miss (count 2) speak.
        switch (mWrongCount)
        {
            case 0:
                Singleton<AudioMgr>.Get.StopVoice();
                // Half the time a generic voice plays, wrong_2 to wrong_4, since Range(2,5)
                // excludes 5. Otherwise the voice names the mistake: the light in 3lights, the
                // position when the object is right, or else the object.
                int index = UnityEngine.Random.Range(0, 2);

                if (index == 0)
                {
                    index = UnityEngine.Random.Range(2, 5);
                    string vName = string.Format("wrong_{0}", index);
                    Singleton<AudioMgr>.Get.PlayVoice(vName, "ShadowShapes/");
                }
                else if (mTopicList[mTopicIndex].kind == "3lights")
                {
                    Singleton<AudioMgr>.Get.PlayVoice("wrong_flashlight", "ShadowShapes/");
                }
                else if (mCurrentObject == correctName)
                {
                    Singleton<AudioMgr>.Get.PlayVoice("wrong_1", "ShadowShapes/");
                }
                else
                {
                    Singleton<AudioMgr>.Get.PlayVoice("wrong_object", "ShadowShapes/");
                }
                break;
            // On the third miss the generic choice is dropped, and 3lights tells an object mistake
            // apart from a light mistake.
            case 2:
                Singleton<AudioMgr>.Get.StopVoice();

                if (mTopicList[mTopicIndex].kind == "3lights")
                {
                    if (mCurrentObject == correctName)
                    {
                        Singleton<AudioMgr>.Get.PlayVoice("wrong_flashlight", "ShadowShapes/");
                    }
                    else
                    {
                        Singleton<AudioMgr>.Get.PlayVoice("wrong_object", "ShadowShapes/");
                    }
                }
                else if (mCurrentObject == correctName)
                {
                    Singleton<AudioMgr>.Get.PlayVoice("wrong_1", "ShadowShapes/");
                }
                else
                {
                    Singleton<AudioMgr>.Get.PlayVoice("wrong_object", "ShadowShapes/");
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called by name from OnSliderDragFinish's Invoke once the correct voice has finished.
    /// </summary>
    private void onGameCorrect()
    {
        onSuccess();
    }

    /// <summary>
    /// Shows the success group with the round's answer object at SuccessObjectScale. It plays a
    /// random voice from payoff_1 to payoff_4 and schedules onSuccessEnd after it. mGameStatus
    /// stays Success meanwhile, so OnSkip can cut it short.
    /// </summary>
    public void onSuccess()
    {
        mComponent.TutorialGroup.gameObject.SetActive(false);
        mComponent.IntroGroup.SetActive(false);
        mComponent.GameGroup.SetActive(false);
        mComponent.SuccessGroup.SetActive(true);

        mComponent.ButtonRestart.gameObject.SetActive(true);
        mComponent.ButtonRestart.transform.localPosition = new Vector3(-100f, -81f);
        mComponent.ButtonBack.gameObject.SetActive(true);
        mComponent.ButtonSkip.gameObject.SetActive(true);
        mComponent.ButtonSkip.transform.localPosition = new Vector3(-130f, 80f);

        mComponent.SpriteSuccessItem.spriteName = string.Format("{0}_0", mTopicList[mTopicIndex].ObjectName[0]);
        mComponent.SpriteSuccessItem.MakePixelPerfect();
        mComponent.SpriteSuccessItem.transform.localScale = Vector3.one * mTopicList[mTopicIndex].SuccessObjectScale;
        mComponent.AnimatorSuccessChirp.CrossFade("Chirp_Success", 0f);

        int index = UnityEngine.Random.Range(1, 5);
        string vName = string.Format("payoff_{0}", index);
        float time = Singleton<AudioMgr>.Get.PlayVoice(vName, "ShadowShapes/");
        startInvoke("onSuccessEnd", time);
    }

    /// <summary>
    /// Returns to Game and advances the round. After the fifth round it hands the restart and back
    /// callbacks and the play time to UIFinish instead of building another round.
    /// </summary>
    private void onSuccessEnd()
    {
        mGameStatus = EGameStatus.Game;
        mTopicIndex++;

        if (mTopicIndex >= mTopicList.Count)
        {
            UIBase<UIFinish>.Get.SetFinishData(OnRestart, OnBack, GameData.PlayingSecond, true);
        }
        else
        {
            doGame();
        }
    }

    #region 事件函数
    /// <summary>
    /// Hides this screen and shows the game list, keeping a reference to this screen in TempUI.
    /// </summary>
    public void OnBack()
    {
        Singleton<UI2D>.Get.TempUI = this;
        UIShadowShapes.Visible = false;
        UIGames.Visible = true;
    }

    /// <summary>
    /// Logs the restart and cancels every pending stage change, so a scheduled onGameCorrect or
    /// onSuccessEnd cannot fire into the new run. It then draws fresh topics and starts at round
    /// one, skipping the intro and tutorial.
    /// </summary>
    public void OnRestart()
    {
		Statistic.Get.LogEvent ((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString ());
        stopAllInvoke();
        mGameStatus = EGameStatus.Game;
        createTopic();
        doGame();
    }

    /// <summary>
    /// Jumps to the next stage from the intro, the tutorial or the success screen. It stops the
    /// voice and the scheduled call first, so the stage change does not happen twice. In Game it
    /// does nothing.
    /// </summary>
    public void OnSkip()
    {
        switch (mGameStatus)
        {
            case EGameStatus.Intro:
                Singleton<AudioMgr>.Get.StopVoice();
                stopInvoke("onIntroEnd");
                mGameStatus = EGameStatus.Tutorial;
                doTutorial();
                break;
            case EGameStatus.Tutorial:
                Singleton<AudioMgr>.Get.StopVoice();
                stopInvoke("onTutorialEnd");
                Animator animator = mComponent.TutorialGroup.GetComponent<Animator>();
                animator.StopPlayback();
                onTutorialEnd();
                break;
            case EGameStatus.Success:
                Singleton<AudioMgr>.Get.StopVoice();
                stopInvoke("onSuccessEnd");
                onSuccessEnd();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// index is the button position and maps through mSelectItemNames. Input is ignored outside
    /// Game, including while a correct answer plays out.
    /// </summary>
    public void OnSelectItem(int index)
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        setSlider(index);
    }

    /// <summary>
    /// In 3lights the light index is the step itself. It selects the mesh and is judged at once,
    /// like a finished drag.
    /// </summary>
    public void OnFlashlight(int index)
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        mCurrentSliderStep = index;

        closeInstruct();

        setShadow();
        checkCorrect(index);
        OnSliderDragFinish();
    }

    /// <summary>
    /// Runs on every value change during a drag. It turns the value back into a step and updates
    /// the thumb, outline and shadow. It then rechecks correctness without judging; judgment waits
    /// for OnSliderDragFinish.
    /// </summary>
    public void OnSlideChange()
    {
        if (mGameStatus != EGameStatus.Game)
        {
            return;
        }

        // Before initSlider picks an object, mCurrentObject is empty and has no meshes, so nothing
        // is updated.
        if (!mCurrentTopicMesh.ContainsKey(mCurrentObject))
        {
            return;
        }

        float percent = 0f;
        int value = 0;

        switch (mTopicList[mTopicIndex].kind)
        {
            case "updown":
            case "rd":
            case "ld":
                percent = 1f / (mComponent.SliderVertical.numberOfSteps - 1);
                // Value over percent gives the step; with 5 steps, 0.75 / 0.25 is 3. The vertical
                // case truncates and the horizontal case rounds, so 2.96 becomes 2 vertically and
                // 3 horizontally.
                value = (int)(mComponent.SliderVertical.value / percent);
                mCurrentSliderStep = value;

                mComponent.SpriteVerticalThumb.spriteName = getSliderSpriteName(mCurrentObject, value);
                mComponent.SpriteVerticalThumb.transform.localScale = getSliderSpriteScale(mCurrentObject, value);

                mComponent.SpriteVerticalThumbOutline.spriteName = getSliderSpriteName(mCurrentObject, value, true);
                break;
            case "leftright":
                percent = 1f / (mComponent.SliderHorizontal.numberOfSteps - 1);
                value = Mathf.RoundToInt(mComponent.SliderHorizontal.value / percent);

                mComponent.SpriteHorizontalThumb.spriteName = getSliderSpriteName(mCurrentObject, value);
                mComponent.SpriteHorizontalThumb.transform.localScale = getSliderSpriteScale(mCurrentObject, value);

                mComponent.SpriteHorizontalThumbOutline.spriteName = getSliderSpriteName(mCurrentObject, value, true);

                mCurrentSliderStep = value;
                break;
            default:
                break;
        }

        if (value >= mCurrentTopicMesh[mCurrentObject].Count)
        {
            value = mCurrentTopicMesh[mCurrentObject].Count - 1;
        }

        setShadow();
        checkCorrect(value);
    }

    /// <summary>
    /// The single judgment point, also reached from setSlider and OnFlashlight. On a miss it picks
    /// the voice by the current mWrongCount and then increments it. On a hit it enables Mask and
    /// sets Success, so the input handlers stop. It then schedules onGameCorrect after the correct
    /// voice.
    /// </summary>
    public void OnSliderDragFinish()
    {
        showSliderThumbOutline(false);

        if (!mIsCorrect)
        {
            playWrongVoice();
            mWrongCount++;
            return;
        }

        mComponent.Mask.SetActive(true);
        Singleton<AudioMgr>.Get.StopVoice();
        Singleton<AudioMgr>.Get.PlaySound("snd_correct", "ShadowShapes/");

        // Chooses the voice by level: Level 7 gives 7 % 3 + 1 = 2, so correct_2. Non-negative
        // levels always give 1 to 3.
        int index = (mTopicList[mTopicIndex].Level % 3) + 1;
        string vName = string.Format("correct_{0}", index);

        float time = Singleton<AudioMgr>.Get.PlayVoice(vName, "ShadowShapes/");
        mComponent.AnimatorGameChirp.CrossFade("Chirp_Game_Correct", 0f);

        mGameStatus = EGameStatus.Success;
        startInvoke("onGameCorrect", time);
    }

    /// <summary>
    /// Acts on press only, not on release. It dismisses the kind's hint, shows the green outline
    /// until OnSliderDragFinish hides it, and plays a pop.
    /// </summary>
    public void OnPressSlider(GameObject go, bool isPressed)
    {
        if (!isPressed)
        {
            return;
        }

        closeInstruct();

        showSliderThumbOutline(true);
        Singleton<AudioMgr>.Get.PlaySound("pop_a", "ShadowShapes/");
    }
    #endregion
}
