/*
 * Flips a leaf button in two halves. First the object squashes vertically to zero, then its sprite
 * swaps to the leaf{LeafKind}_over name, then it grows back. FlipHalfCallback fires at the
 * midpoint with LeafKind, and FlipOverCompleteCallback fires at the end. Each callback fires once
 * and is then cleared, so callers set them again before every flip.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class UIButtonLeaf : MonoBehaviour {
	
	private const float		FLIP_DURATION = 0.2f;

////--------------------------------------------------<Component>
	private UIButton		mButton;
	private string			mLeafSymb;
	private string			mLeafOver;
	public int				LeafKind;
	public Action<int>		FlipHalfCallback;
	public Action			FlipOverCompleteCallback;

	private void Start()
	{
		mButton = gameObject.GetComponent< UIButton >();

		// LeafKind must be set before Start runs; e.g. 3 gives leaf3_symb and leaf3_over.
		mLeafSymb = string.Format( "leaf{0}_symb", LeafKind );
		mLeafOver = string.Format( "leaf{0}_over", LeafKind );
		mButton.SetSprite( mLeafSymb );
	}

	public void FlipLeafOver()
	{
		transform.DOScaleY( 0.0f, FLIP_DURATION ).OnComplete( onFlipHalf );
	}

	public void SetLeafSymb()
	{
		mButton.SetSprite( mLeafSymb );
	}

////--------------------------------------------------<Animation>
	private void onFlipHalf()
	{
		mButton.SetSprite( mLeafOver );
		if( null != FlipHalfCallback ) {
			FlipHalfCallback( LeafKind );
			FlipHalfCallback = null;
		}
		transform.DOScaleY( 1.0f, FLIP_DURATION ).OnComplete( onFlipComplete );
	}

	private void onFlipComplete()
	{
		if( null != FlipOverCompleteCallback ) {
			FlipOverCompleteCallback();
			FlipOverCompleteCallback = null;
		}
	}
}
