using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyveTix.Game.Data
{
	[Serializable]
	[CreateAssetMenu(fileName = "GameStatistics", menuName = "Game System/GameStatistics")]
	public class GameStatistics : ScriptableObject
	{
		static GameStatistics statistics;

		[SerializeField] public List<StatisticsData> data = new List<StatisticsData>();

		public static GameStatistics Statistics
		{
			get
			{
				// Loaded lazily from a Resources asset named "GameStatistics" and cached. If no
				// such asset exists, this returns null.
				if (statistics == null) statistics = Resources.Load<GameStatistics>("GameStatistics");
				return statistics;
			}
		}

		/// <summary>
		/// Returns null when no entry has this Id, and also when there is no GameStatistics asset.
		/// </summary>
		public static StatisticsData GetStatisticsData(string id)
		{
			GameStatistics stats = Statistics;
			if (stats != null)
			{
				foreach (StatisticsData sd in stats.data)
				{
					if (string.Equals(sd.Id, id)) return sd;
				}
			}
			return null;
		}
	}
}
