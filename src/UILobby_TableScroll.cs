/*
 * Keeps a pool of download list rows under this object. It hands out the first count of them,
 * active, and deactivates the rest.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI component handler for TableScroll
/// </summary>
public class UILobby_TableScroll : MonoBehaviour
{
    public GameObject DownloadItemObj;
    public UIScrollView Scroll;
    public UIGrid Grid;

    private List<UILobby_DownloadItem> mDownloadItemList = new List<UILobby_DownloadItem>();

    /// <summary>
    /// get special amount download items
    /// </summary>
    /// <param name="count">amount</param>
    /// <returns>download item list</returns>
	public List<UILobby_DownloadItem> GetDownloadItem(int count)
    {
        for (int i = 0; i < mDownloadItemList.Count; i++)
        {
            if (i < count)
            {
                mDownloadItemList[i].gameObject.SetActive(true);
            }
            else
            {
                mDownloadItemList[i].gameObject.SetActive(false);
            }
        }
        // When the pool is short, the missing rows are cloned from DownloadItemObj and added. For
        // example, 3 pooled rows and a count of 5 create 2 new rows, placed at zero position and
        // unit scale.
        if (mDownloadItemList.Count < count)
        {
            int number = count - mDownloadItemList.Count;
            for (int i = 0; i < number; i++)
            {
                GameObject itemObject = GameObject.Instantiate(DownloadItemObj);
                itemObject.transform.SetParent(transform);
                itemObject.transform.localScale = Vector3.one;
                itemObject.transform.localPosition = Vector3.zero;
                UILobby_DownloadItem item = itemObject.GetComponent<UILobby_DownloadItem>();
                mDownloadItemList.Add(item);
            }
        }
        // Returns the pooled objects themselves, so a later call reuses and re-toggles the same
        // rows. A negative count makes GetRange throw.
        return mDownloadItemList.GetRange(0, count);
    }
}
