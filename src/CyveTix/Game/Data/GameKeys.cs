/*
 * Loads a ScriptableObject asset named GameKeys from Resources the first time Keys is read and
 * caches it in a static field; data holds its list of strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyveTix.Game.Data
{
	[Serializable]
	[CreateAssetMenu(fileName = "GameKeys", menuName = "Game System/GameKeys")]
	public class GameKeys : ScriptableObject
	{
		static GameKeys keys;

		[SerializeField] public List<string> data = new List<string>();

		public static GameKeys Keys
		{
			get
			{
				if (keys == null) keys = Resources.Load<GameKeys>("GameKeys");
				return keys;
			}
		}
	}
}
