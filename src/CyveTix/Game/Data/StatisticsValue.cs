using System;
using System.Collections.Generic;

namespace CyveTix.Game.Data
{
	[Serializable]
	public class StatisticsValue
	{
		public string Id;
		public double[] Values = new double[5];

		[NonSerialized]
		public IStatisticsValueFinder Owner;
		[NonSerialized]
		public StatisticsValue Parent;
		[NonSerialized]
		public List<StatisticsValue> Childs = new List<StatisticsValue>();

		public static StatisticsValue Duplicate(StatisticsValue value)
		{
			// Owner, Parent and Childs are not copied; Init on the owning data links them again.
			return new StatisticsValue {
				Id = value.Id,
				Values = (double[])value.Values.Clone()
			};
		}
	}
}
