namespace ObtaNex
{
	/// <summary>
	/// The types of activity: resistance (sets, reps, weight), endurance (laps, distance, speed) and lifestyle
	/// </summary>
	public class ActivityTypeList
	{
		/// <summary>
		/// No instances; only the static Values array is used.
		/// </summary>
		private ActivityTypeList() {}

		/// <summary>
		/// The numbers 1 to 3 are the AType codes that the picker switches on.
		/// </summary>
		public static readonly ActivityTypeItem[] Values = 
		{
			new ActivityTypeItem("Resistance", 1),
			new ActivityTypeItem("Endurance", 2),
			new ActivityTypeItem("Lifestyle", 3)
		};
	}
}
