/*
 * Runs a memory-matching game in which twelve leaf buttons hide six houses and one animal picked
 * for each, and a pair matches when a house is flipped with an animal from its set. InitComponent
 * wires the buttons, loads every leaf mask, house and animal texture, and builds the
 * house-to-animals map. InitData starts in Tutorial; init plays the intro voice and, once in Idle,
 * deals a fresh shuffled board. mGameStatus gates all input: OnLeaf acts only in Idle and switches
 * to Flip, and a chain of Invoke callbacks timed to voice clip lengths brings it back to Idle or
 * to GameComplete. When the "success" animation stops, onMovieClipStop hands the result to
 * UIFinish and redeals.
 */
using GAF.Core;
using GAFInternal.Core;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
public class UIHouseHunt : UIBase<UIHouseHunt> {

	/// <summary>
	/// Resources paths; {0} is the leaf kind 1 to 4, an animal name or a house name.
	/// </summary>
	private const string PATH_LEAFINSIDE_TEXTURE = "Sprite/HouseHunt/Leaf/leaf{0}_inside";

	private const string PATH_ANIMAL_TEXTURE = "Sprite/HouseHunt/Animals/{0}";

	private const string PATH_HOUSE_TEXTURE = "Sprite/HouseHunt/House/{0}";
	/// <summary>
	/// Praise voice clips; onHouseAndAnimalVoice picks index 0 or 1, so this needs at least two
	/// entries.
	/// </summary>
	private static string[] GOODJOB = new string[] {
		"goodjob",
		"nicegoing"
	};

	private UIHouseHuntComponent mComponent;

	/// <summary>
	/// Same order as mComponent.ButtonLeaves, so leaf index i addresses both this list and
	/// mTopicList.
	/// </summary>
	private List<UIButtonLeaf> mButtonLeaves;

	private EGameStatus mGameStatus;

	private const int MAX_TEMPBUTTON = 2;

	/// <summary>
	/// Leaves currently face-up, at most MAX_TEMPBUTTON; a set, so one leaf can't count twice.
	/// Cleared after each comparison and at each deal.
	/// </summary>
	private HashSet<int> mTempButtonIndex;

	/// <summary>
	/// Most recently clicked leaf, read by OnFlipHalf, OnFlipOverComplete and the who/where prompt.
	/// </summary>
	private int mCurrentSelectLeafIndex;

	/// <summary>
	/// Keys are leaf kinds 1 to 4, not 0-based, and must cover every kind a leaf reports in
	/// OnFlipHalf.
	/// </summary>
	private Dictionary<int, Texture2D> mLeafInside;

	/// <summary>
	/// House name to the animal names that match it; its keys form the pool of houses to deal from.
	/// </summary>
	private Dictionary<string, HashSet<string>> mHouseAndAnimalsRelation;

	/// <summary>
	/// Holds houses and animals together; Add throws on a repeated key, so every house and animal
	/// name in GameData.HouseHuntData must be unique across all entries.
	/// </summary>
	private Dictionary<string, Texture2D> mTextureHouseAndAnimals;

	/// <summary>
	/// The house names as an array, so random indices can pick houses.
	/// </summary>
	private string[] mHouseAy;

	/// <summary>
	/// The dealt board: entry i is what leaf i hides.
	/// </summary>
	private List<TTopic> mTopicList;

	/// <summary>
	/// Leaves left on the board: starts at MAX_LEAF, drops by 2 per match, and 0 ends the game.
	/// </summary>
	private int mCurrentLeafAmount;
	private const int MAX_LEAFINSIDE_KIND = 4;

	/// <summary>
	/// Each group adds a house and one animal, so 6 × 2 = 12 must equal MAX_LEAF for the topics
	/// array in init to fill exactly.
	/// </summary>
	private const int MAX_TOPIC_GROUP = 6;

	private const int MAX_LEAF = 12;
	private struct TTopic {

		public string Name;

		public bool IsHouse;

		public TTopic(string name, bool isHouse) {
			Name = name;
			IsHouse = isHouse;
		}
	}

	private enum EGameStatus {

		Tutorial,
		Idle,
		Flip,
		Compare,

		GameComplete
	}

	protected override void InitComponent() {
		this.mComponent = base.gameObject.GetComponent<UIHouseHuntComponent>();
		this.mComponent.ButtonBack.SetCallback(this.OnBack);
		this.mComponent.ButtonRestart.SetCallback(this.OnRestart);
		this.mComponent.ButtonSkip.SetCallback(this.OnSkip);
		this.mButtonLeaves = new List<UIButtonLeaf>();
		for (int i = 0; i < this.mComponent.ButtonLeaves.Length; i++) {
			int index = i;
			// OnLeaf is bound here by name, so renaming it means changing this string.
			this.mComponent.ButtonLeaves[i].SetCallback(this, "OnLeaf", index);
			this.mButtonLeaves.Add(this.mComponent.ButtonLeaves[i].GetComponent<UIButtonLeaf>());
		}
		this.mLeafInside = new Dictionary<int, Texture2D>();
		for (int j = 0; j < MAX_LEAFINSIDE_KIND; j++) {
			// Kinds are 1-based to match the texture names and the keys OnFlipHalf looks up.
			int kind = j + 1;
			Texture2D texture = (Resources.Load(string.Format("Sprite/HouseHunt/Leaf/leaf{0}_inside", kind)) as Texture2D);
			this.mLeafInside.Add(kind, texture);
		}
		this.mHouseAndAnimalsRelation = new Dictionary<string, HashSet<string>>();
		this.mTextureHouseAndAnimals = new Dictionary<string, Texture2D>();
		for (int k = 0; k < GameData.HouseHuntData.Length; k++) {
			string house = GameData.HouseHuntData[k].House;
			Texture2D texture = (Resources.Load(string.Format("Sprite/HouseHunt/House/{0}", house)) as Texture2D);
			this.mTextureHouseAndAnimals.Add(house, texture);
			HashSet<string> animals = new HashSet<string>();
			for (int l = 0; l < GameData.HouseHuntData[k].Animals.Count; l++) {
				string animal = GameData.HouseHuntData[k].Animals[l];
				texture = (Resources.Load(string.Format("Sprite/HouseHunt/Animals/{0}", animal)) as Texture2D);
				this.mTextureHouseAndAnimals.Add(animal, texture);
				animals.Add(animal);
			}
			this.mHouseAndAnimalsRelation.Add(house, animals);
		}
		this.mHouseAy = new string[this.mHouseAndAnimalsRelation.Keys.Count];
		this.mHouseAndAnimalsRelation.Keys.CopyTo(this.mHouseAy, 0);
		this.mTempButtonIndex = new HashSet<int>();
		// Matched by the removal in Destroy; the handler returns Peep to "loop" after other
		// sequences.
		this.mComponent.MovieClipPeep.on_stop_play += onMovieClipStop;
		this.mComponent.MovieClipPeep.setSequence("loop", true);
	}

	protected override void InitData() {
		this.StopVoiceWhenHide = true;
		this.mGameStatus = EGameStatus.Tutorial;
		this.mTopicList = new List<TTopic>();
		this.init();
	}

	protected override void OnShow() {
		this.InitDefaultText(base.gameObject);
		AudioMgr.Get.PlayMusic(this.mComponent.BGM);
	}

	protected override void Destroy() {
		this.mComponent.MovieClipPeep.on_stop_play -= onMovieClipStop;
		base.Destroy();
	}

	/// <summary>
	/// Tutorial plays the intro and schedules onTutorial after it; Idle resets and deals a board.
	/// Any other state does nothing.
	/// </summary>
	private void init() {
		if (this.mGameStatus == EGameStatus.Tutorial) {
			float length = AudioMgr.Get.PlayVoice("intro", "HouseHunt/");
			this.mComponent.ButtonRestart.gameObject.SetActive(false);
			this.mComponent.ButtonSkip.gameObject.SetActive(true);
			// Delayed by the clip length; OnSkip cancels this pending call.
			Invoke("onTutorial", length);
		}
		else if (this.mGameStatus == EGameStatus.Idle) {
			this.mComponent.ButtonRestart.gameObject.SetActive(false);
			this.mComponent.ButtonSkip.gameObject.SetActive(false);
			this.mTempButtonIndex.Clear();
			GameData.PlayingSecond = 0f;
			mCurrentLeafAmount = MAX_LEAF;
			// Hides both face textures left over from any earlier flip.
			for (int i = 0; i < mComponent.TextureLeafBackAy.Length; i++) {
				mComponent.TextureLeafBackAy[i].gameObject.SetActive(false);
			}
			for (int j = 0; j < mButtonLeaves.Count; j++) {
				mButtonLeaves[j].gameObject.SetActive(true);
				mButtonLeaves[j].SetLeafSymb();
			}
			// Fills slots in pairs, house then one of its animals, so six groups give twelve
			// entries before the shuffle.
			TTopic[] topics = new TTopic[MAX_LEAF];
			int next = 0;
			List<int> houseIndices = RandomUtil.MultiRandom(0, mHouseAy.Length, MAX_TOPIC_GROUP);
			for (int k = 0; k < houseIndices.Count; k++) {
				int houseIndex = houseIndices[k];
				string house = mHouseAy[houseIndex];
				topics[next++] = new TTopic(house, true);
				int count = mHouseAndAnimalsRelation[house].Count;
				string[] animals = new string[count];
				mHouseAndAnimalsRelation[house].CopyTo(animals, 0);

				// A house needs at least one animal; with several, Random.Range(0, count) picks
				// from 0 to count - 1.
				if (count == 1) {
					topics[next++] = new TTopic(animals[0], false);
				}
				else {
					int animalIndex = Random.Range(0, count);
					topics[next++] = new TTopic(animals[animalIndex], false);
				}
			}
			// Shuffled so a house and its animal don't sit next to each other.
			RandomUtil.Shuffle(topics);
			mTopicList.Clear();
			mTopicList.AddRange(topics);
		}
	}

	/// <summary>
	/// Returns null when no texture is stored under the leaf's topic name.
	/// </summary>
	private Texture2D getTopicTexture(int leafIndex) {
		string topicName = this.mTopicList[leafIndex].Name;
		if (!this.mTextureHouseAndAnimals.ContainsKey(topicName)) {
			return null;
		}
		return this.mTextureHouseAndAnimals[topicName];
	}

	/// <summary>
	/// True only for exactly two indices where one is a house and the other is an animal in that
	/// house's set. XOR rejects two houses or two animals. E.g. house A with {x}: A and x match, A
	/// and y don't.
	/// </summary>
	private bool isPair(int[] indexAy) {
		if (indexAy == null) {
			return false;
		}
		if (indexAy.Length != MAX_TEMPBUTTON) {
			return false;
		}
		TTopic first = this.mTopicList[indexAy[0]];
		TTopic second = this.mTopicList[indexAy[1]];
		if (first.IsHouse ^ second.IsHouse) {
			string house = string.Empty;
			string animal = string.Empty;
			
			if (first.IsHouse) {
				house = first.Name;
				animal = second.Name;
			}
			else {
				house = second.Name;
				animal = first.Name;
			}
			return this.mHouseAndAnimalsRelation[house].Contains(animal);
		}
		return false;
	}

	private void onTutorial() {
		this.mComponent.ButtonSkip.gameObject.SetActive(false);
		this.mGameStatus = EGameStatus.Idle;
		this.init();
	}

	/// <summary>
	/// Runs after the flipped item's name is spoken. With one leaf up it plays "who" for a house or
	/// "where" for an animal, and input stays locked until onWhoAndWhereVoice. With two it compares
	/// them.
	/// </summary>
	private void onHouseAndAnimalVoice() {
		if (mTempButtonIndex.Count == 1) {
			TTopic topic = mTopicList[mCurrentSelectLeafIndex];
			float length = 0;
			if (topic.IsHouse) {
				length = AudioMgr.Get.PlayVoice("who", "HouseHunt/");
			}
			else {
				length = AudioMgr.Get.PlayVoice("where", "HouseHunt/");
			}
			Invoke("onWhoAndWhereVoice", length);
		}
		else {
			int[] indexAy = new int[2];
			// Order follows set enumeration, not click order; isPair doesn't depend on it.
			mTempButtonIndex.CopyTo(indexAy, 0);
			if (this.isPair(indexAy)) {
				mComponent.MovieClipPeep.setSequence("right", true);

				for (int i = 0; i < indexAy.Length; i++) {
					mButtonLeaves[indexAy[i]].gameObject.SetActive(false);
					// Face textures are used by flip slot 0 and 1, not by leaf index, so i picks
					// the slot.
					mComponent.TextureLeafBackAy[i].gameObject.SetActive(false);
				}
				mCurrentLeafAmount -= 2;

				int goodjobIndex = UnityEngine.Random.Range(0, 2);
				float length = AudioMgr.Get.PlayVoice(GOODJOB[goodjobIndex], "HouseHunt/");
				// State stays Flip during the praise voice; onCorrectVoice decides what comes
				// next.
				Invoke("onCorrectVoice", length);
			}
			else {
				mComponent.MovieClipPeep.setSequence("wrong", true);

				for (int j = 0; j < indexAy.Length; j++) {
					mButtonLeaves[indexAy[j]].SetLeafSymb();
					mComponent.TextureLeafBackAy[j].gameObject.SetActive(false);
				}
				// A mismatch unlocks input at once, with leaves flipped back to their symbol.
				mGameStatus = EGameStatus.Idle;
			}
			mTempButtonIndex.Clear();
		}
	}

	/// <summary>
	/// Fires after the praise voice. With leaves left, play resumes and Restart is shown, so it
	/// appears after the first match. At zero, the game ends and the closing voice leads to
	/// onGameCompleteVoice.
	/// </summary>
	private void onCorrectVoice() {
		// Keep Playing
		if (mCurrentLeafAmount > 0) {
			mGameStatus = EGameStatus.Idle;
			if (!mComponent.ButtonRestart.gameObject.activeSelf) {
				mComponent.ButtonRestart.gameObject.SetActive(true);
			}
		}
		// Game Complete
		else {
			mGameStatus = EGameStatus.GameComplete;
			float length = AudioMgr.Get.PlayVoice("gotthemall", "HouseHunt/");
			Invoke("onGameCompleteVoice", length);
		}
	}

	private void onGameCompleteVoice() {
		mComponent.MovieClipPeep.setSequence("success", true);
		// The success sequence's stop event, not this delay, drives onSuccessMovieClip.
		Invoke("onPlayGameCompletVoice", 1.2f);
	}

	private void onPlayGameCompletVoice() {
		AudioMgr.Get.PlayVoice("peepletsplayagain", "HouseHunt/");
	}

	/// <summary>
	/// Sets Idle before init so that init deals a new board and the OnRestart passed to UIFinish
	/// passes its Idle check.
	/// </summary>
	private void onSuccessMovieClip() {
		mGameStatus = EGameStatus.Idle;
		UIBase<UIFinish>.Get.SetFinishData(this.OnRestart, this.OnBack, GameData.PlayingSecond, true);
		this.init();
	}

	private void onWhoAndWhereVoice() {
		this.mGameStatus = EGameStatus.Idle;
	}

	private void onMovieClipStop(IGAFMovieClip clip) {
		// Read before setSequence below switches the current sequence.
		string lastSequence = clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
		if (lastSequence != "loop") {
			this.mComponent.MovieClipPeep.setSequence("loop", true);
		}
		if (lastSequence == "success") {
			this.onSuccessMovieClip();
		}
	}
	#region Btn Event
	/// <summary>
	/// Works in any state, with no status check.
	/// </summary>
	public void OnBack() {
		Singleton<UI2D>.Get.TempUI = this;
		UIBase<UIHouseHunt>.Visible = false;
		UIBase<UIGames>.Visible = true;
	}
	public void OnRestart() {
		// Restart is refused during the tutorial, a flip, a comparison or the end sequence.
		if (this.mGameStatus != EGameStatus.Idle) {
			return;
		}
		Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());
		this.init();
	}
	public void OnSkip() {
		if (this.mGameStatus != EGameStatus.Tutorial) {
			return;
		}
		// Cancelling stops onTutorial from running init a second time after this call.
		if (base.IsInvoking("onTutorial")) {
			base.CancelInvoke("onTutorial");
		}
		AudioMgr.Get.StopVoice();
		this.mGameStatus = EGameStatus.Idle;
		this.init();
	}
	/// <summary>
	/// Ignores clicks unless Idle, when two leaves are already up, or on a leaf already up.
	/// Switching to Flip blocks further clicks until the voice callbacks finish.
	/// </summary>
	public void OnLeaf(int index) {
		if (this.mGameStatus != EGameStatus.Idle) {
			return;
		}
		if (this.mTempButtonIndex.Count >= MAX_TEMPBUTTON) {
			return;
		}
		if (this.mTempButtonIndex.Contains(index)) {
			return;
		}
		this.mGameStatus = EGameStatus.Flip;
		this.mTempButtonIndex.Add(index);
		this.mCurrentSelectLeafIndex = index;
		this.mButtonLeaves[index].FlipHalfCallback = this.OnFlipHalf;
		this.mButtonLeaves[index].FlipOverCompleteCallback = this.OnFlipOverComplete;
		this.mButtonLeaves[index].FlipLeafOver();
		// Four leaves per row: 0 to 3 look "top", 4 to 7 "middle", the rest "bottom"; e.g. leaf 9
		// gives 9 / 4 = 2, so "bottom".
		switch (index / 4) {
			case 0:
				mComponent.MovieClipPeep.setSequence("top", true);
				break;
			case 1:
				mComponent.MovieClipPeep.setSequence("middle", true);
				break;
			default:
				mComponent.MovieClipPeep.setSequence("bottom", true);
				break;
		}
	}


	/// <summary>
	/// Called at the flip's midpoint. OnLeaf has already added the index, so a count of 1 means
	/// slot 0 and a count of 2 means slot 1. The face is placed over the leaf, masked by the leaf's
	/// kind shape, and grown from zero height over 0.2 s.
	/// </summary>
	public void OnFlipHalf(int leafKind) {
		int texIndex = 0;
		Texture2D topicTexture = getTopicTexture(this.mCurrentSelectLeafIndex);
		if (this.mTempButtonIndex.Count == 1) {
			texIndex = 0;
		}
		else if (this.mTempButtonIndex.Count == MAX_TEMPBUTTON) {
			texIndex = 1;
		}
		UITexture texture = this.mComponent.TextureLeafBackAy[texIndex];
		texture.transform.localPosition = this.mButtonLeaves[this.mCurrentSelectLeafIndex].transform.localPosition;
		texture.transform.localScale = new Vector3(1f, 0f);
		texture.gameObject.SetActive(true);
		texture.material.SetTexture("_MainTex", topicTexture);
		texture.material.SetTexture("_Mask", this.mLeafInside[leafKind]);
		texture.transform.DOScaleY(1f, 0.2f);
	}

	#endregion
	public void OnFlipOverComplete() {
		// The voice clip is named after the topic itself.
		float length = AudioMgr.Get.PlayVoice(this.mTopicList[this.mCurrentSelectLeafIndex].Name, "HouseHunt/");
		Invoke("onHouseAndAnimalVoice", length);
	}
}
