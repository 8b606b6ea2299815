/*
 * Holds four GAF movie clip references for a fish, all set in the inspector.
 */
using UnityEngine;
using GAF.Core;
using GAF.Objects;

public class UIFishSwish_FishController : MonoBehaviour {

    public GAFMovieClip GAFMCFishMain,GAFMCProfile, GAFMCFront, GAFMCSurface;
}
