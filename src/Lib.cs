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
        T copy = Object.Instantiate(prefab);
        copy.transform.SetParent(parent);
        copy.transform.localPosition = prefab.transform.localPosition;
        copy.transform.localRotation = prefab.transform.localRotation;
        copy.transform.localScale = prefab.transform.localScale;
        copy.gameObject.SetActive(active);
        return copy;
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
