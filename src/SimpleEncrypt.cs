using System;
using System.Text;

namespace ObtaNex
{
	/// <summary>
	/// Decodes registration codes: pairs of hex digits, each byte mixed with the running key
	/// </summary>
	public class SimpleEncrypt
	{
		private SimpleEncrypt() {}

		private const string m_key = "ObtaNex";

		/// <summary>Decoded text of a code, or an empty string when the code is not well formed</summary>
		public static string Decrypt(string code)
		{
			if (code == null || code.Length % 2 != 0)
				return String.Empty;

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < code.Length; i += 2)
			{
				int value;
				if (!int.TryParse(code.Substring(i, 2), System.Globalization.NumberStyles.HexNumber, null, out value))
					return String.Empty;
				sb.Append((char)(value ^ m_key[(i / 2) % m_key.Length]));
			}
			return sb.ToString();
		}
	}
}
