using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The picture-puzzle windows' root: loads a window by its WindowName under this object, and
/// keeps the open windows in order, the last one on top. A window opens itself with Show when it
/// starts (see Win) and leaves with Close, which destroys it. At most one window of a name is
/// open: loading an open window brings it back on top.
/// </summary>
public class UIPuzzleRoot : MonoBehaviour
{
    private const string PREFAB_PATH = "Prefab/Win/";

    private static UIPuzzleRoot mRoot;
    private static List<GameObject> mWindows = new List<GameObject>();

    /// <summary>
    /// The root in the scene, or a new one when the scene has none.
    /// </summary>
    private static Transform Root
    {
        get
        {
            if (mRoot == null)
            {
                mRoot = (UIPuzzleRoot)FindObjectOfType(typeof(UIPuzzleRoot));
            }
            if (mRoot == null)
            {
                mRoot = new GameObject("UIPuzzleRoot").AddComponent<UIPuzzleRoot>();
            }
            return mRoot.transform;
        }
    }

    /// <summary>
    /// The open windows, bottom first; windows destroyed elsewhere (a scene change) drop out.
    /// </summary>
    private static List<GameObject> Windows
    {
        get
        {
            mWindows.RemoveAll(win => win == null);
            return mWindows;
        }
    }

    /// <summary>
    /// Opens win on top of the open windows (its root's last child, drawn over the others) and calls
    /// onDone. anim names the entry effect; 0, the only one the windows use, is none, so the window
    /// shows at once.
    /// </summary>
    public static void Show(GameObject win, int anim, Action onDone)
    {
        Windows.Remove(win);
        Windows.Add(win);
        win.transform.SetAsLastSibling();
        win.SetActive(true);
        if (onDone != null)
        {
            onDone();
        }
    }

    /// <summary>
    /// Closes win (it is destroyed) and calls onDone. anim is as for Show.
    /// </summary>
    public static void Close(GameObject win, int anim, Action onDone)
    {
        Windows.Remove(win);
        Destroy(win);
        if (onDone != null)
        {
            onDone();
        }
    }

    public static void CloseAll()
    {
        foreach (GameObject win in Windows.ToArray())
        {
            Close(win, 0, null);
        }
    }

    /// <summary>
    /// Loads the window from "Prefab/Win/" + name under the root; it shows itself when it starts.
    /// Its script is the one named after it (Win_MainMenu...), or the plain Win for a window
    /// without its own (the game menu). A window of that name already open comes back on top
    /// instead. args are what the window is opened for (the game menu gets its GameType); the
    /// windows read the selection itself from Content and Game.
    /// </summary>
    public static void Load(WindowName name, params object[] args)
    {
        string winName = name.ToString();
        GameObject win = Windows.Find(w => w.name == winName);
        if (win != null)
        {
            Show(win, 0, null);
            return;
        }

        GameObject prefab = Resources.Load(PREFAB_PATH + winName) as GameObject;
        win = Instantiate(prefab);
        win.name = winName;
        win.transform.SetParent(Root);
        win.transform.localPosition = Vector3.zero;
        win.transform.localScale = Vector3.one;

        Type script = Type.GetType(winName) ?? typeof(Win);
        if (win.GetComponent(script) == null)
        {
            win.AddComponent(script);
        }
    }
}
