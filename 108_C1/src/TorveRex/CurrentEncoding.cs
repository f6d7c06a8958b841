/*
 * Supplies the encoding of the current culture's ANSI code page, or ASCII when that code page
 * cannot be obtained.
 */
namespace C1.TorveRex
{
	internal class CurrentEncoding
	{
		internal static System.Text.Encoding Encoding
		{
			get
			{
				try
				{
					int codePage = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage;
					return System.Text.Encoding.GetEncoding(codePage);
				}
				catch
				{
					return System.Text.Encoding.ASCII;
				}
			}
		}
	}
}
