using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puzzle cells that are joined and move together. PuzzleTexture makes one group per board cell
/// from a prefab group holding a single cell.
/// </summary>
public class CellGroup : MonoBehaviour
{
    public List<Cell> cells = new List<Cell>();

    /// <summary>
    /// Row-major board index of the group.
    /// </summary>
    public int index;

    void Awake()
    {
        // A group whose list was left empty holds the cell under it.
        if (cells.Count == 0)
        {
            cells.Add(GetComponentInChildren<Cell>());
        }
    }

    /// <summary>
    /// Names the group after its index and draws its cells in that order, so a later group lies
    /// on top of an earlier one.
    /// </summary>
    public void UpdateIndex()
    {
        name = "Group_" + index;
        foreach (Cell cell in cells)
        {
            cell.mesh.sortingOrder = index;
        }
    }
}
