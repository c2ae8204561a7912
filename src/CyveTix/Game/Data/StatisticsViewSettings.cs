/*
 * A serializable class that has no fields or methods.
 */
using System;

namespace CyveTix.Game.Data
{
	[Serializable]
	public class StatisticsViewSettings
	{
	}
}
