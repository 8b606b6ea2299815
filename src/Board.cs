using UnityEngine;

/// <summary>
/// A picture-puzzle game's board, as GameType.board names it. The board game itself is not part
/// of this code.
/// </summary>
public class Board : MonoBehaviour
{
}
