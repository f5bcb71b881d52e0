using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Weighted draws with UnityEngine.Random. A weight of 0 or less is never drawn.
/// </summary>
public static class Lottery
{
	/// <summary>
	/// Returns the drawn index, or -1 when no weight is positive.
	/// </summary>
	public static int Lot(List<int> weights)
	{
		int total = weights.Where(c => c > 0).Sum();
		if (total <= 0)
		{
			return -1;
		}
		int value = Random.Range(0, total);
		for (int i = 0; i < weights.Count; i++)
		{
			if (weights[i] <= 0)
			{
				continue;
			}
			if (value < weights[i])
			{
				return i;
			}
			value -= weights[i];
		}
		return -1;
	}

	/// <summary>
	/// Returns the drawn key, or the default when no weight is positive.
	/// </summary>
	public static T Lot<T>(Dictionary<T, int> weights)
	{
		List<T> keys = weights.Keys.ToList();
		int index = Lot(keys.Select(c => weights[c]).ToList());
		return index < 0 ? default(T) : keys[index];
	}
}
