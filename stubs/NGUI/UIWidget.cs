// Stand-in for NGUI's UIWidget: a sized, coloured, depth-sorted element of the UI.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public Pivot pivot = Pivot.Center;
    [SerializeField] protected Material mMat;
    [SerializeField] protected Texture mTexture;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    // The widget's corners in its local space (left, bottom, right, top), placed by its pivot.
    public Vector4 drawingDimensions
    {
        get
        {
            int col = (int)pivot % 3, row = (int)pivot / 3;
            float left = -width * col / 2f;
            float bottom = -height * (2 - row) / 2f;
            return new Vector4(left, bottom, left + width, bottom + height);
        }
    }

    // Set in the prefab (e.g. a masking material); a test building that prefab sets it too.
    public Material material { get { return mMat; } set { mMat = value; } }

    // The widget's own texture, else its material's.
    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
        set { mTexture = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // NGUI sizes the widget to its art's pixel size; there is no art here, so the size stays.
    public void MakePixelPerfect()
    {
    }
}
