/*
 * Tints a fish button's four sprites to match a fish color and keeps that color for reading back
 * through FishColor. SetFishColor stores the color first. It then gives the body the color's light
 * GameConst value and gives the dorsal fin and both side fins its dark value.
 */
using UnityEngine;

public class UIFishButtonComponent : MonoBehaviour
{
    public UISprite Body;
    public UISprite Dorsal;
    public UISprite FinL;
    public UISprite FinR;
    /// <summary>
    /// Changed only by SetFishColor; until the first call it holds the enum's zero value, and the
    /// sprites keep whatever colors they already had.
    /// </summary>
    private UIFishComponent.EFishColor mFishColor;

    /// <summary>
    /// Read-only, so the stored color can only change together with the sprite tint in
    /// SetFishColor.
    /// </summary>
    public UIFishComponent.EFishColor FishColor { get { return mFishColor; } }

    public void SetFishColor(UIFishComponent.EFishColor fishColor)
    {
        mFishColor = fishColor;
        // Each named color uses a light and dark GameConst pair, e.g. Red gives the body RED_LIGHT
        // and all three fins RED_DARK.
        switch (mFishColor)
        {
            case UIFishComponent.EFishColor.LightBlue:
                Body.color = GameConst.LIGHTBLUE_LIGHT;
                Dorsal.color = GameConst.LIGHTBLUE_DARK;
                FinL.color = GameConst.LIGHTBLUE_DARK;
                FinR.color = GameConst.LIGHTBLUE_DARK;
                break;
            case UIFishComponent.EFishColor.DarkBlue:
                Body.color = GameConst.DARKBLUE_LIGHT;
                Dorsal.color = GameConst.DARKBLUE_DARK;
                FinL.color = GameConst.DARKBLUE_DARK;
                FinR.color = GameConst.DARKBLUE_DARK;
                break;
            case UIFishComponent.EFishColor.LightGreen:
                Body.color = GameConst.LIGHTGREEN_LIGHT;
                Dorsal.color = GameConst.LIGHTGREEN_DARK;
                FinL.color = GameConst.LIGHTGREEN_DARK;
                FinR.color = GameConst.LIGHTGREEN_DARK;
                break;
            case UIFishComponent.EFishColor.DarkGreen:
                Body.color = GameConst.DARKGREEN_LIGHT;
                Dorsal.color = GameConst.DARKGREEN_DARK;
                FinL.color = GameConst.DARKGREEN_DARK;
                FinR.color = GameConst.DARKGREEN_DARK;
                break;
            case UIFishComponent.EFishColor.Orange:
                Body.color = GameConst.ORANGE_LIGHT;
                Dorsal.color = GameConst.ORANGE_DARK;
                FinL.color = GameConst.ORANGE_DARK;
                FinR.color = GameConst.ORANGE_DARK;
                break;
            case UIFishComponent.EFishColor.Purple:
                Body.color = GameConst.PURPLE_LIGHT;
                Dorsal.color = GameConst.PURPLE_DARK;
                FinL.color = GameConst.PURPLE_DARK;
                FinR.color = GameConst.PURPLE_DARK;
                break;
            case UIFishComponent.EFishColor.Red:
                Body.color = GameConst.RED_LIGHT;
                Dorsal.color = GameConst.RED_DARK;
                FinL.color = GameConst.RED_DARK;
                FinR.color = GameConst.RED_DARK;
                break;
            case UIFishComponent.EFishColor.Yellow:
                Body.color = GameConst.YELLOW_LIGHT;
                Dorsal.color = GameConst.YELLOW_DARK;
                FinL.color = GameConst.YELLOW_DARK;
                FinR.color = GameConst.YELLOW_DARK;
                break;
            // Any color without a case, including a value outside the enum, turns all four sprites
            // white, so no earlier tint is left behind.
            default:
                Body.color = Color.white;
                Dorsal.color = Color.white;
                FinL.color = Color.white;
                FinR.color = Color.white;
                break;
        }
    }
}
