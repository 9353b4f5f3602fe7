using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace ObtaNex
{
	/// <summary>
	/// Application settings, kept in the appSettings section of ObtaNex.exe.config beside the program.
	/// A key missing from that file has the value given in SettingDefaults.
	/// </summary>
	public class Settings
	{
		private string[,] m_defaults;
		private XmlDocument m_doc = new XmlDocument();
		private bool m_autoWrite = false;

		public Settings(string[,] defaults)
		{
			m_defaults = defaults;
		}

		/// <summary>When set, pending changes are written and every later change is written at once</summary>
		public bool AutoWrite
		{
			get { return m_autoWrite; }
			set
			{
				m_autoWrite = value;
				if (m_autoWrite)
					Write();
			}
		}

		/// <summary>The appSettings element, read from the file when it is not loaded yet</summary>
		private XmlElement AppSettings()
		{
			if (m_doc.DocumentElement == null)
			{
				if (File.Exists(MainForm.FileName))
					m_doc.Load(MainForm.FileName);
				else
					m_doc.LoadXml("<configuration />");
			}
			XmlElement section = (XmlElement)m_doc.DocumentElement.SelectSingleNode("appSettings");
			if (section == null)
				section = (XmlElement)m_doc.DocumentElement.AppendChild(m_doc.CreateElement("appSettings"));
			return section;
		}

		private XmlElement Find(string key)
		{
			foreach (XmlNode node in AppSettings().SelectNodes("add"))
				if (((XmlElement)node).GetAttribute("key") == key)
					return (XmlElement)node;
			return null;
		}

		public string GetString(string key)
		{
			XmlElement item = Find(key);
			if (item != null)
				return item.GetAttribute("value");
			for (int i = 0; i < m_defaults.GetLength(0); i++)
				if (m_defaults[i, 0] == key)
					return m_defaults[i, 1];
			return String.Empty;
		}

		public bool GetBool(string key)
		{
			return GetString(key).ToLower() == "true";
		}

		public double GetDouble(string key)
		{
			return double.Parse(GetString(key), CultureInfo.InvariantCulture);
		}

		public void SetValue(string key, object value)
		{
			XmlElement item = Find(key);
			if (item == null)
			{
				item = (XmlElement)AppSettings().AppendChild(m_doc.CreateElement("add"));
				item.SetAttribute("key", key);
			}
			item.SetAttribute("value", Convert.ToString(value, CultureInfo.InvariantCulture));
			if (m_autoWrite)
				Write();
		}

		private void Write()
		{
			AppSettings();
			m_doc.Save(MainForm.FileName);
		}
	}
}
