/*
 * Holds one game's serializable setup (keys, modes and statistics) and saves its statistics as
 * JSON in Unity's persistent data folder. Init must run after the data is in place. It links each
 * top-level statistic to the mode statistics whose Id matches its StatisticsData GroupId, and it
 * gives every mode a reference back to this game. SaveStatistics writes ToJsonString as a single
 * line. LoadStatistics reads that line back, and FromJsonString copies the values into matching
 * statistics and matching modes by name. Find searches this game's own statistics first and then
 * falls back to System.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using UnityEngine;

namespace CyveTix.Game.Data
{
	[Serializable]
	public class GameData : IStatisticsValueFinder
	{
		public string Id = "Game_";
		public string Name = "Game";
		public string Description = "";
		public string GameType = "";
		public bool Enabled = false;
		/// <summary>
		/// Keys are searched in order with ordinal equality, so when a key appears more than once,
		/// the first entry wins in both HasKey and the indexer.
		/// </summary>
		[SerializeField] public List<KeyValuePair> Keys = new List<KeyValuePair>();
		public StatisticsViewSettings StatView;
		[SerializeField] public List<GameMode> Modes = new List<GameMode>();
		[SerializeField] public List<StatisticsValue> Statistics = new List<StatisticsValue>();

		/// <summary>
		/// Not serialized, so it must be assigned after loading; Find falls back to it for ids
		/// missing from Statistics, and GetOwner returns it.
		/// </summary>
		[NonSerialized]
		public GameSystem System;

		public bool HasKey(string key)
		{
			if (!string.IsNullOrEmpty(key))
			{
				foreach (KeyValuePair pair in Keys)
				{
					if (string.Equals(pair.Key, key)) return true;
				}
			}
			return false;
		}

		public string this[string key]
		{
			get
			{
				// A null, empty or unknown key returns "", so callers use HasKey to tell a missing
				// key apart from a key with an empty value.
				if (!string.IsNullOrEmpty(key))
				{
					foreach (KeyValuePair pair in Keys)
					{
						if (string.Equals(pair.Key, key)) return pair.Value;
					}
				}
				return "";
			}
		}

		public int ToInt(string fieldName)
		{
			// A missing key gives 0, but a present value that is not a number, including "", makes
			// Convert throw FormatException; the parse uses the current culture.
			if (HasKey(fieldName)) return Convert.ToInt32(this[fieldName]);
			return 0;
		}

		public long ToLong(string fieldName)
		{
			if (HasKey(fieldName)) return Convert.ToInt64(this[fieldName]);
			return 0;
		}

		public float ToFloat(string fieldName)
		{
			// The invariant culture makes "1.5" parse as 1.5 whatever the device's locale is.
			if (HasKey(fieldName)) return Convert.ToSingle(this[fieldName], CultureInfo.InvariantCulture.NumberFormat);
			return 0.0f;
		}

		public bool ToBoolean(string fieldName)
		{
			// Convert.ToBoolean accepts "True" or "False" in any case and throws for any other
			// text.
			return HasKey(fieldName) ? Convert.ToBoolean(this[fieldName]) : false;
		}

		public string[] ModeIds
		{
			get
			{
				List<string> l = new List<string>();
				for (int i = 0; i < Modes.Count; i++)
				{
					l.Add(Modes[i].Id);
				}
				return l.ToArray();
			}
		}

		public List<GameMode> FindModes(Predicate<GameMode> match)
		{
			// FindAll returns a new list, which is empty when no mode matches.
			return Modes.FindAll(match);
		}

		string FileName
		{
			get
			{
				// For example, Id "Game_1" gives "GameStats_Game_1.json".
				return "GameStats_" + Id + ".json";
			}
		}

		string SavePath
		{
			get
			{
				return Path.Combine(Application.persistentDataPath, FileName);
			}
		}

		public bool HasStatistics()
		{
			return File.Exists(SavePath);
		}

		public void DeleteStatistics()
		{
			if (HasStatistics()) File.Delete(SavePath);
		}

		//
		// Game Stuff
		//

		public void Init()
		{
			//
			// Associate Modes with Game Data
			//
			foreach (StatisticsValue sv in Statistics)
			{
				// Clearing first means that calling Init again rebuilds the links instead of
				// adding each child twice.
				sv.Childs.Clear();
				sv.Owner = this;

				// A statistic with no StatisticsData entry gets no children.
				StatisticsData sd = GameStatistics.GetStatisticsData(sv.Id);
				if(sd != null)
				{
					foreach (GameMode mode in Modes)
					{
						foreach (StatisticsValue sv_child in mode.Statistics)
						{
							// Every mode statistic whose Id equals the group id becomes a child,
							// so each mode can add one; if it matches several parents, its Parent
							// ends up as the last one.
							if (string.Equals(sd.GroupId, sv_child.Id))
							{
								sv.Childs.Add(sv_child);
								sv_child.Parent = sv;
							}
						}
					}
				}
			}

			// Modes are initialised only after the statistic links exist.
			foreach (GameMode gm in Modes)
			{
				gm.Game = this;
				gm.Init();
			}
		}

		public void SaveStatistics()
		{
			string json = ToJsonString();
			if (json != null)
			{
				// FileMode.Create replaces any existing file; nothing is written when ToJsonString
				// returns null.
				using (Stream stream = File.Open(SavePath, FileMode.Create, FileAccess.Write))
				{
					using (StreamWriter writer = new StreamWriter(stream))
					{
						writer.WriteLine(json);
					}
				}
			}
		}

		public void LoadStatistics()
		{
			// Any failure, including a missing file, is only logged, and the statistics keep their
			// current values.
			try
			{
				using (Stream stream = File.Open(SavePath, FileMode.Open, FileAccess.Read))
				{
					using (StreamReader reader = new StreamReader(stream))
					{
						// Only the first line is read, which matches the single WriteLine in
						// SaveStatistics.
						string json = reader.ReadLine();
						if (json != null)
						{
							FromJsonString(json);
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.Log("GameData.LoadStatistics() - failed for reason: " + e.Message);
			}
		}

		void FromJsonString(string jsonString)
		{
			JSON json = new JSON(jsonString);
			if (json.HasField("values"))
			{
				JSON values = json.ToJSON("values");
				foreach (string key in values.fields.Keys)
				{
					double[] val = values.ToArray<double>(key);
					SetStatisticsValue(key, val);
				}
			}
			if (json.HasField("modes"))
			{
				JSON modes = json.ToJSON("modes");
				foreach (GameMode gm in Modes)
				{
					// Mode entries are matched by Name, not Id; a mode with no entry keeps its
					// state.
					if (modes.HasField(gm.Name))
					{
						gm.FromJson(modes.ToJSON(gm.Name));
					}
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
						// A statistic is replaced only when its current Values array has exactly 5
						// entries; every statistic with that Id is updated, and keys that match
						// none are ignored.
						if (sv.Values.Length == 5) sv.Values = values;
					}
				}
			}
		}

		public string[] GetModeNames()
		{
			List<string> l = new List<string>();
			foreach (GameMode gm in Modes)
			{
				l.Add(gm.Name);
			}
			return l.ToArray();
		}

		public GameMode GetModeWithIndex(int index)
		{
			// An index outside 0..Count-1 returns null.
			if (index < 0 || index >= Modes.Count) return null;
			return Modes[index];
		}

		public GameMode GetModeWithName(string name, StringComparison comparison = StringComparison.Ordinal)
		{
			if (!string.IsNullOrEmpty(name))
			{
				foreach (GameMode gm in Modes)
				{
					if (string.Equals(gm.Name, name, comparison)) return gm;
				}
			}
			return null;
		}

		public GameMode GetModeWithId(string id)
		{
			if (!string.IsNullOrEmpty(id))
			{
				foreach (GameMode gm in Modes)
				{
					if (string.Equals(gm.Id, id)) return gm;
				}
			}
			return null;
		}

		public StatisticsValue GetStatisticsValueData(string statId)
		{
			if (!string.IsNullOrEmpty(statId))
			{
				foreach (StatisticsValue sv in Statistics)
				{
					if (string.Equals(sv.Id, statId)) return sv;
				}
			}
			return null;
		}

		//
		// JSON
		//

		public JSON ToJson()
		{
			JSON json = new JSON();
			Dictionary<string, JSON> modes = new Dictionary<string, JSON>();
			for (int i = 0; i < Modes.Count; i++)
			{
				// Dictionary.Add throws ArgumentException when two modes share a Name, so mode
				// names must be unique for saving to work.
				modes.Add(Modes[i].Name, Modes[i].ToJson());
			}
			json["modes"] = modes;

			JSON values = new JSON();
			foreach (StatisticsValue v in Statistics)
			{
				StatisticsData svd = GameStatistics.GetStatisticsData(v.Id);
				if (svd != null)
				{
					// Only statistics with calculation type None and no group are written; the
					// rest, and any without StatisticsData, are left out of the file.
					if (svd.CalculationType == StatisticsCalculationType.None)
					{
						if (!svd.HasGroup) values[v.Id] = v.Values;
					}
				}
			}

			json["values"] = values;
			return json;
		}

		public string ToJsonString()
		{
			return ToJson().serialized;
		}

		public static GameData Duplicate(GameData data)
		{
			// Id, StatView and System are not copied, so the copy keeps the default Id "Game_";
			// Init is not called, so the copy's statistic links are not set.
			GameData dupe = new GameData {
				Name = data.Name,
				Description = data.Description,
				Enabled = data.Enabled,
				GameType = data.GameType
			};
			//
			// Keys
			//
			for (int i = 0; i < data.Keys.Count; i++)
			{
				dupe.Keys.Add(new KeyValuePair {
					Key = data.Keys[i].Key,
					Value = data.Keys[i].Value
				});
			}
			//
			// Statistics
			//
			for (int i = 0; i < data.Statistics.Count; i++)
			{
				dupe.Statistics.Add(StatisticsValue.Duplicate(data.Statistics[i]));
			}
			//
			// Modes
			//
			for (int i = 0; i < data.Modes.Count; i++)
			{
				dupe.Modes.Add(GameMode.Duplicate(data.Modes[i]));
			}
			return dupe;
		}

		public StatisticsValue Find(string id)
		{
			foreach (StatisticsValue v in Statistics)
			{
				// This game's own statistics take priority over System's for the same id.
				if (string.Equals(id, v.Id)) return v;
			}

			return System.Find(id);
		}

		public IStatisticsValueFinder GetOwner()
		{
			return System;
		}
	}
}
