// Stand-in for NGUI's NGUITools: adding a prefab copy under a parent, destroying, finding a component up the parents, the UI sound volume.
using UnityEngine;

public static class NGUITools
{
    // Volume of NGUI's UI sounds (0 mutes them).
    public static float soundVolume = 1f;

    // A copy of the prefab as a child of parent, at the parent's origin and on its layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // Unparents a GameObject at once (so layouts stop counting it) and destroys it at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is Transform) obj = ((Transform)obj).gameObject;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    // The first T on this object or up its parents. Only existing components are found: none is added.
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
            foreach (T c in t.GetComponentsInChildren<T>(true))
                if (c.gameObject == t.gameObject) return c;
        return null;
    }

    // NGUI tells widgets under go that their parent changed; widgets here cache no parent, so there is nothing to refresh.
    public static void MarkParentAsChanged(GameObject go)
    {
    }
}
