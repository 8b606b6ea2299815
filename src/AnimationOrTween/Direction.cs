/*
 * Enums for playback direction, for how a disabled target is handled before and after playback,
 * and for the input events that can start it; there is no logic here.
 */
namespace AnimationOrTween
{
    [DoNotObfuscateNGUI]
    public enum Direction { Reverse = -1, Toggle, Forward, }
    [DoNotObfuscateNGUI]
    public enum EnableCondition { DoNothing, EnableThenPlay, IgnoreDisabledState, }
    /// <summary>
    /// DisableAfterReverse and DisableAfterForward carry the same values, -1 and 1, as
    /// Direction.Reverse and Direction.Forward.
    /// </summary>
    [DoNotObfuscateNGUI]
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable, DisableAfterForward, }

    [DoNotObfuscateNGUI]
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
