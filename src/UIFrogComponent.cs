/*
 * Relays frog events to callbacks set by its owner and shows a rising hop-count label. Each On...
 * method does nothing while its callback is unassigned. HopCount chains three steps: the label
 * rises 3 units in 0.2 s, then shrinks with a bounce over 1 s, then hides and calls
 * HopCountVoiceEnd. That callback is never cleared, so it fires after every count.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class UIFrogComponent : MonoBehaviour {
	public UILabel			LabelHopCount;
	public Action<int>		JumpStartCallback;
	public Action<int>		JumpEndCallback;
	public Action			JumpToWaterEndCallback;
	public Action			JumpBackEndCallback;
	public Action			HopCountVoiceEnd;


	public void OnJumpStart( int status )
	{
		if( null == JumpStartCallback ) { return; }
		JumpStartCallback( status );
	}

	public void OnJumpEnd( int status )
	{
		if( null == JumpEndCallback ) { return; }
		JumpEndCallback( status );
	}

	public void OnJumpToWaterEnd()
	{
		if( null == JumpToWaterEndCallback ) { return; }
		JumpToWaterEndCallback();
	}

	public void OnJumpBackEnd()
	{
		if( null == JumpBackEndCallback ) { return; }
		JumpBackEndCallback();
	}

	public void HideHopCount()
	{
		LabelHopCount.enabled = false;
	}

	public void HopCount( int count )
	{
		LabelHopCount.text = count.ToString();
		// D2 pads the clip name to two digits, so a count of 7 plays 07 from HopToIt/quack_count/.
		Singleton<AudioMgr>.Get.PlayVoice( count.ToString( "D2" ), "HopToIt/quack_count/" );

		LabelHopCount.transform.localPosition = Vector3.zero;
		LabelHopCount.enabled = true;
		LabelHopCount.transform.DOLocalMoveY( 3.0f, 0.2f ).SetEase(Ease.Linear).OnComplete(()=>{ onHopCountComplete(); });
	}

	private void onHopCountComplete()
	{
		LabelHopCount.transform.DOScale( new Vector3( 0.02f, 0.02f ), 1.0f ).SetEase(Ease.InBounce).OnComplete(()=>{ onShowHopCountComplete(); });
	}

	private void onShowHopCountComplete()
	{
		LabelHopCount.transform.localScale = new Vector3(0.01f, 0.01f);
		LabelHopCount.enabled = false;
		if( null == HopCountVoiceEnd ){ return; }
		HopCountVoiceEnd();
	}
}
