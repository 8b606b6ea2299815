/*
 * Random helpers built on UnityEngine.Random: distinct picks from an integer range, in-place array
 * shuffling, and a random enum member.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RandomUtil
{

	public RandomUtil()
	{

	}

	/// <summary>
	/// 随机出指定数量的个数，保证不重复
	/// </summary>
	/// <param name="min">最小值</param>
	/// <param name="max">最大值</param>
	/// <param name="amount">获取数量</param>
	public static List<int> MultiRandom(int min, int max, int amount)
	{
		// The range includes min and excludes max, so span counts the candidates. Null comes back
		// for an empty range, a non-positive amount, or more picks than candidates.
		int span = max - min;
		if (span <= 0 || amount <= 0)
			return null;
		if (span < amount)
			return null;

		// 缺点是，占用了内存来存储临时数据，当数量巨大时性能够呛
		var list = new List<int>();
		for (int i = min; i < max; ++i)
			list.Add(i);

		List<int> keyList = new List<int>();
		for (int i = 0; i < amount; ++i)
		{
			// Removing each pick keeps the results distinct: min=1, max=4, amount=2 draws two
			// different values from [1, 2, 3].
			int index = UnityEngine.Random.Range(0, list.Count);
			keyList.Add(list[index]);
			list.RemoveAt(index);
		}
		return keyList;
	}

	/// <summary>
	/// 重新排序数组
	/// </summary>
	public static void Shuffle<T>(T[] source)
	{
		if (source == null)
			return;

		int count = source.Length;
		int j;
		T tmp;
		for (int i = 0; i < count - 1; i++)
		{
			// j ranges from i itself to the last index, which makes this a Fisher–Yates shuffle
			// that gives every ordering an equal chance.
			j = UnityEngine.Random.Range(i, count);
			if (i == j)
				continue;

			tmp = source[i];
			source[i] = source[j];
			source[j] = tmp;
		}
	}

	/// <summary>
	/// 随机出枚举的一项
	/// </summary>
	/// <param name="randomLength">限定随机枚举中的前几项</param>
	public static T RandomEnum<T>(int randomLength = 0) where T : struct, IConvertible
	{
		if (!typeof(T).IsEnum)
			return default(T);

		T[] values = (T[])Enum.GetValues(typeof(T));
		var length = values.Length;
		// A randomLength larger than the member count gives an index past the end of the array,
		// and the lookup throws.
		if (randomLength > 0)
			length = randomLength;
		int index = UnityEngine.Random.Range(0, length);
		return values[index];
	}
}
