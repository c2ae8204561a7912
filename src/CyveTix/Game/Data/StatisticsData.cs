/*
 * Settings for a statistic Id; GameMode.ToJson saves only ungrouped values with CalculationType
 * None.
 */
using System;

namespace CyveTix.Game.Data
{
	[Serializable]
	public class StatisticsData
	{
		public string Id;
		public string GroupId;
		public StatisticsCalculationType CalculationType;

		public bool HasGroup
		{
			get
			{
				return !string.IsNullOrEmpty(GroupId);
			}
		}
	}
}
