// Stand-in for the Windows CE notification call CeRunAppAtEvent, used by the "Sync With Desktop" box.
// There is no desktop sync here, so it does nothing.
namespace ObtaNex
{
	/// <summary>
	/// Runs an application when a device event happens
	/// </summary>
	public class Sync
	{
		public const int NOTIFICATION_EVENT_NONE = 0;
		public const int NOTIFICATION_EVENT_SYNC_END = 1;

		public static bool CeRunAppAtEvent(string appName, int whichEvent)
		{
			return true;
		}
	}
}
