// UTFSupport: stands in no part; written here from its callers (a toolbar item keeps the HTML the client sent for
// it encoded in a property that is written back as JSON, and decodes it to render it; the web schedule sends texts to
// its client as the script's escape() writes them, and reads them back as unescape() does).
using System;
using System.Text;

namespace C1.Web.UI.Utils
{
	/// <summary>
	/// Encodes text to a form that passes through JSON and markup unchanged, and back.
	/// </summary>
	public static class UTFSupport
	{
		/// <summary>Encodes the text's UTF-8 bytes as base64; null and empty stay as they are.</summary>
		public static string EncodeString(string value)
		{
			return string.IsNullOrEmpty(value) ? value : Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
		}

		/// <summary>The text as JavaScript's escape() writes it: letters, digits and @*_+-./ kept, other characters as %XX or %uXXXX.</summary>
		public static string c__escape(string value)
		{
			if (value == null)
				return null;
			var sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || "@*_+-./".IndexOf(c) >= 0)
					sb.Append(c);
				else if (c < 256)
					sb.Append('%').Append(((int)c).ToString("X2"));
				else
					sb.Append("%u").Append(((int)c).ToString("X4"));
			}
			return sb.ToString();
		}

		/// <summary>The text as JavaScript's unescape() reads it: %XX and %uXXXX decoded, other characters kept.</summary>
		public static string c__unescape(string value)
		{
			if (value == null)
				return null;
			var sb = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				int code;
				if (value[i] == '%' && i + 5 < value.Length && value[i + 1] == 'u' && int.TryParse(value.Substring(i + 2, 4), System.Globalization.NumberStyles.HexNumber, null, out code))
				{
					sb.Append((char)code);
					i += 5;
				}
				else if (value[i] == '%' && i + 2 < value.Length && int.TryParse(value.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out code))
				{
					sb.Append((char)code);
					i += 2;
				}
				else
					sb.Append(value[i]);
			}
			return sb.ToString();
		}

		/// <summary>Decodes what EncodeString made.</summary>
		public static string DecodeString(string value)
		{
			return string.IsNullOrEmpty(value) ? value : Encoding.UTF8.GetString(Convert.FromBase64String(value));
		}
	}
}
