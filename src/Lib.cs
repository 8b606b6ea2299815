using UnityEngine;

/// <summary>
/// Object helpers for the puzzle piece kit.
/// </summary>
public static class Lib
{
    /// <summary>
    /// Makes a copy of prefab under parent with the prefab's local position, rotation and scale,
    /// sets the copy active or inactive, and returns the copy's component.
    /// </summary>
    public static T AddObject<T>(T prefab, Transform parent, bool active) where T : Component
    {
        T obj = Object.Instantiate(prefab);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = prefab.transform.localPosition;
        obj.transform.localRotation = prefab.transform.localRotation;
        obj.transform.localScale = prefab.transform.localScale;
        obj.gameObject.SetActive(active);
        return obj;
    }

    /// <summary>
    /// Destroys every child of root (at the end of the frame, as Destroy does).
    /// </summary>
    public static void RemoveObjects(Transform root)
    {
        foreach (Transform child in root)
        {
            Object.Destroy(child.gameObject);
        }
    }
}
