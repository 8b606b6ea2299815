using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The part of a puzzle cell that the drawing camera renders into the puzzle texture: the whole
/// picture (mesh), moved so that the cell's share of it lies on this object's origin, and one
/// joint mask per edge that cuts the edge's tab or slot (the cutting is the materials' work).
/// One unit is one pixel of the picture.
/// </summary>
public class CellDraw : MonoBehaviour
{
    public MeshRenderer mesh;

    /// <summary>
    /// Edge shapes, each made for the top edge of a one-unit cell, pointing up (a tab); 0 is the
    /// flat edge.
    /// </summary>
    public List<MeshRenderer> jointMasks = new List<MeshRenderer>();

    public DC_CellDraw dataDraw;

    private DC_Cell mData;
    private List<MeshRenderer> mEdges = new List<MeshRenderer>();

    /// <summary>
    /// Sizes the picture quad to the picture and moves it so that the cell's centre is at the
    /// origin. Picture rows count down from the top, local y counts up: on a 300x200 picture cut
    /// 3x2, cell (0,0) is centred on (50,50), so the quad's centre goes to (100,-50).
    /// </summary>
    public void SetData(DC_Cell dataCell)
    {
        mData = dataCell;
        mesh.transform.localScale = new Vector3(mData.sizePictX, mData.sizePictY, 1);
        mesh.transform.localPosition = new Vector3(
            mData.sizePictX / 2 - (mData.posX + 0.5f) * mData.sizeCellX,
            (mData.posY + 0.5f) * mData.sizeCellY - mData.sizePictY / 2,
            0);
    }

    /// <summary>
    /// Lays a copy of the mask that dataDraw names on each edge (top, right, bottom, left):
    /// centred on the edge, turned to face out of it, scaled as the cell, and mirrored inwards
    /// when the edge is inverted. Masks of an earlier call are removed first. A shape the list
    /// does not hold (a kit without masks) leaves the edge plain.
    /// </summary>
    public void UpdateJoints()
    {
        foreach (MeshRenderer edge in mEdges)
        {
            Destroy(edge.gameObject);
        }
        mEdges.Clear();

        float halfX = mData.sizeCellX / 2f;
        float halfY = mData.sizeCellY / 2f;
        Vector3[] centres = { new Vector3(0, halfY, 0), new Vector3(halfX, 0, 0), new Vector3(0, -halfY, 0), new Vector3(-halfX, 0, 0) };

        for (int side = 0; side < 4; side++)
        {
            int joint = dataDraw.joints[side];
            if (joint >= jointMasks.Count)
            {
                continue;
            }

            // Along the edge: the cell's width for top and bottom, its height for the sides.
            float length = side % 2 == 0 ? mData.sizeCellX : mData.sizeCellY;
            float depth = side % 2 == 0 ? mData.sizeCellY : mData.sizeCellX;

            MeshRenderer edge = Lib.AddObject(jointMasks[joint], transform, true);
            edge.transform.localPosition = centres[side];
            edge.transform.localEulerAngles = new Vector3(0, 0, -90 * side);
            edge.transform.localScale = new Vector3(length, dataDraw.invs[side] ? -depth : depth, 1);
            mEdges.Add(edge);
        }
    }
}
