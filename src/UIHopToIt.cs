/*
 * Runs a side-scrolling hop game where a frog jumps a chosen number of slots along a row of pads.
 * It falls into the water on an empty slot and finishes once it has advanced FULL_PAD slots in
 * total. A fixed set of pad transforms is reused as a ring whose order is kept in mPadIndexList:
 * the head is the slot the frog stands on, and entry n is n slots ahead. A successful hop runs
 * from OnJump through the frog callbacks wired in InitComponent: OnAnimationJumpStart,
 * OnJumpComplete, the hop-count label, OnAnimationHopCountEnd, and finally OnBGMoveComplete, which
 * recycles passed pads. mGameStatus gates input: jumps and restarts are taken only in Idle, and
 * skip only in Tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UIHopToIt : UIBase< UIHopToIt > {

	private const int GAME_ID = 0;
	/// <summary>
	/// Slots in a full run, 0 to 34. A hop that takes the total to this or past finishes the game.
	/// </summary>
	private const int FULL_PAD = 35; 
	/// <summary>
	/// Starting value of mNowPadCount; init resets the counter to it.
	/// </summary>
	private const int INIT_PAD_COUNT = 8;
	/// <summary>
	/// Most pads in a row that randomPadStatus will place before it forces a gap;
	/// MAX_EMPTY_CONTINUOUS is the same cap for gaps in a row before a pad is forced.
	/// </summary>
	private const int MAX_PAD_CONTINUOUS = 7;
	private const int MAX_EMPTY_CONTINUOUS = 2;
	private static readonly Vector3 BG_GROUP_INIT_POS = new Vector3( 0, 0 );
	private static readonly Vector3 FROG_INIT_POS = new Vector3( 0, 20 );
	/// <summary>
	/// Slot spacing, and with it every jump distance and scroll step, scales with mX_Offset. Both
	/// properties read that field, so they only hold their real value after InitComponent has set
	/// it.
	/// </summary>
	private float PAD_OFFSET { get { return 320 * mX_Offset; } }
	private Vector3 PAD_GROUP_INIT_POS { get { return new Vector3( -800 * mX_Offset, 20 ); } }

	/// <summary>
	/// Idle is the only state that accepts jumps and restarts. Jump, Die and GameComplete record
	/// the outcome of the hop in progress until its animation chain finishes.
	/// </summary>
	private enum EGameStatus
	{
		Tutorial = 0,
		Idle = 1,
		Jump = 2,
		Die = 3,
		GameComplete = 4,
	}

////--------------------------------------------------<Component>
	private UIHopToItComponent			mComponent;
	private UIFrogComponent				mFrogEvent;
	private	List<UIPadComponent>		mPadComponentList;
////--------------------------------------------------<Value>
	private Queue<int>					mPadIndexList;
	/// <summary>
	/// Count of slots generated so far; recycled pads beyond FULL_PAD are hidden instead of
	/// re-randomized.
	/// </summary>
	private int							mNowPadCount;
	private Vector3						mBGGroupMaxPos;
	private Vector3						mPadGroupMaxPos;
	/// <summary>
	/// Runs of pads and of gaps produced by randomPadStatus, compared with the MAX_ constants to
	/// bound each run.
	/// </summary>
	private int							mContinuousPadCount;
	private int							mContinuousEmptyCount;
	private int							mHopCount;
	/// <summary>
	/// Total slots advanced since the last init; reaching FULL_PAD ends the game.
	/// </summary>
	private int							mPadCount;
	private EGameStatus					mGameStatus;
	/// <summary>
	/// Name of the pending tutorial step, kept so OnSkip can cancel that Invoke.
	/// </summary>
	private string						mInvokeName;
	/// <summary>
	/// Slots covered by the current hop, read later by OnAnimationHopCountEnd to size the scroll.
	/// </summary>
	private int							mJumpForce;
	/// <summary>
	/// Ratio of the screen width in UI units to root.manualWidth, set in InitComponent.
	/// </summary>
	private float						mX_Offset;

	protected override void InitComponent()
	{
////--------------------------------------------------<SelfComponent>
		mPadComponentList = new List<UIPadComponent>();

		mComponent = gameObject.GetComponent< UIHopToItComponent >();
		mComponent.ButtonBack.SetCallback( OnBack );
		mComponent.ButtonRestart.SetCallback( OnRestart );
		mComponent.ButtonSkip.SetCallback( OnSkip );

		// Button i jumps i + 1 slots, so the first button hops one slot ahead.
		int length = mComponent.ButtonJumpAy.Length;
		for( int i = 0; i < length; ++i ) {
			int strength = i + 1;
			mComponent.ButtonJumpAy[i].SetCallback( this, "OnJump", strength );
		}

		// mPadComponentList is kept parallel to TransformPadAy, so one index addresses both a
		// pad's transform and its component.
		length = mComponent.TransformPadAy.Length;
		for( int i = 0; i < length; ++i ) {
			UIPadComponent padComponent = mComponent.TransformPadAy[i].GetComponent< UIPadComponent >();
			mPadComponentList.Add( padComponent );
		}

		mFrogEvent = mComponent.TransformFrog.GetComponent< UIFrogComponent >();
		mFrogEvent.JumpStartCallback = OnAnimationJumpStart;
		mFrogEvent.JumpEndCallback = OnAnimationJumpEnd;
		mFrogEvent.JumpToWaterEndCallback = OnAnimationJumpToWaterEnd;
		mFrogEvent.JumpBackEndCallback = OnAnimationJumpBackEnd;
		mFrogEvent.HopCountVoiceEnd = OnAnimationHopCountEnd;
////--------------------------------------------------<SpriteRendererAdjust>
		UIRoot root = Singleton< UI2D >.Get.GetComponent< UIRoot >();

		Vector2 bgSpriteSizeOffset = new Vector2(1600, root.manualHeight);
		float xOffset = ( root.manualWidth - bgSpriteSizeOffset.x ) / 2;
		float widthScale = (float)root.manualWidth / Screen.width;
		float heightScale = (float)root.manualHeight / Screen.height;
		// The larger UI-units-per-pixel ratio makes bgScale cover the whole screen. With a
		// 1280x720 root on a 2400x1080 screen, the ratios are 0.533 and 0.667, bgScale is 1600x720
		// and mX_Offset is 1.25, so PAD_OFFSET becomes 400.
		float biggerScale = Mathf.Max( widthScale, heightScale );
		Vector2 bgScale = new Vector2( Screen.width * biggerScale, Screen.height * biggerScale );
		mX_Offset = bgScale.x / root.manualWidth;
		Vector3 localScale;
		float posXOffset = 0;

		// Background art is sized 1600 wide against manualWidth. With the numbers above,
		// oriWXScale is 1.25 and xOffset is (1600 - 2000) / 2 = -200.
		float oriWXScale = bgSpriteSizeOffset.x / root.manualWidth;
		xOffset = ( bgScale.x - oriWXScale * bgScale.x ) / 2;
		
		// Each background sprite is stretched to oriWXScale * bgScale.x by bgScale.y and laid edge
		// to edge. posXOffset adds half the previous width and half the current one, so the first
		// centre sits at -xOffset and each next centre one full width further right.
		length = mComponent.SpriteRendererBGAy.Length;
		for( int i = 0; i < length; ++i ) {
			Vector2 size = mComponent.SpriteRendererBGAy[i].size;
			localScale = new Vector3( oriWXScale * bgScale.x / size.x, bgScale.y / size.y );
			mComponent.SpriteRendererBGAy[i].transform.localScale = localScale;
			if( 0 != i ) {
				posXOffset += size.x / 2 * localScale.x;
			}
			mComponent.SpriteRendererBGAy[i].transform.localPosition = new Vector3( -xOffset + posXOffset, 0 );
			posXOffset += size.x / 2 * localScale.x;
		}
////--------------------------------------------------<GameObjectEndGroupAdjust>
		bgSpriteSizeOffset = new Vector2(root.manualWidth, root.manualHeight);
		widthScale = bgSpriteSizeOffset.x / Screen.width;

		bgScale = new Vector2( Screen.width * biggerScale, Screen.height * biggerScale );
		Vector2 bgMainTextureSize = new Vector2( mComponent.TextureEndBG.mainTexture.width, mComponent.TextureEndBG.mainTexture.height );

		// Scales the end group so the end texture's pixel size spans bgScale; in the example, a
		// 1600x720 texture gets a scale of 1.
		localScale = new Vector3( bgScale.x / bgMainTextureSize.x, bgScale.y / bgMainTextureSize.y );
		mComponent.GameObjectEndGroup.transform.localScale = localScale;

		// The control background's left anchor is pulled in by one slot spacing.
		mComponent.WidgetControlBG.leftAnchor.absolute = (int)-PAD_OFFSET;
	}

	protected override void InitData()
	{
		StopVoiceWhenHide = true;

		// Created once here; init only clears and refills it.
		mPadIndexList = new Queue< int >();

		// Leftmost scroll targets, FULL_PAD slot spacings from the start. At PAD_OFFSET 320 the BG
		// group stops at -11200 and the pad group at -12000.
		mBGGroupMaxPos = new Vector3( BG_GROUP_INIT_POS.x - PAD_OFFSET * FULL_PAD, BG_GROUP_INIT_POS.y );
		mPadGroupMaxPos = new Vector3( PAD_GROUP_INIT_POS.x - PAD_OFFSET * FULL_PAD, PAD_GROUP_INIT_POS.y );
		mGameStatus = EGameStatus.Idle;

		init();

		tutorial();
	}

	private void init()
	{
		// Used for the first start, a restart, a fall and a finished game. Counters are cleared
		// before the pads are re-randomized because randomPadStatus reads and updates them.
		mNowPadCount = INIT_PAD_COUNT;
		mContinuousPadCount = 0;
		mContinuousEmptyCount = 0;
		mHopCount = 0;
		mPadCount = 0;
		mJumpForce = 1;

		mComponent.TransformBGGroup.gameObject.SetActive( true );
		mComponent.TransformPadGroup.gameObject.SetActive( true );
		mComponent.GameObjectEndGroup.SetActive( false );
		mComponent.GameObjectRightGroup.SetActive( true );
		mComponent.GameObjectTopLeftGroup.SetActive( true );

		mComponent.ButtonRestart.gameObject.SetActive( false );
		mComponent.ButtonSkip.gameObject.SetActive( false );

		int length = mComponent.TransformPadAy.Length;
		mPadIndexList.Clear();
		mComponent.TransformBGGroup.localPosition = BG_GROUP_INIT_POS;
		mComponent.TransformPadGroup.localPosition = PAD_GROUP_INIT_POS;
		for( int i = 0; i < length; ++i ) {
			randomPadStatus( i );
			// Pad i sits i slot spacings into the pad group, and the queue is filled in index
			// order, so the head is pad 0, the slot under the frog.
			mComponent.TransformPadAy[i].localPosition = new Vector3( PAD_OFFSET * i, 0 );
			mPadIndexList.Enqueue( i );
		}
		// The starting slot is hidden whatever randomPadStatus chose for it.
		mComponent.TransformPadAy[0].gameObject.SetActive( false );//first PadDisabled

		mComponent.TransformFrog.localPosition = FROG_INIT_POS;
		mFrogEvent.HideHopCount();
	}

	protected override void OnShow()
	{
		InitDefaultText( gameObject );
		Singleton<AudioMgr>.Get.PlayMusic( mComponent.BGM );
	}

	private void randomPadStatus( int index )
	{
		// Integer Random.Range excludes the upper bound, so kind is 0 (gap) or 1 (pad) with equal
		// chance before the caps apply.
		int kind = Random.Range( 0, 2 );

		// The caps only override a roll that would extend a run already at its limit.
		if( MAX_EMPTY_CONTINUOUS == mContinuousEmptyCount && 0 == kind ) {
			kind = 1;
		}
		if( MAX_PAD_CONTINUOUS == mContinuousPadCount && 1 == kind ) {
			kind = 0;
		}

		if( 0 == kind ) {
			++mContinuousEmptyCount;
			mContinuousPadCount = 0;
			mPadComponentList[index].PadKind = 0;
			// A gap is PadKind 0 with its object inactive, which is what checkForwardHavePad and
			// the pad animations test.
			mComponent.TransformPadAy[index].gameObject.SetActive( false );
		} else {
			mContinuousEmptyCount = 0;
			++mContinuousPadCount;
			mComponent.TransformPadAy[index].gameObject.SetActive( true );
			// Pads get kind 1 or 2, which picks their Idle, Jump and Land animator states.
			int padKind = Random.Range( 1, 3 );
			mPadComponentList[index].PadKind = padKind;
			mPadComponentList[index].Idle();
		}
	}

	private bool checkForwardHavePad( int count )
	{
		// Queue entry count is the slot count hops ahead of the frog; count must be less than the
		// number of pads or the lookup throws.
		int[] indexArray = mPadIndexList.ToArray();
		int index = indexArray[count];
		return mComponent.TransformPadAy[index].gameObject.activeSelf;
	}
////--------------------------------------------------<tutorial>
	private void tutorial()
	{
		// Each tutorial step plays a clip and schedules the next step by name after the clip's
		// returned duration or a fixed delay. The name is stored in mInvokeName so a skip can
		// cancel it.
		mGameStatus = EGameStatus.Tutorial;
		mComponent.ButtonSkip.gameObject.SetActive( true );

		float duration = Singleton<AudioMgr>.Get.PlayVoice( "hellofrog", "HopToIt/" );
		mInvokeName = "onTutorialVoice1";
		Invoke( mInvokeName, duration );
	}

	private void onTutorialVoice1()
	{
		float duration = Singleton<AudioMgr>.Get.PlayVoice( "helpfrog", "HopToIt/" );
		mInvokeName = "onTutorialVoice2";
		Invoke( mInvokeName, duration );
	}

	private void onTutorialVoice2()
	{
		float duration = Singleton<AudioMgr>.Get.PlayVoice( "thesebuttons_1", "HopToIt/" );
		mInvokeName = "onTutorialVoice3";
		Invoke( mInvokeName, duration );
	}

	private void onTutorialVoice3()
	{
		Singleton<AudioMgr>.Get.PlayVoice( "thesebuttons_2", "HopToIt/" );
		mInvokeName = "onTutorialVoice4";
		Invoke( mInvokeName, 0.3f );
	}

	private void onTutorialVoice4()
	{
		Singleton<AudioMgr>.Get.PlaySound( "jump_btn_low", "HopToIt/" );
		// This step and the two later ones punch-scale ButtonJumpAy[0], [1] and [2] in turn, so at
		// least three jump buttons are needed.
		mComponent.ButtonJumpAy[0].transform.DOPunchScale( new Vector3( 2, 2 ), 0.3f );

		mInvokeName = "onTutorialVoice5";
		Invoke( mInvokeName, 1.5f );
	}

	private void onTutorialVoice5()
	{
		Singleton<AudioMgr>.Get.PlayVoice( "thesebuttons_3", "HopToIt/" );
		mInvokeName = "onTutorialVoice6";
		Invoke( mInvokeName, 0.3f );
	}

	private void onTutorialVoice6()
	{
		Singleton<AudioMgr>.Get.PlaySound( "jump_btn_med", "HopToIt/" );
		mComponent.ButtonJumpAy[1].transform.DOPunchScale( new Vector3( 1.5f, 1.5f ), 0.3f );

		mInvokeName = "onTutorialVoice7";
		Invoke( mInvokeName, 1.5f );
	}

	private void onTutorialVoice7()
	{
		Singleton<AudioMgr>.Get.PlayVoice( "thesebuttons_4", "HopToIt/" );
		mInvokeName = "onTutorialVoice8";
		Invoke( mInvokeName, 0.3f );
	}

	private void onTutorialVoice8()
	{
		Singleton<AudioMgr>.Get.PlaySound( "jump_btn_high", "HopToIt/" );
		mComponent.ButtonJumpAy[2].transform.DOPunchScale( new Vector3( 0.5f, 0.5f ), 0.3f );

		mInvokeName = "onTutorialVoice9";
		Invoke( mInvokeName, 1.5f );
	}

	private void onTutorialVoice9()
	{
		float duration = Singleton<AudioMgr>.Get.PlayVoice( "makefrogland", "HopToIt/" );
		mInvokeName = "onTutorialVoice10";
		Invoke( mInvokeName, duration );
	}

	private void onTutorialVoice10()
	{
		Singleton<AudioMgr>.Get.PlayVoice( "letsgo", "HopToIt/" );
		// The last step hides the skip and restart buttons and opens input by switching to Idle.
		mComponent.ButtonSkip.gameObject.SetActive( false );
		mComponent.ButtonRestart.gameObject.SetActive( false );

		mGameStatus = EGameStatus.Idle;
	}
////--------------------------------------------------<gameComplete>
	private void gameComplete1()
	{
		// Completion runs as three steps chained by Invoke on voice durations; these are not
		// stored in mInvokeName.
		mComponent.GameObjectTopLeftGroup.SetActive( false );
		float time = Singleton<AudioMgr>.Get.PlayVoice( "youmadeit", "HopToIt/" );
		Invoke( "gameComplete2", time );
	}

	private void gameComplete2()
	{
		mComponent.TransformBGGroup.gameObject.SetActive( false );
		mComponent.TransformPadGroup.gameObject.SetActive( false );

		mComponent.GameObjectEndGroup.SetActive( true );
		mComponent.GameObjectRightGroup.SetActive( false );
		mComponent.GameObjectTopLeftGroup.SetActive( false );

		mComponent.AnimatorQuack.CrossFade( "Speak", 0 );

		float duration = Singleton<AudioMgr>.Get.PlayVoice( "nice_hopping_there", "HopToIt/" );
		Invoke( "gameComplete3", duration );
	}

	private void gameComplete3()
	{
		Singleton<AudioMgr>.Get.PlayVoice( "letshopagain2", "HopToIt/" );
		
		// Status returns to Idle and init rebuilds the board behind the finish screen, which is
		// handed OnRestart, OnBack and the hop total.
		mGameStatus = EGameStatus.Idle;

		UIBase<UIFinish>.Get.SetFinishData( OnRestart, OnBack, mHopCount, true );
		init();
	}

	private void splashSoundComplete()
	{
		// Runs after the fall's splash. init resets the board; then the frog, hidden by
		// OnAnimationJumpToWaterEnd, is shown one slot right of the start and jumps back to it in
		// 0.6 s.
		init();

		mComponent.TransformFrog.localPosition = new Vector3( FROG_INIT_POS.x + PAD_OFFSET, FROG_INIT_POS.y );
		mComponent.TransformFrog.gameObject.SetActive( true );

		mComponent.AnimatorFrog.CrossFade( "JumpBack", 0 );
		mComponent.TransformFrog.DOLocalJump( FROG_INIT_POS, 100, 1, 0.6f );

		float duration = Singleton<AudioMgr>.Get.PlaySound( "splash_out_of_water", "HopToIt/" );
		Invoke( "splashOutSoundComplete", duration );
	}

	private void splashOutSoundComplete()
	{
		Singleton<AudioMgr>.Get.PlayVoice( "letshopagain", "HopToIt/" );
		// Input reopens only here, so presses during the fall and recovery are ignored.
		mGameStatus = EGameStatus.Idle;
	}
//--------------------------------------------------<Animation>
	public void OnAnimationJumpStart( int status )
	{
		// Jump distance, arc height and time grow with the slot count: status 2 at PAD_OFFSET 320
		// moves 640 right with power 150 over 0.4 s. OnJumpComplete then resolves the outcome.
		float jumpOffsetX = mComponent.TransformFrog.localPosition.x + status * PAD_OFFSET;
		float jumpDuration = 0.2f * status;
		mComponent.TransformFrog.DOLocalJump( new Vector3( jumpOffsetX, mComponent.TransformFrog.localPosition.y ), 100 + 25 * status, 1, jumpDuration ).SetEase(Ease.Linear).OnComplete(()=>{ OnJumpComplete( status ); });
	}

	public void OnAnimationJumpEnd( int status )
	{
		// Plays the landing animation on the slot status hops ahead, if a pad is there.
		int[] padIndexList = mPadIndexList.ToArray();
		int index = padIndexList[ status ];
		if( mComponent.TransformPadAy[index].gameObject.activeSelf ) {
			mPadComponentList[index].Land();
		}
	}

	public void OnAnimationJumpToWaterEnd()
	{
		mComponent.TransformFrog.gameObject.SetActive( false );
	}

	public void OnAnimationJumpBackEnd()
	{
		mComponent.AnimatorFrog.SetInteger( "Status", 0 );
	}

	public void OnAnimationHopCountEnd()
	{
		// Scrolls both groups left by the hop's slot spacings over 0.2 s per slot, clamped at the
		// max positions set in InitData. Only the BG tween reports back, to OnBGMoveComplete with
		// the hop's slot count.
		float x = mComponent.TransformBGGroup.localPosition.x - mJumpForce * PAD_OFFSET;

		if( x < mBGGroupMaxPos.x ) { x = mBGGroupMaxPos.x; }
		float duration = 0.2f * mJumpForce;
		// mJumpForce is read when the tween completes; it cannot change meanwhile because OnJump
		// ignores input outside Idle.
		mComponent.TransformBGGroup.DOLocalMoveX( x, duration ).OnComplete(()=>{ OnBGMoveComplete( mJumpForce ); });

		x = mComponent.TransformPadGroup.localPosition.x - mJumpForce * PAD_OFFSET;
		if( x < mPadGroupMaxPos.x ) { x = mPadGroupMaxPos.x; }
		mComponent.TransformPadGroup.DOLocalMoveX( x, duration );
	}
//--------------------------------------------------<OnUIEvent>
	public void OnBack()
	{
		Singleton<UI2D>.Get.TempUI = this;
		UIBase< UIHopToIt >.Visible = false;
		UIBase< UIGames >.Visible = true;
	}

	public void OnJump( int count )
	{
		// A press during a hop, fall, tutorial or completion does nothing.
		if( EGameStatus.Idle != mGameStatus ) { return; } 
		++mHopCount;
		mPadCount += count;
		mJumpForce = count;

		// Past the last slot the game ends whatever lies there, e.g. 34 + 1 = 35. Otherwise the
		// landing slot decides between a safe hop and a fall.
		if( FULL_PAD <= mPadCount ) {
			mGameStatus = EGameStatus.GameComplete;
		} else {
			bool havePad = checkForwardHavePad( count );
			if( havePad ) {
				mGameStatus = EGameStatus.Jump;
			} else {
				mGameStatus = EGameStatus.Die;
			}
		}

		Singleton<AudioMgr>.Get.PlaySound( "hop", "HopToIt/" );
		// The frog's animator Status takes the slot count, and the pad under the frog, the queue
		// head, plays its Jump state.
		mComponent.AnimatorFrog.SetInteger( "Status", count );

		int index = mPadIndexList.Peek();
		mPadComponentList[index].Jump();
	}

	public void OnJumpComplete( int count )
	{
		// On a fall, the splash and voice play, and the animator Status becomes 3 + count (e.g. 5
		// for a two-slot hop). splashSoundComplete runs after the splash duration, and no scroll
		// happens.
		if( EGameStatus.Die == mGameStatus ) {
			float duration = Singleton<AudioMgr>.Get.PlaySound( "splash_1", "HopToIt/" );
			Singleton<AudioMgr>.Get.PlayVoice( "oops", "HopToIt/" );
			mComponent.AnimatorFrog.SetInteger( "Status", 3 + count);
			Invoke( "splashSoundComplete", duration );
		} else {
			mComponent.AnimatorFrog.SetInteger( "Status", 0 );
			
			if( EGameStatus.GameComplete == mGameStatus )
			{
				Singleton<AudioMgr>.Get.PlaySound( "pluck_high", "HopToIt/" );
			}
			else
			{
				// Range(1, 5) picks one of land_on_pad_1 to land_on_pad_4.
				int i = Random.Range( 1, 5 );
				Singleton<AudioMgr>.Get.PlaySound( string.Format( "land_on_pad_{0}", i ), "HopToIt/" );
			}
			// The label's animation ends in HopCountVoiceEnd, wired to OnAnimationHopCountEnd,
			// which starts the scroll.
			mFrogEvent.HopCount( mHopCount );
		}
	}

	public void OnBGMoveComplete( int moveCount )
	{
		// A hop that did not finish the game reopens input and shows the restart button. A
		// finishing hop hides restart, starts gameComplete1 and recycles nothing.
		if( 0 >= moveCount ) { return; }
		if( EGameStatus.GameComplete != mGameStatus ) {
			mGameStatus = EGameStatus.Idle;
			if( false == mComponent.ButtonRestart.gameObject.activeSelf ) {
				mComponent.ButtonRestart.gameObject.SetActive( true );
			}
		} else {
			mComponent.ButtonRestart.gameObject.SetActive( false );
			gameComplete1();
			return;
		}

		int padCount = mComponent.TransformPadAy.Length;
		for( int i = 0; i < moveCount; ++i ) {
			int index = mPadIndexList.Dequeue();
			// Each passed pad leaves the queue head, moves ahead by the whole ring (e.g. 8 pads
			// 320 apart move it 2560 right) and rejoins at the tail, keeping the head under the
			// frog.
			float xPos = mComponent.TransformPadAy[index].localPosition.x + padCount * PAD_OFFSET;
			mComponent.TransformPadAy[index].SetLocalPositionX( xPos );

			mNowPadCount++;
			// Once mNowPadCount passes FULL_PAD, recycled pads stay hidden.
			if( mNowPadCount <= FULL_PAD ) {
				randomPadStatus( index );
			} else {
				mComponent.TransformPadAy[index].gameObject.SetActive( false );
			}

			mPadIndexList.Enqueue( index );
		}
	}

	public void OnRestart()
	{
		// init resets counters, pads, scroll positions and the frog.
		if( EGameStatus.Idle != mGameStatus ) { return; }
		Statistic.Get.LogEvent((int)EStatistic.RestartGame, GameData.PlayingStageID.ToString());
		init();
	}

	public void OnSkip()
	{
		// Input opens at once, the current voice stops, and the pending step named in mInvokeName
		// is cancelled, which ends the tutorial chain.
		if( EGameStatus.Tutorial != mGameStatus ) { return; }
		mComponent.ButtonSkip.gameObject.SetActive( false );
		mComponent.ButtonRestart.gameObject.SetActive( false );

		mGameStatus = EGameStatus.Idle;

		Singleton<AudioMgr>.Get.StopVoice();
		if( false == string.IsNullOrEmpty( mInvokeName ) && IsInvoking( mInvokeName ) ) {
			CancelInvoke( mInvokeName );
		}
	}
}
