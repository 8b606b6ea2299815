/*
 * Builds a jigsaw picture from a source texture and hands it to UIPuzzle. SetData records the
 * board and cell sizes, puts the texture on the cell prefab's shared material, recreates the
 * camera's render texture and calls BoardCreate. BoardCreate clones one CellGroup per board cell,
 * gives each its grid data, and picks matching edge joints between neighbours. DrawingCells then
 * spreads the groups in front of camDraw, waits briefly, reads the render texture into texPuzzle
 * and passes it to UIPuzzle.Get.OnTextureCreate. DestroyCellGroup drops the material references
 * and frees both textures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PuzzleTexture : MonoBehaviour
{
    public Transform rootCells;
    public CellGroup prefGroup;
    public Camera camDraw;

    int mSizeBoardX;
    int mSizeBoardY;
    /// <summary>
    /// Cell size in source-texture pixels, found by integer division: a 1920x1080 picture on a 3x2
    /// board gives 640x540, and any remainder pixels belong to no cell.
    /// </summary>
    int sizeCellX;
    int sizeCellY;
    /// <summary>
    /// rTex is the camera's render target at twice the picture size each way; texPuzzle is the
    /// image read back from it, replaced on every build.
    /// </summary>
    RenderTexture rTex;
    Texture2D texPuzzle;
    /// <summary>
    /// Keyed by row-major index i + j * mSizeBoardX, which SetJoints uses to find the neighbours
    /// above and to the left.
    /// </summary>
    Dictionary<int, CellGroup> groups;
    Vector2 mTextureOrgSize = new Vector2();

    public void SetData(int sizeBoardX, int sizeBoardY, Texture2D texture)
    {
        mSizeBoardX = sizeBoardX;
        mSizeBoardY = sizeBoardY;

        mTextureOrgSize = new Vector2(texture.width, texture.height);
        sizeCellX = (int)mTextureOrgSize.x / mSizeBoardX;
        sizeCellY = (int)mTextureOrgSize.y / mSizeBoardY;

        // Because the material is shared, every cell cloned from the prefab draws from this same
        // picture.
        prefGroup.cells[0].draw.mesh.sharedMaterial.mainTexture = texture;

        // An orthographic size equal to the picture height gives a view twice that height, which
        // matches the render texture's doubled height at one world unit per pixel.
        camDraw.orthographicSize = mTextureOrgSize.y;
        if (rTex != null)
        {
            // The camera is detached before the old render texture is destroyed, so it never keeps
            // a destroyed target.
            camDraw.targetTexture = null;
            Object.Destroy(rTex);
        }
        rTex = new RenderTexture((int)mTextureOrgSize.x * 2, (int)mTextureOrgSize.y * 2, 0, RenderTextureFormat.ARGB32);
        camDraw.targetTexture = rTex;

        BoardCreate();
    }

    void BoardCreate()
    {
        groups = new Dictionary<int, CellGroup>();

        // Earlier cells are cleared before cloning, so a rebuild starts from an empty root.
        Lib.RemoveObjects(rootCells);
        for (int j = 0; j < mSizeBoardY; j++)
        {
            for (int i = 0; i < mSizeBoardX; i++)
            {
                CellGroup group = Lib.AddObject<CellGroup>(prefGroup, rootCells, true);
                // Row-major index: on a 3x2 board, cell (2,1) gets 2 + 1 * 3 = 5.
                group.index = i + j * mSizeBoardX;

                Cell cell = group.cells[0];
                DC_Cell dataCell = new DC_Cell();
                dataCell.posX = i;
                dataCell.posY = j;
                dataCell.sizeBoardX = mSizeBoardX;
                dataCell.sizeBoardY = mSizeBoardY;
                dataCell.sizePictX = mTextureOrgSize.x;
                dataCell.sizePictY = mTextureOrgSize.y;
                dataCell.sizeCellX = sizeCellX;
                dataCell.sizeCellY = sizeCellY;

                cell.SetData(dataCell);
                cell.draw.SetData(dataCell);

                group.UpdateIndex();
                groups.Add(group.index, group);

                cell.mesh.gameObject.SetActive(false);
            }
        }

        // Joints are set in a second pass, in row-major order, because SetJoints reads the
        // finished joints of the cell above and the cell to the left.
        for (int j = 0; j < mSizeBoardY; j++)
        {
            for (int i = 0; i < mSizeBoardX; i++)
            {
                groups[i + j * mSizeBoardX].cells[0].draw.dataDraw = SetJoints(i, j);
                groups[i + j * mSizeBoardX].cells[0].draw.UpdateJoints();
            }
        }

        StartCoroutine(DrawingCells());
    }

    /// <summary>
    /// Builds four joint entries in the order: edge toward posY - 1, toward posX + 1, toward posY +
    /// 1, toward posX - 1. Board borders get joint 0 with no inversion. Edges shared with an
    /// earlier cell copy that cell's joint and flip its inversion flag so the two shapes fit
    /// together. The remaining edges get a random joint.
    /// </summary>
    public DC_CellDraw SetJoints(int posX, int posY)
    {
        DC_CellDraw dataDraw = new DC_CellDraw();
        dataDraw.joints = new List<int>();
        dataDraw.invs = new List<bool>();

        if (posY == 0)
        {
            dataDraw.joints.Add(0);
            dataDraw.invs.Add(false);
        }
        else
        {
            // Copies the cell above's entry 2, its edge toward this row, with the inversion
            // flipped.
            dataDraw.joints.Add(groups[posX + (posY - 1) * mSizeBoardX].cells[0].draw.dataDraw.joints[2]);
            dataDraw.invs.Add(!groups[posX + (posY - 1) * mSizeBoardX].cells[0].draw.dataDraw.invs[2]);
        }

        if (posX == mSizeBoardX -1)
        {
            dataDraw.joints.Add(0);
            dataDraw.invs.Add(false);
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so this picks 1 to jointMasks.Count -
            // 1 and never the border joint 0.
            dataDraw.joints.Add(Random.Range(1, prefGroup.cells[0].draw.jointMasks.Count));
            dataDraw.invs.Add(Random.Range(0, 2) == 0 ? false : true);
        }

        if (posY == mSizeBoardY - 1)
        {
            dataDraw.joints.Add(0);
            dataDraw.invs.Add(false);
        }
        else
        {
            dataDraw.joints.Add(Random.Range(1, prefGroup.cells[0].draw.jointMasks.Count));
            dataDraw.invs.Add(Random.Range(0, 2) == 0 ? false : true);
        }

        if (posX == 0)
        {
            dataDraw.joints.Add(0);
            dataDraw.invs.Add(false);
        }
        else
        {
            // Copies entry 1 of the cell to the left, its edge toward this column, with the
            // inversion flipped.
            dataDraw.joints.Add(groups[posX - 1 + posY * mSizeBoardX].cells[0].draw.dataDraw.joints[1]);
            dataDraw.invs.Add(!groups[posX - 1 + posY * mSizeBoardX].cells[0].draw.dataDraw.invs[1]);
        }
        return dataDraw;
    }

    IEnumerator DrawingCells()
    {
        // The camera renders only while a capture is in progress.
        camDraw.enabled = true;

        if (texPuzzle != null)
        {
            DestroyImmediate(texPuzzle);
        }

        int camPosX = (int)camDraw.transform.localPosition.x;
        foreach (CellGroup group in groups.Values)
        {
            DC_Cell dataCell = group.cells[0].data;

            // Groups sit two cell widths apart and are centred on the camera: with sizeCellX 640
            // on 3 columns, posX 0, 1 and 2 give camPosX - 1280, camPosX and camPosX + 1280.
            float x = camPosX + dataCell.posX * dataCell.sizeCellX * 2;
            x = x - ((mSizeBoardX - 1) * dataCell.sizeCellX);

            // Y is negated so that row 0 is at the top; for 2 rows of 540 it gives +540 and -540.
            float y = -dataCell.posY * dataCell.sizeCellY * 2;
            y = y + ((mSizeBoardY - 1) * dataCell.sizeCellY);

            group.transform.localPosition = new Vector3(x, y, 0);
        }

        // The wait lets the camera render the new positions before the pixels are read.
        yield return new WaitForSeconds(0.1f);
        RenderTexture.active = rTex;
        // Reads the whole doubled board, for example 3 * 640 * 2 by 2 * 540 * 2 = 3840x2160, from
        // the active render texture starting at its origin.
        texPuzzle = new Texture2D(mSizeBoardX * sizeCellX * 2, mSizeBoardY * sizeCellY * 2, TextureFormat.ARGB32, false);
        texPuzzle.ReadPixels(new Rect(0, 0, mSizeBoardX * sizeCellX * 2, mSizeBoardY * sizeCellY * 2), 0, 0);
        texPuzzle.Apply();
        RenderTexture.active = null;

        camDraw.enabled = false;

        // Hands the finished picture to UIPuzzle, which cuts it into draggable cells.
        UIPuzzle.Get.OnTextureCreate(texPuzzle);
    }

    /// <summary>
    /// Clears the shared material references on the prefab's cell and the renderers under its draw
    /// object, then destroys the captured texture and the render texture.
    /// </summary>
    public void DestroyCellGroup()
    {
        prefGroup.cells[0].mesh.sharedMaterial = null;

        foreach (Transform tsf in prefGroup.cells[0].draw.transform)
        {
            MeshRenderer renderer = tsf.GetComponent<MeshRenderer>();
            renderer.sharedMaterial = null;
        }

        Object.Destroy(texPuzzle);
        Object.Destroy(rTex);
    }
}
