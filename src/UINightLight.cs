/*
 * Runs a five-round night-time hide-and-seek game in which the player aims a flashlight beam and
 * taps the hidden animals. Each round begins with an intro screen showing the animals to find.
 * Tapping the flashlight button makes Peep hop twice, which turns the light on and then off, and
 * the second hop builds the scene and switches to Find. While in Find, Update moves the beam
 * toward the touch point, and onFoundAnimal and onCatchMoveEnd count catches until isEnd holds.
 * After that, doSuccess plays the dance and OnDanceEnd starts the next round or shows the finish
 * screen. All timing runs through Unity Invoke by method-name string and DOTween completion
 * callbacks, and every step reads the shared mTopicIndex, mFound, mGameStatus and the current
 * order of mAnimalAy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;

public class UINightLight : UIBase<UINightLight> {
    /// <summary>
    /// These are animator state templates that take an animal name, so string.Format(ANIMAL_IDLE,
    /// "owl") gives "Idle_owl".
    /// </summary>
    private const string ANIMAL_INTRO = "Intro_{0}";
    private const string ANIMAL_IDLE = "Idle_{0}";
    private const string ANIMAL_CATCH = "Catch_{0}";
    private const string ANIMAL_WALK = "Walk_{0}";

    private const string PEEP_IDLE = "PeepTurn_Idle";
    private const string PEEP_TURN = "PeepTurn_Turn";

    private const int SPRITERENDERER_BASESCALE = 100;
    /// <summary>
    /// Serves both as the number of rounds before the finish screen (OnDanceEnd compares it with
    /// mTopicIndex) and as the largest count allowed in the numbered count voices.
    /// </summary>
    private const int MAX_STAGE = 5;
    /// <summary>
    /// Wait blocks input while Peep hops during the intro. Catch blocks further animal taps while a
    /// catch tween runs. Success is set once the last animal of a round is caught.
    /// </summary>
    private enum EGameStatus {
        Intro,
        Find,
        Catch,
        Success,
        Wait,
    }
    /// <summary>
    /// One round: which scene to use, how many animals to hide (AnimalQuantity), and the beam/light
    /// scale for that round.
    /// </summary>
    private struct TTopic {
        public int SceneNo;
        public int AnimalQuantity;
        public float LightSize;
        public TTopic(int sceneNo,int animalQuantity,float lightSize) {
            SceneNo = sceneNo;
            AnimalQuantity = animalQuantity;
            LightSize = lightSize;
        }
    }

    //Animal name
    private string[] mAnimalAy = new string[] { 
        "beaver", "owl", "quack", "frog", "groundhog", "squirrel", "skunk", "bunny", "raccoon", "bat", "porcupine"
    };
    /// <summary>
    /// onFoundAnimal picks one of these at random on each catch.
    /// </summary>
    private string[] mCatchSound = new string[] { 
        "ding","boing1","boing2","boing3","boing4"
    };

    private UINightLightComponent mComponent;

    private Vector2 mConstScreenSize;
    private Vector2 mRealScreenSize;
    /// <summary>
    /// Virtual UI units per screen pixel, used to turn touch offsets into local light positions.
    /// </summary>
    private Vector2 mScreenOffSets = Vector2.one;
    private Vector3 mScreenCenter;
    private Vector2 mV2ScreenCenter;
    private Vector3 mCursor = Vector3.zero;
    private float mBeamLength;

    private EGameStatus mGameStatus;

    /// <summary>
    /// onPeepJump toggles this flag. True means the intro light is on and the look-for voice is
    /// playing; the hop that sets it back to false starts the round.
    /// </summary>
    private bool mIsIntroFlashLightOpen;
    /// <summary>
    /// Index into mTopicList. doSuccess increments it before the dance, so OnDanceEnd sees the
    /// number of rounds completed so far.
    /// </summary>
    private int mTopicIndex;
    /// <summary>
    /// Animals caught in the current round; compared with the topic's AnimalQuantity to find the
    /// end of the round.
    /// </summary>
    private int mFound;
    private int mReminderIndex;
    /// <summary>
    /// Shuffled copy of the active scene's SceneObjects; the first AnimalQuantity entries receive
    /// the animals.
    /// </summary>
    private SpriteRenderer[] mHidingSpots;
    private string[] mReminders = new string[] {
       "looking_1","looking_2","looking_3"
    };
    /// <summary>
    /// OnDanceEnd only proceeds on every second call; the invoke from playFindMoreAnimal supplies
    /// one of the two calls.
    /// </summary>
    private int mAniAndVoiceSyncCount;
    /// <summary>
    /// Shuffled in createTopic; rounds use entries 0,1,2,0,1, so Scenes must hold at least three
    /// entries.
    /// </summary>
    private int[] mSceneOrder = new int[] { 0, 1, 2 };
    private List<TTopic> mTopicList = new List<TTopic>();
    
    /// <summary>
    /// Name of the last caught animal, used for the "fact_" voice in announceNumAnimals.
    /// </summary>
    private string mJustFound = string.Empty;

    /// <summary>
    /// Runs the one-time layout: it derives the screen sizes, scales the intro, scene and success
    /// art to cover the screen, and binds every button. InitData depends on mComponent, which is
    /// set here.
    /// </summary>
    protected override void InitComponent() {
        mComponent = gameObject.GetComponent<UINightLightComponent>();
        mComponent.ButtonBack.SetCallback(OnBack);
        mComponent.ButtonRestart.SetCallback(OnRestart);

        //Set Scene and BG
        UIRoot uiRoot = Singleton<UI2D>.Get.GetComponent<UIRoot>();
        // The UIRoot manual size is taken as the virtual resolution the layout works in.
        mConstScreenSize = new Vector2(uiRoot.manualWidth, uiRoot.manualHeight);            
        mScreenOffSets.x = mConstScreenSize.x / UnityEngine.Screen.width;
        mScreenOffSets.y = mConstScreenSize.y / UnityEngine.Screen.height;
        // Screen.width / 2 is integer division, so an odd width truncates; for example, 1025 gives
        // 512.
        mScreenCenter = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0);
        mV2ScreenCenter = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
        float widthRatio = mConstScreenSize.x / UnityEngine.Screen.width;
        float heightRatio = mConstScreenSize.y / UnityEngine.Screen.height;
        // Taking the larger ratio makes mRealScreenSize cover the whole screen, e.g. 1024x768
        // virtual on 2048x1024 gives ratios 0.5 and 0.75, so the size is 1536x768.
        float maxRatio = Mathf.Max(widthRatio, heightRatio);

        mRealScreenSize = new Vector2(UnityEngine.Screen.width * maxRatio, UnityEngine.Screen.height * maxRatio);
        Vector3 ratio;
        UISprite sprite = mComponent.GameObjectIntroGroup.GetComponent<UISprite>();
        ratio = new Vector3(mRealScreenSize.x / sprite.width, mRealScreenSize.y / sprite.height);
        // Stretches the intro art to cover mRealScreenSize, with an extra 0.05 of scale on y.
        mComponent.GameObjectIntroGroup.transform.localScale = ratio + new Vector3(0f, 0.05f, 0f);

        mComponent.GameObjectDarkMask.SetActive(true);
        mComponent.GameObjectLightMask.SetActive(false);
        mComponent.ButtonFlashLight.SetCallback(onIntroFlashLight);
        for (int i = 0; i < mComponent.Scenes.Length; i++) {
            // Texture pixel size is used, so each background is stretched to exactly cover
            // mRealScreenSize; SPRITERENDERER_BASESCALE offsets the sprite pixels-per-unit.
            Vector2 spriteSize = new Vector2(mComponent.Scenes[i].BG.sprite.texture.width, mComponent.Scenes[i].BG.sprite.texture.height);
            ratio = new Vector3(mRealScreenSize.x / spriteSize.x, mRealScreenSize.y / spriteSize.y);
            mComponent.Scenes[i].transform.localScale = ratio * SPRITERENDERER_BASESCALE;
            // The per-scene ratio is stored so initScene can size the flashlight, beam and light
            // to match the scene.
            mComponent.Scenes[i].Offsets = ratio;
        }

        for(int i = 0; i < mComponent.GameAnimals.Length; i++) {
            int index = i;
            // Each button reports its own slot to onFoundAnimal by method name, so renaming that
            // method breaks the taps.
            mComponent.GameAnimals[i].ButtonAnimal.SetCallback(this, "onFoundAnimal",index);
        }

        //Success Dance
        Vector2 successSize = new Vector2(mComponent.SuccessScene.sprite.texture.width, mComponent.SuccessScene.sprite.texture.height);
        Vector3 successRatio = new Vector3(mRealScreenSize.x / successSize.x, mRealScreenSize.y / successSize.y);
        mComponent.TransformSuccessScene.localScale = successRatio * SPRITERENDERER_BASESCALE;
        mComponent.TransformSuccessScene.gameObject.SetActive(false);

        mComponent.GameObjectLightGroup.SetActive(false);
        for (int i = 0; i < mComponent.Scenes.Length; i++) {
            mComponent.Scenes[i].gameObject.SetActive(false);
        }
        mComponent.GameObjectIntroGroup.SetActive(true);
    }

    /// <summary>
    /// Resets all per-run state and returns to the first intro; OnRestart calls it too.
    /// </summary>
    protected override void InitData() {
        StopVoiceWhenHide = true;
        mGameStatus = EGameStatus.Intro;

        mIsIntroFlashLightOpen = false;

        // Resets the play-time counter that the finish screen receives.
        GameData.PlayingSecond = 0f;

        mAniAndVoiceSyncCount = 0;
        mFound = 0;

        mTopicIndex = 0;
        mTopicList.Clear();
        mComponent.TransformSuccessScene.gameObject.SetActive(false);

        mComponent.GameObjectLightGroup.SetActive(false);
        for (int i = 0; i < mComponent.Scenes.Length; i++) {
            mComponent.Scenes[i].gameObject.SetActive(false);
        }
        mComponent.GameObjectIntroGroup.SetActive(true);
        mComponent.GameObjectDarkMask.SetActive(true);
        mComponent.GameObjectLightMask.SetActive(false);

        // createTopic must run before doIntro, because doIntro indexes mTopicList.
        createTopic();
        doIntro();
    }

    protected override void OnShow() {
        InitDefaultText(gameObject);
        Singleton<AudioMgr>.Get.PlayMusic(mComponent.BGM);
    }

    #region Common Function
    /// <summary>
    /// Create topic
    /// </summary>
    private void createTopic() {
        // Example: a shuffle giving {2,0,1} yields scenes 2,0,1,2,0. Animal counts rise from 1 to
        // 5 while the light size shrinks by 0.175 per round, from 1.5 down to 0.8.
        RandomUtil.Shuffle<int>(mSceneOrder);
        mTopicList.Clear();
        //   SceneNo,AnimalQuantity,lightSize
        mTopicList.Add(new TTopic(mSceneOrder[0], 1, 1.50f));
        mTopicList.Add(new TTopic(mSceneOrder[1], 2, 1.325f));
        mTopicList.Add(new TTopic(mSceneOrder[2], 3, 1.15f));
        mTopicList.Add(new TTopic(mSceneOrder[0], 4, 0.975f));
        mTopicList.Add(new TTopic(mSceneOrder[1], 5, 0.8f));
        mTopicIndex = 0;
    }
    /// <summary>
    /// A name that is already pending is left alone, so a second request keeps the earlier timing;
    /// callers use stopInvoke first when they need to reschedule.
    /// </summary>
    private void startInvoke(string name, float time) {
        if (IsInvoking(name)) return;
        Invoke(name, time);
    }

    private void startInvokeRepeat(string name, float delay, float rate) {
        if (IsInvoking(name)) return;
        InvokeRepeating(name,delay,rate);
    }

    private void stopInvoke(string name) {
        if (!IsInvoking(name)) return;
        CancelInvoke(name);
    }

    /// <summary>
    /// Cancels every pending Invoke on this component, including the repeating prompts.
    /// </summary>
    private void stopAllInvoke() {
        CancelInvoke();
    }
    #endregion Common Function
    #region Unity Function
    /// <summary>
    /// The beam only follows input during Find, so it freezes while a catch animation runs.
    /// </summary>
    private void Update() {
        if(mComponent == null) return;
        if(mGameStatus == EGameStatus.Find) {
            updateFlashLight();
        }
    }
    #endregion Unity Function
    #region Intro
    /// <summary>
    /// Sets up a round's intro screen; it is called from InitData and from OnDanceEnd.
    /// </summary>
    private void doIntro() {
        if(mTopicIndex == 0) {
            // The restart button is hidden in the first round, which matches the guard in
            // OnRestart.
            mComponent.ButtonRestart.gameObject.SetActive(false);
        } else {
            mComponent.ButtonRestart.gameObject.SetActive(true);
        }
        // If the index has run past the list, a fresh set of topics is built and the index goes
        // back to 0.
        if(mTopicIndex >= mTopicList.Count) {
            createTopic();
        }
        for (int i = 0; i < mComponent.AnimatorIntroAnimals.Length; i++) {
            mComponent.AnimatorIntroAnimals[i].gameObject.SetActive(false);
        }
        // Reshuffling each round picks new animals; entries 0..AnimalQuantity-1 are the ones shown
        // here and hidden in the scene, so GameAnimals[i] always matches mAnimalAy[i].
        RandomUtil.Shuffle<string>(mAnimalAy);
        TTopic tTopic = mTopicList[mTopicIndex];
        // Requires at least five intro animators and five game animals, since AnimalQuantity
        // reaches 5.
        for (int i = 0; i < tTopic.AnimalQuantity; i++) {
            mComponent.AnimatorIntroAnimals[i].gameObject.SetActive(true);
            mComponent.AnimatorIntroAnimals[i].CrossFade(string.Format(ANIMAL_INTRO,mAnimalAy[i]),0f);
        }
        mComponent.GridIntroAnimals.Reposition();
        float voiceTime = 0f;
        // The first round plays intro_1 before the 10-second repeating tap prompt starts; later
        // rounds prompt at once. The repeat runs until onIntroFlashLight cancels it.
        if(mTopicIndex == 0) {
            voiceTime = Singleton<AudioMgr>.Get.PlayVoice("intro_1", "NightLight/");
            startInvoke("onIntro_1End", voiceTime);            
        } else {
            startInvokeRepeat("onTapFlashLightIntro", 0f, 10f);
        }
    }

    /// <summary>
    /// Called twice per intro, once from onIntroFlashLight to switch the light on and once by
    /// invoke after the voice to switch it off. The tween jumps 40 units back to the current spot
    /// in 0.5 s.
    /// </summary>
    private void onPeepJump() {
        mIsIntroFlashLightOpen = !mIsIntroFlashLightOpen;
        mComponent.AnimatorPeepIntro.transform.DOLocalJump(mComponent.AnimatorPeepIntro.transform.localPosition, 40f, 1, 0.5f, false).SetEase(Ease.Linear).OnComplete(onJumpEnd);
        mComponent.AnimatorPeepIntro.CrossFade("PeepIntro_Jump",0f);

    }

    private void onIntro_1End() {
        startInvokeRepeat("onTapFlashLightIntro", 0f, 10f);        
    }
    private void onTapFlashLightIntro() {
        Singleton<AudioMgr>.Get.PlayVoice("tap_flashlight", "NightLight/");
    }

    private void onIntroFlashLight() {
        // Leaving Intro for Wait makes any repeated button taps do nothing during the hops.
        if(mGameStatus != EGameStatus.Intro) return;        
        stopAllInvoke();
        Singleton<AudioMgr>.Get.StopVoice();
        mGameStatus = EGameStatus.Wait;
        onPeepJump();
    }

    /// <summary>
    /// The first hop's end lights the scene and schedules the second hop after the voice. The
    /// second hop's end restores darkness, enters Find and builds the round.
    /// </summary>
    private void onJumpEnd() {
        Singleton<AudioMgr>.Get.PlaySound("click", "NightLight/");
        if(mIsIntroFlashLightOpen) {
            mComponent.GameObjectDarkMask.SetActive(false);
            mComponent.GameObjectLightMask.SetActive(true);
            string vocName = string.Empty;
            if(mTopicIndex == 0) {
                if (mTopicList[mTopicIndex].AnimalQuantity == 1) {
                    vocName = "intro_animal";
                } else {
                    vocName = "intro_animals";
                }
            } else {
                // The integer Random.Range excludes its maximum, so this yields 1 or 2, giving
                // "lookfor_1" or "lookfor_2".
                int index = UnityEngine.Random.Range(1, 3);
                vocName = string.Format("lookfor_{0}", index);
            }
            float voiceTime = Singleton<AudioMgr>.Get.PlayVoice(vocName, "NightLight/");
            startInvoke("onPeepJump", voiceTime);
        } else {
            mComponent.GameObjectDarkMask.SetActive(true);
            mComponent.GameObjectLightMask.SetActive(false);
            // Clears anything still pending from the intro before the round starts.
            stopAllInvoke();
            mGameStatus = EGameStatus.Find;
            mComponent.GameObjectLightGroup.SetActive(true);
            mComponent.GameObjectIntroGroup.SetActive(false);
            // initScene must come first, because initAnimal reads the mHidingSpots it fills.
            initScene();
            initAnimal();
            playInstruction();
            
        }      
    }
    #endregion Intro
    #region Flash Light
    /// <summary>
    /// In the editor the light follows the mouse every frame. On a device it only jumps to a new
    /// touch when the touch begins, and it returns early when there are no touches.
    /// </summary>
    private void updateFlashLight() {
        if(UnityEngine.Application.isEditor) {
            mCursor = UnityEngine.Input.mousePosition - mScreenCenter;
            mCursor = new Vector3(mCursor.x * mScreenOffSets.x, mCursor.y * mScreenOffSets.x);
            mComponent.TransformLight.localPosition = mCursor;
        } else {
            if (Input.touchCount <= 0) {
                return;
            }
            if(Input.GetTouch(0).phase == TouchPhase.Began) {
                // Example: with a 2048-pixel-wide screen and 1024 virtual units, the factor is
                // 0.5, so a touch at x 1524 becomes 500 pixels right of centre and then 250 units.
                mCursor = Input.GetTouch(0).position - mV2ScreenCenter;
                mCursor = new Vector3(mCursor.x * mScreenOffSets.x, mCursor.y * mScreenOffSets.x);
                mComponent.TransformLight.localPosition = mCursor;
            }            
        }
        traceLight();
    }

    /// <summary>
    /// Aims the flashlight at the light and stretches the beam to reach it.
    /// </summary>
    private void traceLight() {
        //顯示光圈
        Vector3 direction = mComponent.TransformLight.position - mComponent.TransfromFlashLight.position;
        direction.Normalize();
        float rotation = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;//z軸
        // Subtracting 90 turns the angle, measured from the x axis, into a rotation that points
        // the flashlight's local up axis along the direction.
        mComponent.TransfromFlashLight.rotation = Quaternion.Euler(0f, 0f, rotation - 90);

        // The beam grows to the distance plus half its width and is centred at half that length,
        // so it spans from the flashlight. Example: a distance of 300 and a width of 200 give a
        // height of 400 at local y 200.
        mBeamLength = Vector3.Distance(mComponent.TransformLight.localPosition, mComponent.TransfromFlashLight.localPosition) + (mComponent.TextureBeame.width * 0.5f);
        mComponent.TextureBeame.height = (int)mBeamLength;
        mComponent.TransformBeam.SetLocalPositionY(mBeamLength / 2f);
    }
    #endregion Flash Light
    #region game
    /// <summary>
    /// Activates only this round's scene and sizes the flashlight, beam and light from the scene
    /// ratio and the round's LightSize.
    /// </summary>
    private void initScene() {
        TTopic tTopic = mTopicList[mTopicIndex];
        int sceneNo = tTopic.SceneNo;
        Vector3 offsets = mComponent.Scenes[sceneNo].Offsets;
        for (int i = 0; i < mComponent.Scenes.Length; i++) {
            if(i == sceneNo) {
                mComponent.Scenes[i].gameObject.SetActive(true);
            } else {
                mComponent.Scenes[i].gameObject.SetActive(false);
            }
        }
        UITexture flashLight = mComponent.TransfromFlashLight.GetComponent<UITexture>();
        flashLight.width = (int)(flashLight.mainTexture.width * offsets.x);
        flashLight.height = (int)(flashLight.mainTexture.height * offsets.y);

        Vector3 lightSize = new Vector3(offsets.x * tTopic.LightSize, offsets.y * tTopic.LightSize);
        mComponent.TextureBeame.width = (int)(mComponent.TextureBeame.mainTexture.width * lightSize.x);

        // The flashlight centre sits below the bottom edge by 70% of its half height. Example: a
        // screen height of 768 and a flashlight height of 200 give -384 - 70 = -454, so its top
        // shows 30 units above the bottom.
        float posY = -(mRealScreenSize.y / 2f) - ((flashLight.height / 2f) * 0.7f);
        mComponent.TransfromFlashLight.SetLocalPositionY(posY);

        UITexture light = mComponent.TransformLight.GetComponent<UITexture>();
        light.width = (int)(light.mainTexture.width * lightSize.x);
        light.height = (int)(light.mainTexture.height * lightSize.x);

        // Centres the light and redraws the beam so it is correct before the first touch.
        mComponent.TransformLight.localPosition = Vector3.zero;
        traceLight();

        
        Vector3 peepTurnScale = mComponent.AnimatorPeepTurn.transform.localScale;        
        mComponent.AnimatorPeepTurn.transform.localScale = new Vector3(SPRITERENDERER_BASESCALE * offsets.x, SPRITERENDERER_BASESCALE * offsets.x);
        mComponent.AnimatorPeepTurn.transform.SetLocalPositionY(-mRealScreenSize.y / 2);


        int count = mComponent.Scenes[sceneNo].SceneObjects.Length;
        // The scene needs at least AnimalQuantity hiding spots (up to 5), or initAnimal indexes
        // past the array.
        mHidingSpots = new SpriteRenderer[count];
        for (int i = 0; i < count; i++) {
            mHidingSpots[i] = mComponent.Scenes[sceneNo].SceneObjects[i];
        }
        RandomUtil.Shuffle<SpriteRenderer>(mHidingSpots);
        for (int i = 0; i < mComponent.GameAnimals.Length; i++) {
            if(i < tTopic.AnimalQuantity) {
                // Reparenting under the active scene lets the animals inherit that scene's scale
                // and sorting.
                mComponent.GameAnimals[i].transform.SetParent(mComponent.Scenes[sceneNo].transform);
                mComponent.GameAnimals[i].transform.localScale = UnityEngine.Vector3.one;
                mComponent.GameAnimals[i].gameObject.SetActive(true);
            } else {
                mComponent.GameAnimals[i].gameObject.SetActive(false);
            }
            // The found flag is cleared for every slot, including the hidden ones.
            mComponent.GameAnimals[i].IsFound = false;
        }
    }

    /// <summary>
    /// Places each round animal by looking up its scene, animal and spot name in GameData. If
    /// either lookup returns null, the step is logged and skipped, so that animal stays active with
    /// its earlier position and collider.
    /// </summary>
    private void initAnimal() {
        mComponent.AnimatorPeepTurn.CrossFade(PEEP_IDLE, 0f);
        TTopic tTopic = mTopicList[mTopicIndex];
        for (int i = 0; i < tTopic.AnimalQuantity; i++) {
            Vector3 position = mHidingSpots[i].transform.localPosition;
            string animal = mAnimalAy[i];
            string name = mHidingSpots[i].name;
            TNightLightHidingSpot hspot = GameData.GetNightLightHidingSpot(tTopic.SceneNo, animal, name);
            if(hspot == null) {
                UnityEngine.Debug.LogFormat("{0}, {1}, {2} spot is null", tTopic.SceneNo,animal,name);
                continue;
            }
            TNightLightAnimal animalBox= GameData.GetNightLightAnimal(animal);
            if(animalBox == null) {
                UnityEngine.Debug.LogFormat("{0}, animalbox is null",animal);
                continue;
            }
            SpriteRenderer mainSprite = mComponent.GameAnimals[i].GetComponent<SpriteRenderer>();
            // A bat ignores its spot's position. It gets a random x within 35% of the background
            // width either side of centre; for example, a width of 20 gives a range of -7 to 7. It
            // is drawn behind at order -10 and flipped when on the right half.
            if(animal == "bat") {
                float size = mComponent.Scenes[tTopic.SceneNo].BG.size.x / 2 * 0.7f;
                float posx = UnityEngine.Random.Range(size, -size);
                mComponent.GameAnimals[i].transform.localPosition = new Vector3(posx, hspot.Offset.y);
                mainSprite.sortingOrder = -10;
                mainSprite.flipX = (posx >= 0f) ? true : false;
            } else {
                mComponent.GameAnimals[i].transform.localPosition = position + hspot.Offset;
                // One below the spot's sorting order draws the animal behind its hiding object; an
                // Oriented value of -1 flips it.
                mainSprite.sortingOrder = mHidingSpots[i].sortingOrder - 1;
                mainSprite.flipX = (hspot.Oriented == -1) ? true : false;
            }
            // The collider centre x is mirrored with the sprite so the tap area stays on the body.
            int direction = (mainSprite.flipX) ? -1 : 1;
            BoxCollider box = mComponent.GameAnimals[i].GetComponent<BoxCollider>();
            box.center = new Vector3(animalBox.BoxCenter.x * direction, animalBox.BoxCenter.y);
            box.size = animalBox.BoxSize;


            string aniName = string.Format(ANIMAL_IDLE, animal);
            mComponent.GameAnimals[i].AnimatorAnimal.CrossFade(aniName, 0f);
        }
    }




    #endregion game
    #region TopicIntro
    /// <summary>
    /// The first round plays intro_2 (one animal) or intro_3 before the count, with an extra 0.5 s
    /// gap; later rounds announce after 0.5 s.
    /// </summary>
    private void playInstruction() {
        mReminderIndex = 0;
        if(mTopicIndex == 0) {
            string voiceName = "intro_2";
            if (mTopicList[mTopicIndex].AnimalQuantity != 1) {
                voiceName = "intro_3";
            }
            float voiceTime = Singleton<AudioMgr>.Get.PlayVoice(voiceName, "NightLight/");
            startInvoke("announceNumAnimals", voiceTime + 0.5f);
        } else {
            startInvoke("announceNumAnimals", 0.5f);
        }
    }

    /// <summary>
    /// At the start of a round this plays "thereare_N" and then the tap prompt. After a catch it
    /// stops the current voice and picks 0 or 1 at random: "now_N", or "fact_&lt;animal&gt;" when a
    /// name is stored. In every case that passes the count check, it restarts the 20-second
    /// reminder.
    /// </summary>
    private void announceNumAnimals() {
        int animalQuantity = mTopicList[mTopicIndex].AnimalQuantity;
        int remain = animalQuantity - mFound;
        if (remain <= 0 || remain > MAX_STAGE) { //錯誤的數量
            return;
        }
        string voc = string.Empty;
        if (mFound == 0) {
            voc = string.Format("thereare_{0}", remain);
            float voTime = Singleton<AudioMgr>.Get.PlayVoice(voc, "NightLight/");
            startInvoke("playStartVoice", voTime);
        } else {
            Singleton<AudioMgr>.Get.StopVoice();
            int index = UnityEngine.Random.Range(0, 2);
            if (index == 0) {
                voc = string.Format("now_{0}", remain);
                Singleton<AudioMgr>.Get.PlayVoice(voc, "NightLight/");
            } else if (!string.IsNullOrEmpty(mJustFound)) {
                voc = string.Format("fact_{0}", mJustFound);
                Singleton<AudioMgr>.Get.PlayVoice(voc, "NightLight/");
            }
        }
        // The stop is needed because startInvoke ignores a name that is already pending; this
        // resets the countdown.
        stopInvoke("playReminder");
        startInvoke("playReminder", 20f);
    }
    private void playStartVoice() {
        string voc = "tap_animal";
        if (mTopicList[mTopicIndex].AnimalQuantity != 1) {
            voc = "tap_animals";
        }
        Singleton<AudioMgr>.Get.PlayVoice(voc, "NightLight/");
    }
    /// <summary>
    /// Plays looking_1 to looking_3 at 20-second intervals. Example: after the third reminder, the
    /// next one at 80 s plays "thereare_N_hint" and the cycle restarts. It reschedules itself each
    /// time.
    /// </summary>
    private void playReminder() {
        Singleton<AudioMgr>.Get.StopVoice();
        if (mReminderIndex < mReminders.Length) {
            Singleton<AudioMgr>.Get.PlayVoice(mReminders[mReminderIndex], "NightLight/");
            mReminderIndex++;
        } else {
            mReminderIndex = 0;
            int remain = mTopicList[mTopicIndex].AnimalQuantity - mFound;
            if (remain <= 0 || remain > MAX_STAGE) { //錯誤的數量
                return;
            }
            string voc = string.Format("thereare_{0}_hint", remain);
            Singleton<AudioMgr>.Get.PlayVoice(voc, "NightLight/");
        }
        startInvoke("playReminder", 20f);
    }

    /// <summary>
    /// A one-animal round plays "youfound_1" or "youfound_2" before the success screen; other
    /// rounds wait 1 s.
    /// </summary>
    private void playTopicEnd() {
        if (mTopicList[mTopicIndex].AnimalQuantity == 1) {
            int index = UnityEngine.Random.Range(1, 3);
            string vocName = string.Format("youfound_{0}", index);
            float voiceTime = Singleton<AudioMgr>.Get.PlayVoice(vocName, "NightLight/");
            startInvoke("doSuccess", voiceTime + 0.5f);
        } else {
            startInvoke("doSuccess", 1f);
        }
    }


    private bool isEnd() {
        TTopic tTopic = mTopicList[mTopicIndex];
        if (mFound >= tTopic.AnimalQuantity) {
            return true;
        }
        return false;
    }

    #endregion TopicIntro
    #region Catch

    /// <summary>
    /// The index is a GameAnimals slot, and it matches mAnimalAy[index] because both use the same
    /// shuffled order. Entering Catch blocks other taps until the catch move ends.
    /// </summary>
    private void onFoundAnimal(int index) {
        if(mGameStatus != EGameStatus.Find) return;
        if(mComponent.GameAnimals[index].IsFound) return;
        //防點中第二次
        int audioIndex = UnityEngine.Random.Range(0, mCatchSound.Length);
        Singleton<AudioMgr>.Get.PlaySound(mCatchSound[audioIndex], "NightLight/");
        // Cancelling first means a fresh catch restarts Peep's 2-second turn.
        stopInvoke("onPeepTurnBack");
        mComponent.AnimatorPeepTurn.CrossFade(PEEP_TURN, 0f);
        startInvoke("onPeepTurnBack",2f);
        mGameStatus = EGameStatus.Catch;
        mComponent.GameAnimals[index].IsFound = true;
        mFound++;
        // A catch restarts the reminder cycle from looking_1.
        mReminderIndex = 0;
        mJustFound = mAnimalAy[index];
        string animalName = mAnimalAy[index];

        string name = string.Format(ANIMAL_CATCH, animalName);
        mComponent.GameAnimals[index].AnimatorAnimal.CrossFade(name,0f);
        SpriteRenderer mainSprite = mComponent.GameAnimals[index].GetComponent<SpriteRenderer>();

        
        float duration = 0.5f;
        // A bat drops 0.5, an owl rises 0.5, and any other animal hops 0.5 toward the way it faces
        // (left when flipped).
        if(animalName == "bat") {
            float desY = mComponent.GameAnimals[index].transform.localPosition.y - 0.5f;
            mComponent.GameAnimals[index].transform.DOLocalMoveY(desY, duration, false).OnComplete(()=> { onCatchMoveEnd(index); });
        } else if(animalName == "owl") {
            float desY = mComponent.GameAnimals[index].transform.localPosition.y + 0.5f;
            mComponent.GameAnimals[index].transform.DOLocalMoveY(desY, duration, false).OnComplete(() => { onCatchMoveEnd(index); });
        } else {
            float posx = mComponent.GameAnimals[index].transform.localPosition.x;
            if (mainSprite.flipX) {
                posx = posx - 0.5f;
            } else {
                posx = posx + 0.5f;
            }
            Vector3 newVector3 = new Vector3(posx, mComponent.GameAnimals[index].transform.localPosition.y);
            mComponent.GameAnimals[index].transform.DOLocalJump(newVector3, 0.5f, 1, duration, false).SetEase(Ease.Linear).OnComplete(() => { onCatchMoveEnd(index); });
        }
    }

    /// <summary>
    /// Plays "found_&lt;animal&gt;". When the round is complete, it moves to Success and schedules
    /// the end; otherwise it returns to Find at once, so other animals can be tapped while this one
    /// leaves.
    /// </summary>
    private void onCatchMoveEnd(int index) {
        Singleton<AudioMgr>.Get.StopVoice();
        string voiceName = string.Format("found_{0}", mAnimalAy[index]);
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice(voiceName,"NightLight/");
        

        if(isEnd()) {
            mGameStatus = EGameStatus.Success;
            startInvoke("playTopicEnd", voiceTime);
        } else {
            mGameStatus = EGameStatus.Find;
            startInvoke("announceNumAnimals", voiceTime);
            TTopic tTopic = mTopicList[mTopicIndex];
            // The scene background size sets where the leaving animal goes, 1 unit past the edge.
            Vector3 size = (Vector3)mComponent.Scenes[tTopic.SceneNo].BG.size;

            string animalName = mAnimalAy[index];
            string name = string.Format(ANIMAL_WALK, animalName);
            mComponent.GameAnimals[index].AnimatorAnimal.CrossFade(name,0f);

            if (animalName == "owl") {
                // An owl flies up to 1 unit above the background's top half over 2 s.
                mComponent.GameAnimals[index].transform.DOLocalMoveY((size.y / 2f) + 1f,2f).SetEase(Ease.Linear).OnComplete(()=> {
                    onWalkEnd(index);
                });
            } else {
                SpriteRenderer mainSprite = mComponent.GameAnimals[index].GetComponent<SpriteRenderer>();
                // Flipped animals leave to the left, others to the right.
                float posX = (size.x / 2f) + 1f;
                if (mainSprite.flipX) {
                    posX = posX * -1f;
                }
                float duration = 2f;
                Vector3 desVector3 = new Vector3(posX, mainSprite.transform.localPosition.y);
                float distance = Vector3.Distance(mainSprite.transform.localPosition, desVector3);
                switch(animalName) {
                    case "frog":
                    case "bunny":
                    case "squirrel":
                        // Example: a distance of 4 gives ceil(5.33) = 6 jumps lasting 3 s in
                        // total.
                        int jump = Mathf.CeilToInt(distance / 0.75f);
                        duration = jump * 0.5f;
                        mComponent.GameAnimals[index].transform.DOLocalJump(desVector3, 0.3f, jump, duration, false).SetEase(Ease.Linear).OnComplete(()=> {
                            onWalkEnd(index);
                        });
                        break;
                    default:
                        // Walkers move at 1 unit per second.
                        duration = distance;
                        mComponent.GameAnimals[index].transform.DOLocalMoveX(posX, duration, false).SetEase(Ease.Linear).OnComplete(()=> 
                        { 
                            onWalkEnd(index);
                        });
                        break;
                }
                
            }
        }

        
    }

    /// <summary>
    /// Hides the animal once it has left the scene.
    /// </summary>
    private void onWalkEnd(int index) {
        mComponent.GameAnimals[index].gameObject.SetActive(false);
    }
    private void onPeepTurnBack() {
        mComponent.AnimatorPeepTurn.CrossFade(PEEP_IDLE, 0f);
    }
    #endregion Catch
    #region Success
    /// <summary>
    /// Chains praise, then "lets_help_peep", then one of the two calls OnDanceEnd waits for.
    /// </summary>
    private void playSuccessVoice() {
        int index = UnityEngine.Random.Range(1, 3);
        string vocName = string.Format("praise_{0}", index);
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice(vocName, "NightLight/");
        startInvoke("playFindMoreAnimal", voiceTime);
    }

    private void playFindMoreAnimal() {
        float voiceTime = Singleton<AudioMgr>.Get.PlayVoice("lets_help_peep", "NightLight/");
        startInvoke("OnDanceEnd", voiceTime);
    }

    /// <summary>
    /// Snaps every running tween to its end, cancels pending invokes and advances the round before
    /// showing the dance.
    /// </summary>
    private void doSuccess() {
        DOTween.CompleteAll(false);
        stopAllInvoke();
        mTopicIndex++;
        mComponent.GameObjectLightGroup.SetActive(false);
        for (int i = 0; i < mComponent.Scenes.Length; i++) {
            mComponent.Scenes[i].gameObject.SetActive(false);
        }
        mComponent.GameObjectIntroGroup.SetActive(false);
        mComponent.TransformSuccessScene.gameObject.SetActive(true);
        mComponent.AnimatorDance.CrossFade("Success_Shadow", 0f);
        Singleton<AudioMgr>.Get.PlaySound("dance", "NightLight/");
        playSuccessVoice();
    }

    /// <summary>
    /// Public, so it can be called from outside the class as well as by the invoke from
    /// playFindMoreAnimal.
    /// </summary>
    public void OnDanceEnd() {
        mAniAndVoiceSyncCount++;
        if (mAniAndVoiceSyncCount < 2) return;
        mAniAndVoiceSyncCount = 0;
        // Example: after the fifth round the index is 5, so the finish screen opens with restart
        // and back callbacks.
        if (MAX_STAGE <= mTopicIndex) {
            UIFinish.Get.SetFinishData(OnRestart, OnBack, GameData.PlayingSecond, true);
        } else {
            mGameStatus = EGameStatus.Intro;
            mComponent.TransformSuccessScene.gameObject.SetActive(false);
            mComponent.GameObjectLightGroup.SetActive(false);
            for (int i = 0; i < mComponent.Scenes.Length; i++) {
                mComponent.Scenes[i].gameObject.SetActive(false);
            }
            mComponent.GameObjectIntroGroup.SetActive(true);
            Singleton<AudioMgr>.Get.StopVoice();
            mIsIntroFlashLightOpen = false;
            // mTopicIndex is kept, so doIntro shows the next round with the restart button
            // visible.
            mFound = 0;
            doIntro();
        }
    }

    #endregion Success
    #region Callback
    /// <summary>
    /// Hides this game and shows the game list, keeping a reference in TempUI.
    /// </summary>
    public void OnBack() {
        Singleton<UI2D>.Get.TempUI = this;
        UINightLight.Visible = false;
        UIGames.Visible = true;
    }

    public void OnRestart() {
        // Ignored in the first round. When called back from the finish screen the index is 5, so
        // the restart goes ahead.
        if(mTopicIndex == 0) return;

        Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());        
        // Finishes pending tweens before InitData resets state, and before invokes and voice are
        // stopped, so what their callbacks schedule cannot act on the new round.
        DOTween.CompleteAll(false);
        stopAllInvoke();
        Singleton<AudioMgr>.Get.StopVoice();
        InitData();

    }
    #endregion Callback
}
