/*
 * Maps glyph names to characters through a static dictionary; unknown names return false.
 */
using System.Collections.Generic;
namespace C1.WPF.ReportViewer {
	internal static partial class AdobeGlyphList {
		private static Dictionary<string, char> nameCharMap;
		public static bool TryGetCharByName(string name, out char unicode) {
			return nameCharMap.TryGetValue(name, out unicode);
		}
	}
}
