using System.Collections.Generic;

/// <summary>
/// The edge shapes of a puzzle cell, one entry per edge in the order top, right, bottom, left.
/// </summary>
public class DC_CellDraw
{
    /// <summary>
    /// Shape of each edge, an index into CellDraw.jointMasks; 0 is the flat border edge.
    /// </summary>
    public List<int> joints;

    /// <summary>
    /// Whether each edge's shape points inwards (a slot) instead of outwards (a tab).
    /// </summary>
    public List<bool> invs;
}
