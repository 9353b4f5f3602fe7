namespace ObtaNex
{
	/// <summary>
	/// Cache of data fetched while online; the offline data object holds an empty one
	/// </summary>
	public class OnlineCache
	{
		public OnlineCache() {}
	}
}
