/*
 * Plays a pad's Idle, Jump and Land animator states, named by PadKind, e.g. Land2 for kind 2. Each
 * does nothing when the pad is inactive or PadKind is 0, the gap kind. OnAnimtionComplete sets
 * Status back to 0.
 */
using UnityEngine;

public class UIPadComponent : MonoBehaviour {
	public Animator		AnimatorPad;
	public int			PadKind;
////--------------------------------------------------<Animation>
	public void OnAnimtionComplete()
	{
		AnimatorPad.SetInteger( "Status", 0 );
	}
////--------------------------------------------------<Status>
	public void Idle()
	{
		if( false == gameObject.activeSelf ) { return; }
		if( 0 == PadKind ) { return; }

		AnimatorPad.CrossFade( string.Format( "Idle{0}", PadKind ), 0 );
	}

	public void Jump()
	{
		if( false == gameObject.activeSelf ) { return; }
		if( 0 == PadKind ) { return; }

		AnimatorPad.CrossFade( string.Format( "Jump{0}", PadKind ), 0 );
	}

	public void Land()
	{
		if( false == gameObject.activeSelf ) { return; }
		if( 0 == PadKind ) { return; }

		AnimatorPad.CrossFade( string.Format( "Land{0}", PadKind ), 0 );
	}
}
