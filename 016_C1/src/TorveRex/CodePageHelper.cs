/*
 * Picks the encoding for the current culture's ANSI code page, and falls back to ASCII when that
 * code page cannot be loaded.
 */
using System.Text;

namespace C1.TorveRex
{
	// helper class
	internal class CodePageHelper
	{
		// returns current culture's encoding
		static internal Encoding AnsiEncoding { 
			get {
				try
				{
					int bversion = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage;
					Encoding en = Encoding.GetEncoding( bversion );
					return en;
				}
				catch
				{
					return Encoding.ASCII;
				}
			}
		}
	}
}
