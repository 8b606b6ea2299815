/*
 * Places a requested number of small game buttons in columns of three, filling each column top to
 * bottom and moving right, starting at StartPoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGamesBigCell : MonoBehaviour
{
    const int MAX_HEIGHT = 3;
    List<UIGamesButton> mSmallFrameList;
    public GameObject GameFrame_Small;

    public float FrameWidth;
    public float FrameHeight;
    public Vector3 StartPoint;//第一個物件座標

    public List<UIGamesButton> CreateGameFrames(int count)
    {
        // Each call replaces the list, but buttons from earlier calls remain children of this
        // object.
        mSmallFrameList = new List<UIGamesButton>(count);

        for (int i = 0; i < count; i++)
        {
            var frameObject = GameObject.Instantiate(GameFrame_Small);
            frameObject.transform.SetParent(transform);
            frameObject.transform.localScale = Vector3.one;
            frameObject.transform.localPosition = Vector3.zero;
            // For example, i = 4 gives row 4 % 3 = 1 and column 4 / 3 = 1, so x = StartPoint.x +
            // FrameWidth and y = StartPoint.y - FrameHeight.
            int offsetY = i % MAX_HEIGHT;//Y軸
            int offsetX = Mathf.FloorToInt((float)(i / MAX_HEIGHT));//X軸
            frameObject.transform.localPosition = new Vector3(StartPoint.x + offsetX * FrameWidth, StartPoint.y - offsetY * FrameHeight);

            var btn = frameObject.GetComponent<UIGamesButton>();

            mSmallFrameList.Add(btn);
        }

        return mSmallFrameList;
    }
}
