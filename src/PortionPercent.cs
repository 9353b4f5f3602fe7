namespace ObtaNex
{
	/// <summary>
	/// A portion of a food's serving: its text (Name) and the number of servings (Value)
	/// </summary>
	public class PortionPercent : DurationPercent
	{
		/// <summary>
		/// Adds nothing to DurationPercent. The separate type only names portion use.
		/// </summary>
		public PortionPercent() {}
	}
}
