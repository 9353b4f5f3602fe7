/*
 * Wraps a Microsoft.Win32 registry key. The public constructor picks a root hive from a handle
 * value, CreateSubKey wraps the opened child key in a new instance, and the other members pass
 * straight through to the held key.
 */
using System;

namespace ObtaNex
{
	/// <summary>
	/// Registry key, handing on to the Microsoft.Win32 registry
	/// </summary>
	public class RegistryKey
	{
		private Microsoft.Win32.RegistryKey m_key;

		public RegistryKey(uint hKey, string name, bool writable, bool isRoot)
		{
			switch (hKey)
			{
				case 0x80000000: m_key = Microsoft.Win32.Registry.ClassesRoot; break;
				case 0x80000001: m_key = Microsoft.Win32.Registry.CurrentUser; break;
				case 0x80000003: m_key = Microsoft.Win32.Registry.Users; break;
				// Any handle value not listed above falls back to LocalMachine.
				default: m_key = Microsoft.Win32.Registry.LocalMachine; break;
			}
		}

		private RegistryKey(Microsoft.Win32.RegistryKey key)
		{
			m_key = key;
		}

		public int ValueCount { get { return m_key.ValueCount; } }

		public RegistryKey CreateSubKey(string subkey)
		{
			return new RegistryKey(m_key.CreateSubKey(subkey));
		}

		public object GetValue(string name)
		{
			return m_key.GetValue(name);
		}

		public void SetValue(string name, object value)
		{
			m_key.SetValue(name, value);
		}

		public void Close()
		{
			m_key.Close();
		}
	}
}
