/*
 * Declares part of a class holding one static string-to-character lookup.
 */
using C1.TorveRex;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.TorveRex.Reader
{
	internal partial class AdobeGlyphList
	{
		private static Dictionary<string, char> glyphNameToChar;
	}
}
