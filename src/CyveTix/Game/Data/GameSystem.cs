using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyveTix.Game.Data
{
	/// <summary>
	/// Top of the owner chain: Find looks only in its own statistics and GetOwner is null.
	/// </summary>
	[Serializable]
	public class GameSystem : IStatisticsValueFinder
	{
		[SerializeField] public List<StatisticsValue> Statistics = new List<StatisticsValue>();

		public StatisticsValue Find(string id)
		{
			foreach (StatisticsValue v in Statistics)
			{
				if (string.Equals(id, v.Id)) return v;
			}
			return null;
		}

		public IStatisticsValueFinder GetOwner()
		{
			return null;
		}
	}
}
