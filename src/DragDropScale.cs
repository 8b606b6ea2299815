/*
 * Marks a drop surface with the scale a piece takes there and whether it counts as the puzzle
 * area.
 */
using UnityEngine;

public class DragDropScale : MonoBehaviour
{
    public float DropScale;
    public bool IsPuzzleArea;
}
