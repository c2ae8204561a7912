/*
 * A serializable pair of strings: one Key and its Value.
 */
using System;

namespace CyveTix.Game.Data
{
	[Serializable]
	public class KeyValuePair
	{
		public string Key;
		public string Value;
	}
}
