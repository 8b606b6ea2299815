/*
 * Shared constants: the count of mini-games that have tutorial flags, plus color pairs. Each pair
 * has a LIGHT and a DARK shade, written as 0–255 RGB channels.
 */
using UnityEngine;
public class GameConst
{
	public const string VERSION = "0.0.0.0";
	/// <summary>
	/// GameData.InitGameSetting sizes the default tutorial-flag array to this count, and
	/// GameData.CheckGameTutorialFlag scans exactly this many entries of that array.
	/// </summary>
	public const int MAXGAME = 5;
	public const int TUTORIAL_STEP = 3;
	/// <summary>
	/// Each channel is divided by 255 to map a byte value to Unity's 0–1 float range, e.g. 125/255
	/// ≈ 0.49. The three-argument Color constructor leaves alpha at 1.
	/// </summary>
	public readonly static Color LIGHTBLUE_LIGHT = new Color(125f / 255f, 236f / 255f, 240f / 255f);
	public readonly static Color LIGHTBLUE_DARK = new Color(21f / 255f, 110f / 255f, 174f / 255f);
	public readonly static Color DARKBLUE_LIGHT = new Color(69f / 255f, 127f / 255f, 215f / 255f);
	public readonly static Color DARKBLUE_DARK = new Color(20f / 255f, 81f / 255f, 139f / 255f);
	public readonly static Color LIGHTGREEN_LIGHT = new Color(162f / 255f, 236f / 255f, 124f / 255f);
	public readonly static Color LIGHTGREEN_DARK = new Color(142f / 255f, 161f / 255f, 36f / 255f);
	public readonly static Color DARKGREEN_LIGHT = new Color(102f / 255f, 202f / 255f, 150f / 255f);
	public readonly static Color DARKGREEN_DARK = new Color(29f / 255f, 132f / 255f, 106f / 255f);
	public readonly static Color ORANGE_LIGHT = new Color(248f / 255f, 151f / 255f, 113f / 255f);
	public readonly static Color ORANGE_DARK = new Color(200f / 255f, 93f / 255f, 57f / 255f);
	public readonly static Color PURPLE_LIGHT = new Color(203f / 255f, 160f / 255f, 227f / 255f);
	public readonly static Color PURPLE_DARK = new Color(153f / 255f, 77f / 255f, 196f / 255f);
	public readonly static Color RED_LIGHT = new Color(238f / 255f, 46f / 255f, 50f / 255f);
	public readonly static Color RED_DARK = new Color(234f / 255f, 34f / 255f, 40f / 255f);
	public readonly static Color YELLOW_LIGHT = new Color(244f / 255f, 217f / 255f, 114f / 255f);
	public readonly static Color YELLOW_DARK = new Color(198f / 255f, 177f / 255f, 54f / 255f);
}
