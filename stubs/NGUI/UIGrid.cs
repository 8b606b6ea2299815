// Stand-in for NGUI's UIGrid and UITable: layouts of their children, redone on request (Reposition, or repositionNow at the next Update).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Sorting { None, Alphabetic }

    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Cells per row (0: one row).
    public int maxPerLine;
    public Sorting sorting = Sorting.None;
    public bool repositionNow;

    // Lays the active children out in rows of cells from the grid's origin, rightwards and down;
    // Alphabetic orders them by name first.
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> children = new List<Transform>();
        foreach (Transform t in transform)
            if (t.gameObject.activeSelf) children.Add(t);
        if (sorting == Sorting.Alphabetic) children = children.OrderBy(t => t.name, StringComparer.Ordinal).ToList();

        for (int i = 0; i < children.Count; i++)
        {
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            children[i].localPosition = new Vector3(cellWidth * x, cellHeight * -y, children[i].localPosition.z);
        }
    }

    void Update()
    {
        if (repositionNow) Reposition();
    }
}

// NGUI's UITable lays children out by their measured bounds; nothing is measured here, so a requested
// reposition leaves them where they are.
public class UITable : UIWidgetContainer
{
    public bool repositionNow;

    void Update()
    {
        repositionNow = false;
    }
}
