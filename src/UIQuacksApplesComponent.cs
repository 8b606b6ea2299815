/*
 * Holds inspector references the UIQuacksApples screen reads: buttons, the game and success
 * groups, GAF clips for bushes, splash, fish, quack and apple, splash transforms, the background
 * and quack groups, bunny holes and stick objects.
 */
using GAF.Core;
using UnityEngine;

public class UIQuacksApplesComponent : MonoBehaviour
{
    [Range(0, 19)]
    public int TestLevel;
    public string BGM;

    public UIButton ButtonBack;
    public UIButton ButtonRestart;
    public UIButton ButtonSkip;
    public UIButton ButtonQuackPlay;

    public GameObject GameGroup;
    public GameObject SuccessGroup;

    public GAFMovieClip GAFMCBushesR;
    public GAFMovieClip GAFMCBushesL;
    public GAFMovieClip GAFMCSplash;
    public GAFMovieClip GAFMCFish;
    public GAFMovieClip GAFMCQuackSuccess;

    public Transform AppleSplash;
    public Transform FishSplash;

    public GameObject QuackPlayGroup;

    public GameObject BGGroup;
    public GAFMovieClip GAFMCQuackPlay;
    public GAFMovieClip GAFMCApple;
    
    public GameObject HoleGroup;
    public UIQuacksApples_HoleController[] BunnyHoles;

    /// <summary>
    /// UIQuacksApples walks this array up to its seven-stick limit, so it needs at least seven
    /// entries.
    /// </summary>
    public GameObject[] Sticks;
}
