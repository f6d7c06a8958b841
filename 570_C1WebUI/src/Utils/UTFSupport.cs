// UTFSupport: stands in no part; written here from its callers (a toolbar item keeps the HTML the client sent for
// it encoded in a property that is written back as JSON, and decodes it to render it).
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

		/// <summary>Decodes what EncodeString made.</summary>
		public static string DecodeString(string value)
		{
			return string.IsNullOrEmpty(value) ? value : Encoding.UTF8.GetString(Convert.FromBase64String(value));
		}
	}
}
