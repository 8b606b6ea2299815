using UnityEngine;
using GAF.Core;

/// <summary>
/// UI component handler for MemoryGame
/// </summary>
public class UIMemoryGameComponent : MonoBehaviour
{
    public string BGM;
    public UIButton     ButtonBack, ButtonRestart, ButtonSkip;
    public UIButton[]   ButtonLeaves;
    /// <summary>
    /// Two entries, one for each leaf turned over in a turn.
    /// </summary>
    public UITexture[]  TextureLeafBackAy;      // content house or animal texture
    public GAFMovieClip MovieClipPeep;
    /// <summary>
    /// Parent for leaves not used at the current level, keeping them out of GridLeafs.
    /// </summary>
    public GameObject   TempGroup;              // leaf hide content group
    public UIGrid       GridLeafs;
    public UISprite BG;
}
