/*
 * Maps font names to glyph metric tables kept in a static dictionary built once at type
 * initialization; Get finds a font, then GetGlyphMetrics finds a glyph in it, each returning null
 * for an unknown name.
 */
using System.Collections.Generic;

namespace C1.TorveRex.Reader.Font
{
	internal partial class AfmInfo
	{

		#region ** static

		/// <summary>
		/// Every factory runs when the type initializes, so one failure makes the whole type
		/// unusable; keys match case-sensitively.
		/// </summary>
		private static Dictionary<string, AfmInfo> s_Infos = new Dictionary<string, AfmInfo>() {
			{ "Courier", GetCourier() },
			{ "Courier-Bold", GetCourierBold() },
			{ "Courier-BoldOblique", GetCourierBoldOblique() },
			{ "Courier-Oblique", GetCourierOblique() },
			{ "Helvetica", GetHelvetica() },
			{ "Helvetica-Bold", GetHelveticaBold() },
			{ "Helvetica-BoldOblique", GetHelveticaBoldOblique() },
			{ "Helvetica-Oblique", GetHelveticaOblique() },
			{ "Symbol", GetSymbol() },
			{ "Times-Roman", GetTimesRoman() },
			{ "Times-Bold", GetTimesBold() },
			{ "Times-BoldItalic", GetTimesBoldItalic() },
			{ "Times-Italic", GetTimesItalic() },
			{ "ZapfDingbats", GetZapfDingbats() }
		};

		public static AfmInfo Get(string fontName)
		{
			AfmInfo info;
			// A null fontName makes TryGetValue throw rather than return null.
			if (s_Infos.TryGetValue(fontName, out info))
				return info;

			return null;
		}

		#endregion

		#region ** object model

		#region ** fields

		private string _fontName;
		private Dictionary<string, GlyphMetrics> _glyphMetrics = new Dictionary<string, GlyphMetrics>();

		#endregion

		#region ** ctor

		/// <summary>
		/// Private, so instances come only from code inside this class.
		/// </summary>
		private AfmInfo() { }

		#endregion

		#region ** object model

		public GlyphMetrics GetGlyphMetrics(string glyphName)
		{
			GlyphMetrics metrics;
			if (_glyphMetrics.TryGetValue(glyphName, out metrics))
				return metrics;

			return null;
		}

		#endregion

		#region ** object model

		public string FontName
		{
			get { return _fontName; }
		}

		#endregion

		#endregion

	}

}
