namespace CyveTix.Game.Data
{
	public enum StatisticsCalculationType
	{
		None,
		/// <summary>
		/// Nothing computes this yet. Values of this type are left out of the saved JSON.
		/// </summary>
		Sum
	}
}
