namespace CyveTix.Game.Data
{
	/// <summary>
	/// Finds a statistics value by Id. Owners form a chain (GameMode, GameData, GameSystem) that
	/// Find walks up when the value is not held locally.
	/// </summary>
	public interface IStatisticsValueFinder
	{
		StatisticsValue Find(string id);
		IStatisticsValueFinder GetOwner();
	}
}
