using UnityEngine;

/// <summary>
/// One puzzle piece: its place on the board (data), the part that draws its shaped picture into
/// the puzzle texture (draw), and its own quad (mesh).
/// </summary>
public class Cell : MonoBehaviour
{
    public DC_Cell data;
    public CellDraw draw;
    public MeshRenderer mesh;

    /// <summary>
    /// Keeps the cell's board data and sizes its quad to one cell of the picture (one unit is one
    /// pixel for the drawing camera).
    /// </summary>
    public void SetData(DC_Cell dataCell)
    {
        data = dataCell;
        mesh.transform.localScale = new Vector3(data.sizeCellX, data.sizeCellY, 1);
    }
}
