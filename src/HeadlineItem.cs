namespace ObtaNex
{
	/// <summary>
	/// One line of a Headline
	/// </summary>
	public class HeadlineItem
	{
		public string Text;

		public HeadlineItem(string text)
		{
			Text = text;
		}
	}
}
