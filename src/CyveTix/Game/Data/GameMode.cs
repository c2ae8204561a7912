using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyveTix.Game.Data
{
	[Serializable]
	public class GameMode : IStatisticsValueFinder
	{
		public string Id;
		public string Name;
		[SerializeField] public List<StatisticsValue> Statistics = new List<StatisticsValue>();

		[NonSerialized]
		public GameData Game;

		public void Init()
		{
			foreach (StatisticsValue sv in Statistics)
			{
				sv.Owner = this;
			}
		}

		//
		// JSON
		//

		public JSON ToJson()
		{
			JSON json = new JSON();
			JSON values = new JSON();
			foreach (StatisticsValue v in Statistics)
			{
				StatisticsData svd = GameStatistics.GetStatisticsData(v.Id);
				if (svd != null)
				{
					// Same rule as GameData.ToJson: only plain values with no group are stored.
					if (svd.CalculationType == StatisticsCalculationType.None)
					{
						if (!svd.HasGroup) values[v.Id] = v.Values;
					}
				}
			}

			json["values"] = values;
			return json;
		}

		public void FromJson(JSON json)
		{
			if (json.HasField("values"))
			{
				JSON values = json.ToJSON("values");
				foreach (string key in values.fields.Keys)
				{
					double[] val = values.ToArray<double>(key);
					SetStatisticsValue(key, val);
				}
			}
		}

		void SetStatisticsValue(string key, double[] values)
		{
			if (!string.IsNullOrEmpty(key))
			{
				foreach (StatisticsValue sv in Statistics)
				{
					if (sv.Id == key)
					{
						// As in GameData, a loaded array replaces the current one only when the
						// current array has exactly 5 entries.
						if (sv.Values.Length == 5) sv.Values = values;
					}
				}
			}
		}

		public static GameMode Duplicate(GameMode mode)
		{
			// Game is not copied; GameData.Init links the copy again.
			GameMode dupe = new GameMode {
				Id = mode.Id,
				Name = mode.Name
			};
			for (int i = 0; i < mode.Statistics.Count; i++)
			{
				dupe.Statistics.Add(StatisticsValue.Duplicate(mode.Statistics[i]));
			}
			return dupe;
		}

		public StatisticsValue Find(string id)
		{
			foreach (StatisticsValue v in Statistics)
			{
				if (string.Equals(id, v.Id)) return v;
			}

			// Falls back to the owning GameData when the value is not found here.
			return Game.Find(id);
		}

		public IStatisticsValueFinder GetOwner()
		{
			return Game;
		}
	}
}
