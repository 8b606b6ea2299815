/*
 * Pairs the GAF clip showing a hole's facing with the clip for its bunny pop-up.
 */
using GAF.Core;
using UnityEngine;

public class UIQuacksApples_HoleController : MonoBehaviour 
{
    public GAFMovieClip GAFMCToward;
    public GAFMovieClip GAFMCBunny;
}
