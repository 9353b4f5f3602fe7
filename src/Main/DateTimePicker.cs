namespace ObtaNex
{
	/// <summary>
	/// Date picker of the forms
	/// </summary>
	public class DateTimePicker : System.Windows.Forms.DateTimePicker
	{
		public DateTimePicker() {}
	}
}
