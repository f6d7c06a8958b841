using System.Globalization;
using System.Text;

namespace C1.C1Zip
{
	/// <summary>
	/// Determines the current ANSI encoding.
	/// </summary>
	internal class CurrentEncoding
	{
		/// <summary>
		/// Gets Windows ANSI code page encoding.
		/// </summary>
		internal static System.Text.Encoding Encoding
		{
			get
			{
				try
				{
					// Each call re-reads the current culture.
					int cp = CultureInfo.CurrentCulture.TextInfo.ANSICodePage;
					return System.Text.Encoding.GetEncoding(cp);
				}
				catch
				{
					// Any failure resolving the culture's code page, such as an unknown or
					// unsupported number, yields ASCII instead of an exception.
					return System.Text.Encoding.ASCII;
				}
			}
		}
	}
}
