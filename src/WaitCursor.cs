using System.Windows.Forms;

namespace ObtaNex
{
	/// <summary>
	/// Shows or hides the wait cursor
	/// </summary>
	public class WaitCursor
	{
		private WaitCursor() {}

		public static void Show(bool wait)
		{
			Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;
		}
	}
}
