using UnityEngine;

public static class TransformExt
{
    /// <summary>
    /// Sets just the x position of the transform.
    /// </summary>
    /// <param name="t">The Transform</param>
    /// <param name="x">The new x position value.</param>
    public static void SetLocalPositionX(this Transform t, float x)
    {
        // localPosition returns a copy of the struct, so the whole vector is rebuilt and assigned
        // back with y and z kept.
        t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
    }

    /// <summary>
    /// Sets just the y position of the transform.
    /// </summary>
    /// <param name="t">The Transform</param>
    /// <param name="y">The new y position value.</param>
    public static void SetLocalPositionY(this Transform t, float y)
    {
        t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
    }
}
