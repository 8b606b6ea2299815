/*
 * Holds one game's ID, title, board and ordered list of picture sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameType : MonoBehaviour
{
    public int ID;
    public string title;
    public Board board;

    public List<Sprite> images;

    /// <summary>
    /// 回傳此遊戲中下一張圖片
    /// </summary>
    public Sprite GetNextPic(Sprite curImage)
    {
        // Returns the sprite after curImage. The last sprite, an unknown sprite or null all fall
        // through to images[0], so with 3 images images[2] wraps to images[0]. An empty list
        // throws.
        for(int i = 0; i < images.Count; i++)
        {
            if(images[i] == curImage)
            {
                if(i < images.Count - 1)
                {
                    return images[i + 1];
                }
                else
                {
                    break;
                }
            }
        }
        return images[0];
    }
}
