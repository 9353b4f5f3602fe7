namespace ObtaNex
{
	/// <summary>
	/// A type of activity in the type list: its text and its number
	/// </summary>
	public class ActivityTypeItem
	{
		private string m_displayText;
		private int m_value;

		/// <summary>
		/// value is the type number stored as an activity's AType.
		/// </summary>
		public ActivityTypeItem(string displayText, int value)
		{
			m_displayText = displayText;
			m_value = value;
		}

		public string DisplayText { get { return m_displayText; } }

		public int Value { get { return m_value; } }
	}
}
