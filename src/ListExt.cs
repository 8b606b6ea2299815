/*
 * Adds List extensions: a pass-through filter that applies a caller-supplied function, and an
 * in-place shuffle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ListExt
{
    public delegate List<T> FilterFunc<T, U>(List<T> myList, U option);

    public static List<T> Filter<T, U>(this List<T> myList, U option, FilterFunc<T, U> func)
    {
        return func(myList, option);
    }

    public static void ShuffleList<T>(this List<T> list)
    {
        int n = list.Count;

        // Forward Fisher–Yates shuffle. Range(int,int) excludes n, so j is in [i, n-1]; for n=3,
        // i=0 picks from 0..2 and i=1 from 1..2. Lists of 0 or 1 items are unchanged.
        for (int i = 0; i < n - 1; i++)
        {
            int j = UnityEngine.Random.Range(i, n);  //取得亂數j的位置，與 Np位置交換
            if (i == j) continue;

            //交換
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;

        }
    }
}
