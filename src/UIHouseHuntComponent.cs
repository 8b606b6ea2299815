/*
 * Holds the inspector references UIHouseHunt reads: music name, control buttons, leaf buttons,
 * per-slot face textures and the Peep animation clip.
 */
using UnityEngine;

using GAF.Core;

public class UIHouseHuntComponent : MonoBehaviour {
	public string BGM;

	public UIButton ButtonBack;

	public UIButton ButtonRestart;

	public UIButton ButtonSkip;

	public UIButton[] ButtonLeaves;

	public UITexture[] TextureLeafBackAy;

	public GAFMovieClip MovieClipPeep;
}
