// Stand-in for NGUI's DoNotObfuscateNGUI attribute: a marker on NGUI's enums (the game's AnimationOrTween/Direction.cs); it does nothing.
using System;

public class DoNotObfuscateNGUI : Attribute
{
}
