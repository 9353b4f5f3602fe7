// Stand-in for the Pocket PC's device id call: here the device's unique id is the machine's /etc/machine-id.
using System;
using System.IO;

namespace ObtaNex
{
	/// <summary>
	/// Unique id of this device
	/// </summary>
	public class DeviceID
	{
		public DeviceID() {}

		public string GetDeviceID()
		{
			return File.ReadAllText("/etc/machine-id").Trim();
		}
	}
}
