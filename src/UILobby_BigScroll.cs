/*
 * Pools video frames under this object and hands out as many as a list needs, cloning
 * VideoFrame_Small only when the pool is short.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILobby_BigScroll : MonoBehaviour {
    private const int MAX_WIDTH = 3;
    public GameObject VideoFrame_Small;
    public UIScrollView Scroll;
    public UIGrid Grid;
    public float FrameWidth;
    public float FrameHeight;
    public Vector3 StartPoint;

    // Get Big Video.
    private List<UILobby_BigVideo> mBigVideoList = new List<UILobby_BigVideo>();
    
    // Get Set Big Video for count.
    public List<UILobby_BigVideo> GetBigVideos(int count) {
        // With 5 pooled and count 3, frames 0 to 2 show and 3 and 4 hide; count 0 hides all and
        // returns an empty list.
        for (int i = 0; i < mBigVideoList.Count; ++i) {
            if (i < count) {
                mBigVideoList[i].gameObject.SetActive(true);
            }
            else {
                mBigVideoList[i].gameObject.SetActive(false);
            }
        }

        // If FavoriteList > big video Count,
        // It will add Favorites for Count.
        if (mBigVideoList.Count < count) {
            int need = count - mBigVideoList.Count;

            for (int i = 0; i < need; ++i) {
                GameObject frame = Instantiate(VideoFrame_Small);
                // New frames sit at the local origin with unit scale; a later Grid.Reposition lays
                // them out.
                frame.transform.parent = transform;
                frame.transform.localScale = Vector3.one;

                frame.transform.localPosition = Vector3.zero;
                UILobby_BigVideo video = frame.GetComponent<UILobby_BigVideo>();
                mBigVideoList.Add(video);
            }
        }
        return mBigVideoList.GetRange(0, count);
    }
}
