/*
 * Colors a fish drawn with five renderers, one per body part, using one palette pair per
 * EFishColor. For each of the eight colors, the body gets the _LIGHT shade, and the dorsal fin,
 * both side fins and the tail get the _DARK shade. FishColorTween fades to those shades with
 * DOTween over COLORTWEEN_DURATION, while SetFishColor assigns them at once. In both methods,
 * White or any unlisted value turns all five parts white immediately. All five renderer fields
 * must be assigned before either method runs, because every branch writes to each of them.
 */
using UnityEngine;
using DG.Tweening;

public class UIFishComponent : MonoBehaviour
{
    public SpriteRenderer Body, Dorsal, FinL, FinR, Tail;

    /// <summary>
    /// White is -1 and the eight colors are 0 to 7, so non-negative integers passed through
    /// EnumUtil.IntToEnum never map to White; an unmatched integer maps to LightBlue, the zero
    /// value.
    /// </summary>
    public enum EFishColor
    {
        White = -1,
        LightBlue = 0,
        DarkBlue = 1,
        LightGreen = 2,
        DarkGreen = 3,
        Orange = 4,
        Purple = 5,
        Red = 6,
        Yellow = 7,
    }

    /// <summary>
    /// Length in seconds of each DOColor fade started by FishColorTween.
    /// </summary>
    private const float COLORTWEEN_DURATION = 1f; 
    /// <summary>
    /// The last color requested through either method; each method overwrites it before switching
    /// on it.
    /// </summary>
    private EFishColor mFishColor; 

    /// <summary>
    /// Starts five separate one-second color tweens and returns while they run. Example: Red fades
    /// Body toward GameConst.RED_LIGHT and Dorsal, FinL, FinR and Tail toward GameConst.RED_DARK.
    /// </summary>
    public void FishColorTween( EFishColor fishColor )
    {
        mFishColor = fishColor; 
        switch( mFishColor )
        {
            // Every colored case follows the same pattern and differs only in the GameConst light
            // and dark pair it uses.
            case EFishColor.LightBlue:
                Body.DOColor(GameConst.LIGHTBLUE_LIGHT, COLORTWEEN_DURATION);
                Dorsal.DOColor(GameConst.LIGHTBLUE_DARK, COLORTWEEN_DURATION);
                FinL.DOColor(GameConst.LIGHTBLUE_DARK, COLORTWEEN_DURATION);
                FinR.DOColor(GameConst.LIGHTBLUE_DARK, COLORTWEEN_DURATION);
                Tail.DOColor(GameConst.LIGHTBLUE_DARK, COLORTWEEN_DURATION);
                break; 
            case EFishColor.DarkBlue:
                Body.DOColor(GameConst.DARKBLUE_LIGHT, COLORTWEEN_DURATION);
                Dorsal.DOColor(GameConst.DARKBLUE_DARK, COLORTWEEN_DURATION);
                FinL.DOColor(GameConst.DARKBLUE_DARK, COLORTWEEN_DURATION);
                FinR.DOColor(GameConst.DARKBLUE_DARK, COLORTWEEN_DURATION);
                Tail.DOColor(GameConst.DARKBLUE_DARK, COLORTWEEN_DURATION);
                break;
            case EFishColor.LightGreen:
                Body.DOColor(GameConst.LIGHTGREEN_LIGHT, COLORTWEEN_DURATION);
                Dorsal.DOColor(GameConst.LIGHTGREEN_DARK, COLORTWEEN_DURATION);
                FinL.DOColor(GameConst.LIGHTGREEN_DARK, COLORTWEEN_DURATION);
                FinR.DOColor(GameConst.LIGHTGREEN_DARK, COLORTWEEN_DURATION);
                Tail.DOColor(GameConst.LIGHTGREEN_DARK, COLORTWEEN_DURATION);
                break;
            case EFishColor.DarkGreen:
                Body.DOColor(GameConst.DARKGREEN_LIGHT, COLORTWEEN_DURATION);
                Dorsal.DOColor(GameConst.DARKGREEN_DARK, COLORTWEEN_DURATION);
                FinL.DOColor(GameConst.DARKGREEN_DARK, COLORTWEEN_DURATION);
                FinR.DOColor(GameConst.DARKGREEN_DARK, COLORTWEEN_DURATION);
                Tail.DOColor(GameConst.DARKGREEN_DARK, COLORTWEEN_DURATION);
                break;
            case EFishColor.Orange:
                Body.DOColor(GameConst.ORANGE_LIGHT, COLORTWEEN_DURATION);
                Dorsal.DOColor(GameConst.ORANGE_DARK, COLORTWEEN_DURATION);
                FinL.DOColor(GameConst.ORANGE_DARK, COLORTWEEN_DURATION);
                FinR.DOColor(GameConst.ORANGE_DARK, COLORTWEEN_DURATION);
                Tail.DOColor(GameConst.ORANGE_DARK, COLORTWEEN_DURATION);
                break;
            case EFishColor.Purple:
                Body.DOColor(GameConst.PURPLE_LIGHT, COLORTWEEN_DURATION);
                Dorsal.DOColor(GameConst.PURPLE_DARK, COLORTWEEN_DURATION);
                FinL.DOColor(GameConst.PURPLE_DARK, COLORTWEEN_DURATION);
                FinR.DOColor(GameConst.PURPLE_DARK, COLORTWEEN_DURATION);
                Tail.DOColor(GameConst.PURPLE_DARK, COLORTWEEN_DURATION);
                break;
            case EFishColor.Red:
                Body.DOColor(GameConst.RED_LIGHT, COLORTWEEN_DURATION);
                Dorsal.DOColor(GameConst.RED_DARK, COLORTWEEN_DURATION);
                FinL.DOColor(GameConst.RED_DARK, COLORTWEEN_DURATION);
                FinR.DOColor(GameConst.RED_DARK, COLORTWEEN_DURATION);
                Tail.DOColor(GameConst.RED_DARK, COLORTWEEN_DURATION);
                break;
            case EFishColor.Yellow:
                Body.DOColor(GameConst.YELLOW_LIGHT, COLORTWEEN_DURATION);
                Dorsal.DOColor(GameConst.YELLOW_DARK, COLORTWEEN_DURATION);
                FinL.DOColor(GameConst.YELLOW_DARK, COLORTWEEN_DURATION);
                FinR.DOColor(GameConst.YELLOW_DARK, COLORTWEEN_DURATION);
                Tail.DOColor(GameConst.YELLOW_DARK, COLORTWEEN_DURATION);
                break;
            // White and any unlisted value are set instantly rather than tweened, so this branch
            // finishes within the call.
            default:
                Body.color = Color.white;
                Dorsal.color = Color.white;
                FinL.color = Color.white;
                FinR.color = Color.white;
                Tail.color = Color.white;
                break;
        }
    }

    /// <summary>
    /// Uses the same palette mapping as FishColorTween but applies it instantly; UIWhichFish calls
    /// it when laying out a question so the row of fish appears without a fade.
    /// </summary>
    public void SetFishColor(EFishColor fishColor)
    {
        mFishColor = fishColor;
        switch (mFishColor)
        {
            // Example: LightBlue sets Body to GameConst.LIGHTBLUE_LIGHT and the dorsal fin, both
            // side fins and the tail to GameConst.LIGHTBLUE_DARK.
            case EFishColor.LightBlue:
                Body.color = GameConst.LIGHTBLUE_LIGHT;
                Dorsal.color = GameConst.LIGHTBLUE_DARK;
                FinL.color = GameConst.LIGHTBLUE_DARK;
                FinR.color = GameConst.LIGHTBLUE_DARK;
                Tail.color = GameConst.LIGHTBLUE_DARK;
                break;
            case EFishColor.DarkBlue:
                Body.color = GameConst.DARKBLUE_LIGHT;
                Dorsal.color = GameConst.DARKBLUE_DARK;
                FinL.color = GameConst.DARKBLUE_DARK;
                FinR.color = GameConst.DARKBLUE_DARK;
                Tail.color = GameConst.DARKBLUE_DARK;
                break;
            case EFishColor.LightGreen:
                Body.color = GameConst.LIGHTGREEN_LIGHT;
                Dorsal.color = GameConst.LIGHTGREEN_DARK;
                FinL.color = GameConst.LIGHTGREEN_DARK;
                FinR.color = GameConst.LIGHTGREEN_DARK;
                Tail.color = GameConst.LIGHTGREEN_DARK;
                break;
            case EFishColor.DarkGreen:
                Body.color = GameConst.DARKGREEN_LIGHT;
                Dorsal.color = GameConst.DARKGREEN_DARK;
                FinL.color = GameConst.DARKGREEN_DARK;
                FinR.color = GameConst.DARKGREEN_DARK;
                Tail.color = GameConst.DARKGREEN_DARK;
                break;
            case EFishColor.Orange:
                Body.color = GameConst.ORANGE_LIGHT;
                Dorsal.color = GameConst.ORANGE_DARK;
                FinL.color = GameConst.ORANGE_DARK;
                FinR.color = GameConst.ORANGE_DARK;
                Tail.color = GameConst.ORANGE_DARK;
                break;
            case EFishColor.Purple:
                Body.color = GameConst.PURPLE_LIGHT;
                Dorsal.color = GameConst.PURPLE_DARK;
                FinL.color = GameConst.PURPLE_DARK;
                FinR.color = GameConst.PURPLE_DARK;
                Tail.color = GameConst.PURPLE_DARK;
                break;
            case EFishColor.Red:
                Body.color = GameConst.RED_LIGHT;
                Dorsal.color = GameConst.RED_DARK;
                FinL.color = GameConst.RED_DARK;
                FinR.color = GameConst.RED_DARK;
                Tail.color = GameConst.RED_DARK;
                break;
            case EFishColor.Yellow:
                Body.color = GameConst.YELLOW_LIGHT;
                Dorsal.color = GameConst.YELLOW_DARK;
                FinL.color = GameConst.YELLOW_DARK;
                FinR.color = GameConst.YELLOW_DARK;
                Tail.color = GameConst.YELLOW_DARK;
                break;
            // Matches the fallback in the tween method, so White looks the same whichever method
            // sets it.
            default:
                Body.color = Color.white;
                Dorsal.color = Color.white;
                FinL.color = Color.white;
                FinR.color = Color.white;
                Tail.color = Color.white;
                break;
        }
    }

}
