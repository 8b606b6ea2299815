/*
 * Runs a melody game. InitComponent links each stalk's three flower buttons to a handler, passing
 * the stalk index, and fills a lookup of animator controllers. InitData builds the note tables,
 * deals the first round and queues the tutorial voices with the flowers switched off. When that
 * voice list ends, the state becomes Game, which lets Update move through the stalks once per
 * TimeInterval. The flower handlers keep mStalkSet in step with the toggles, and Update reads both
 * the set and the toggles to choose a note or a rest for each stalk.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Melody game: the player sets one flower per stalk and the bird loops over the stalks, playing
/// each chosen note or a rest.
/// </summary>
public class UIHumAlong : UIBase<UIHumAlong> {

	/// <summary>
	/// Update plays the melody only in Game. InitData sets Tutorial, and onTutorialDone sets Game
	/// once the voice list is finished.
	/// </summary>
	public enum EGameStatus {
		Tutorial,
		Game,
		Dance
		,ChirpSing
	}

	/// <summary>
	/// Random.Range(0, 3) + 1 gives a kind from 1 to 3, which is the key range of the note tables
	/// and of the ones digit of the animator keys.
	/// </summary>
	private const int MAXKIND = 3;

	/// <summary>
	/// The stalk count stays from three to eight. FlowerFields must have at least mStalks entries,
	/// because flowerInteractive and Update index it directly.
	/// </summary>
	private const int MINSTALK = 3;

	private const int MAXSTALK = 8;
	/// <summary>
	/// Played on any active stalk without a chosen flower, so an empty stalk still takes one beat.
	/// </summary>
	private const string SPACE_SOUND = "note_space";
	private UIHumAlongComponent mComponent;

	/// <summary>
	/// Keyed by row times ten plus kind. For example, the middle row with kind 2 uses key 22.
	/// </summary>
	private Dictionary<int, RuntimeAnimatorController> mAnimatorController;

	/// <summary>
	/// Seconds between steps: 0.3 plus the slider value, so a slider from 0 to 1 gives 0.3 to 1.3
	/// seconds.
	/// </summary>
	private float TimeInterval {
		get {
			return 0.3f + this.mComponent.SliderSpeed.value;
		}
	}

	/// <summary>
	/// Each note table is keyed by kind, so one round plays one fixed note per row. With kind 2,
	/// low plays note_d, middle plays note_g and high plays note_c_high.
	/// </summary>
	private Dictionary<int, string> mLowSound;

	private Dictionary<int, string> mMedSound;

	private Dictionary<int, string> mHighSound;

	/// <summary>
	/// Adds up Time.deltaTime and goes back to zero at each step. initTopic does not reset it.
	/// </summary>
	private float mTimer;

	/// <summary>
	/// The stalk to play on the next step. It wraps to 0 after the last active stalk.
	/// </summary>
	private int mTravelIndex;

	private int mStalks;

	private UIHumAlong_FlowerField mTempFlowerField;

	/// <summary>
	/// Holds the indices of stalks that have a flower toggled on. Because it is a set, turning on a
	/// second flower on the same stalk does not add the stalk twice.
	/// </summary>
	private HashSet<int> mStalkSet;

	private int mKind;

	private EGameStatus mGameStatus;

	protected override void InitComponent() {
		this.mComponent = base.gameObject.GetComponent<UIHumAlongComponent>();
		this.mComponent.ButtonBack.SetCallback(this.OnBack);
		this.mComponent.ButtonSkip.SetCallback(this.OnSkip);
		for(int i =0 ; i < this.mComponent.FlowerFields.Length ; i++) {
			// A copy of the loop variable for each pass, so each callback gets its own stalk
			// index.
			int index = i;

			this.mComponent.FlowerFields[i].Low.BtnFlower.SetCallback(this,"OnLowFlower" , index);
			this.mComponent.FlowerFields[i].Med.BtnFlower.SetCallback(this,"OnMedFlower" , index);
			this.mComponent.FlowerFields[i].High.BtnFlower.SetCallback(this,"OnHighFlower" , index);
		}

		this.mAnimatorController = new Dictionary<int , RuntimeAnimatorController>();
		// Keys are tens for the row (1 high, 2 middle, 3 low) and ones for the kind 1 to 3,
		// matching the FlowerAnimator order.
		var controllerKeys = new int[]{ 11,12,13,21,22,23,31,32,33};


		for( int i = 0 ; i < controllerKeys.Length ;i++) {
			// FlowerAnimator must hold at least nine controllers in the same order as
			// controllerKeys. Dictionary.Add throws if a key repeats.
			this.mAnimatorController.Add( controllerKeys[i] , this.mComponent.FlowerAnimator[i]);
		}
	}

	protected override void InitData() {
		this.mLowSound = new Dictionary<int, string>();
		this.mMedSound = new Dictionary<int, string>();
		this.mHighSound = new Dictionary<int, string>();
		this.mStalkSet = new HashSet<int>();
		this.mLowSound.Add(1, "note_c");
		this.mLowSound.Add(2, "note_d");
		this.mLowSound.Add(3, "note_e");
		this.mMedSound.Add(1, "note_f");
		this.mMedSound.Add(2, "note_g");
		this.mMedSound.Add(3, "note_a");
		this.mHighSound.Add(1, "note_c_high");
		this.mHighSound.Add(2, "note_c_high");
		this.mHighSound.Add(3, "note_d_high");
		this.mGameStatus = EGameStatus.Tutorial;
		// The hand stays hidden until onTutorialDone shows it during the voice list.
		this.mComponent.TutorialHand.SetActive(false);
		this.initTopic();
		this.doTutorial();
	}

	protected override void OnShow() {
		AudioMgr.Get.PlayMusic(this.mComponent.BGM);
	}

	private void initTopic() {
		this.mStalkSet.Clear();
		// Kind 1 to 3 picks the flower look and the note each row plays.
		this.mKind = UnityEngine.Random.Range(0 , MAXKIND) + 1;
		// Each new round starts playback from the first stalk.
		this.mTravelIndex = 0;
		// A skip during the tutorial keeps three stalks, because the state is still Tutorial.
		if(this.mGameStatus == EGameStatus.Tutorial) {
			this.mStalks = MINSTALK;
		} else {
			// Each skip adds a stalk after the tutorial, from three up to eight.
			this.mStalks++;
		}

		if(this.mStalks > MAXSTALK) {
			this.mStalks = MAXSTALK;
		}

		Debug.LogFormat("Kind:{0}" , this.mKind);

		// Stalks past mStalks are hidden. Active stalks get the controllers for this kind; with
		// kind 2 that is 32 for low, 22 for middle and 12 for high.
		for(int i=0; i <this.mComponent.FlowerFields.Length ;i++) {
			if(i < this.mStalks) {
				this.mComponent.FlowerFields[i].Stalk.gameObject.SetActive(true);
				this.mComponent.FlowerFields[i].Low.SetRunTimeAnimatorController(this.mAnimatorController[ 30 + this.mKind]);
				this.mComponent.FlowerFields[i].Med.SetRunTimeAnimatorController(this.mAnimatorController[ 20 + this.mKind]);
				this.mComponent.FlowerFields[i].High.SetRunTimeAnimatorController(this.mAnimatorController[ 10 + this.mKind]);
			} else {
				this.mComponent.FlowerFields[i].Stalk.gameObject.SetActive(false);
			}
		}

		// Lays out the grid again after stalks have been shown or hidden.
		this.mComponent.GridStalkGroup.Reposition();
	}

	private void doTutorial() {
		// Colliders are off during the voice list, so tapping a flower does nothing until
		// onTutorialDone turns them back on.
		this.flowerInteractive(false);
		AudioMgr.Get.AddVoiceList("intro_musiceverywhere", "HumAlong/" , 0.5f);
		AudioMgr.Get.AddVoiceList("intro_sound_high", "HumAlong/" ,0);
		AudioMgr.Get.AddVoiceList("note_high_1", "HumAlong/" ,0);
		AudioMgr.Get.AddVoiceList("intro_sound_low", "HumAlong/" ,0);
		AudioMgr.Get.AddVoiceList("note_low_1", "HumAlong/" ,0);
		AudioMgr.Get.AddVoiceList("intro_justputtingsounds", "HumAlong/", 0);
		AudioMgr.Get.AddVoiceList("intro_whenhummingbird", "HumAlong/", 0);
		AudioMgr.Get.AddVoiceList("instr_tapflower", "HumAlong/" , 0.5f);
		AudioMgr.Get.AddVoiceList("instr_highernotes", "HumAlong/" , 0.5f);
		AudioMgr.Get.AddVoiceList("instr_lowernotes", "HumAlong/" , 0.5f);
		AudioMgr.Get.AddVoiceList("instr_youtry", "HumAlong/" ,0);
		// The queued entries play in order, and onTutorialDone is called with the list position
		// and whether the list has finished.
		AudioMgr.Get.PlayVoiceList(this.onTutorialDone);
	}

	private void onTutorialDone(int index , bool isDone) {
		if(isDone) {
			this.mGameStatus = EGameStatus.Game;
			this.mComponent.TutorialHand.SetActive(false);
			this.flowerInteractive(true);
		} else {
			// Voice list steps 6 to 8 move the tutorial hand to the first stalk, then its high
			// flower, then its low flower.
			if(index == 6) {
				this.mComponent.TutorialHand.SetActive(true);
				this.mComponent.TutorialHand.transform.localPosition = this.mComponent.TransformStalkGroup.localPosition + this.mComponent.FlowerFields[0].Stalk.localPosition;
			} else if(index == 7) {
				this.mComponent.TutorialHand.transform.localPosition = this.mComponent.TransformStalkGroup.localPosition + this.mComponent.FlowerFields[0].Stalk.localPosition + this.mComponent.FlowerFields[0].High.transform.localPosition;
			} else if(index == 8) {
				this.mComponent.TutorialHand.transform.localPosition = this.mComponent.TransformStalkGroup.localPosition + this.mComponent.FlowerFields[0].Stalk.localPosition + this.mComponent.FlowerFields[0].Low.transform.localPosition;
			}
		}
	}

	/// <summary>
	/// Changes only the colliders of the first mStalks stalks. Hidden stalks keep their current
	/// collider state.
	/// </summary>
	private void flowerInteractive(bool isEnable) {
		for(int i=0 ; i < this.mStalks ; i++ ) {
			this.mComponent.FlowerFields[i].Low.GetComponent<BoxCollider>().enabled = isEnable;
			this.mComponent.FlowerFields[i].Med.GetComponent<BoxCollider>().enabled = isEnable;
			this.mComponent.FlowerFields[i].High.GetComponent<BoxCollider>().enabled = isEnable;
		}
	}

	private void Update() {



		if(this.mGameStatus != EGameStatus.Game) {
			return;
		}



		this.mTimer += Time.deltaTime;

		// For example, with the slider at 0.2 the interval is 0.5 seconds, so one stalk is played
		// every half second.
		if(this.mTimer >= this.TimeInterval) {
			this.mTimer = 0;
			// No flower chosen: the timer still resets but the bird does not move.
			if(this.mStalkSet.Count == 0) {
				return;
			}

			// If the index is at or past mStalks, it restarts at the first stalk, and no sound
			// plays on that step.
			if(this.mTravelIndex < this.mStalks) {
				var index = this.mTravelIndex;
				this.mTempFlowerField = this.mComponent.FlowerFields[index];
				// A stalk with nothing chosen plays a rest sound and keeps the beat.
				if(!this.mStalkSet.Contains(index)) {
					AudioMgr.Get.PlaySound(SPACE_SOUND, "HumAlong/");
				} else {
					// Low
					if(this.mComponent.FlowerFields[index].Low.ToggleFlower.value) {
						AudioMgr.Get.PlaySound(this.mLowSound[this.mKind], "HumAlong/");
						this.setHummingBirdPosition(index , this.mComponent.FlowerFields[index].Low.transform.localPosition);
					}
					// Med
					else if(this.mComponent.FlowerFields[index].Med.ToggleFlower.value) {
						AudioMgr.Get.PlaySound(this.mMedSound[this.mKind], "HumAlong/");
						this.setHummingBirdPosition(index , this.mComponent.FlowerFields[index].Med.transform.localPosition);
					}
					// High
					else if(this.mComponent.FlowerFields[index].High.ToggleFlower.value) {
						AudioMgr.Get.PlaySound(this.mHighSound[this.mKind], "HumAlong/");
						this.setHummingBirdPosition(index , this.mComponent.FlowerFields[index].High.transform.localPosition);
					}
				}
				// With three stalks, index 2 moves to 3 and wraps to 0, so the melody loops.
				this.mTravelIndex = index + 1;
				if(this.mTravelIndex >= this.mStalks) {
					this.mTravelIndex = 0;
				}

			} else {
				this.mTravelIndex = 0;
			}
		}
	}

	/// <summary>
	/// Adds the group, stalk and flower offsets, then places the bird 110 units above the flower.
	/// The bird moves only on stalks with a note and stays still on rests.
	/// </summary>
	private void setHummingBirdPosition(int index , Vector3 flower) {
		this.mComponent.TransformHummingBird.localPosition = this.mComponent.TransformStalkGroup.localPosition + this.mComponent.FlowerFields[index].Stalk.localPosition + flower + new Vector3(0, 110);
	}

	private void addStalkSet(int index) {
		if(this.mStalkSet.Count == 0) {
			// Playback restarts from the first stalk when the first note is added.
			this.mTravelIndex = 0;
		}

		this.mStalkSet.Add(index);
	}

	/// <summary>
	/// Turning a flower off removes the whole stalk from the set, so Update treats that stalk as a
	/// rest.
	/// </summary>
	private void removeStalkSet(int index) {
		if(this.mStalkSet.Contains(index)) {
			this.mStalkSet.Remove(index);
		}
	}

	public void OnLowFlower(int index) {
		// The toggle has already changed when this runs, so its value is the new state.
		if(!this.mComponent.FlowerFields[index].Low.ToggleFlower.value) {
			this.removeStalkSet(index);
		} else {
			this.addStalkSet(index);
		}
	}

	public void OnMedFlower(int index) {
		if(!this.mComponent.FlowerFields[index].Med.ToggleFlower.value) {
			this.removeStalkSet(index);
		} else {
			this.addStalkSet(index);
		}
	}

	public void OnHighFlower(int index) {
		if(!this.mComponent.FlowerFields[index].High.ToggleFlower.value) {
			this.removeStalkSet(index);
		} else {
			this.addStalkSet(index);
		}
	}

	/// <summary>
	/// Saves this screen as TempUI, then hides it and shows the games menu.
	/// </summary>
	public void OnBack() {
		Singleton<UI2D>.Get.TempUI = this;
		UIBase<UIHumAlong>.Visible = false;
		UIBase<UIGames>.Visible = true;
	}

	/// <summary>
	/// Deals a new round with a new kind. After the tutorial each skip adds one stalk, up to eight.
	/// </summary>
	public void OnSkip() {
		this.initTopic();
	}
}
