using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CyveTix.Game.Data
{
	/// <summary>
	/// A JSON object over Newtonsoft's JObject, with only what GameData and GameMode use.
	/// </summary>
	public class JSON
	{
		JObject obj;

		public JSON()
		{
			obj = new JObject();
		}

		/// <summary>
		/// Parses the text, which must hold a JSON object; anything else throws.
		/// </summary>
		public JSON(string json)
		{
			obj = JObject.Parse(json);
		}

		JSON(JObject obj)
		{
			this.obj = obj;
		}

		public IDictionary<string, JToken> fields
		{
			get
			{
				return obj;
			}
		}

		public bool HasField(string key)
		{
			return obj.ContainsKey(key);
		}

		/// <summary>
		/// The child object under key, or null when the field is missing or not an object.
		/// </summary>
		public JSON ToJSON(string key)
		{
			JObject child = HasField(key) ? obj[key] as JObject : null;
			return child != null ? new JSON(child) : null;
		}

		/// <summary>
		/// Null when the field is missing; a field that is not an array throws.
		/// </summary>
		public T[] ToArray<T>(string key)
		{
			return HasField(key) ? obj[key].ToObject<T[]>() : null;
		}

		/// <summary>
		/// Takes a JSON, a Dictionary&lt;string, JSON&gt;, or an array such as double[].
		/// </summary>
		public object this[string key]
		{
			set
			{
				obj[key] = ToToken(value);
			}
		}

		public string serialized
		{
			get
			{
				return obj.ToString(Formatting.None);
			}
		}

		static JToken ToToken(object value)
		{
			JSON json = value as JSON;
			if (json != null) return json.obj;

			Dictionary<string, JSON> dict = value as Dictionary<string, JSON>;
			if (dict != null)
			{
				JObject o = new JObject();
				foreach (string name in dict.Keys)
				{
					o[name] = ToToken(dict[name]);
				}
				return o;
			}

			return JToken.FromObject(value);
		}
	}
}
