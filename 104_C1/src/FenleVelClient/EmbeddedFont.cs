using System;
using System.Drawing;

namespace C1.FenleVelClient
{
	/// <summary>
	/// A font that the document embeds, by its family name (the document's EmbeddedFontCollection holds
	/// them, unique by name). Written from its callers in EmbeddedFontCollection.
	/// </summary>
	internal class EmbeddedFont
	{
		private string _fontName;

		public EmbeddedFont(string fontName)
		{
			if (fontName == null || fontName.Trim().Length == 0)
				throw new ArgumentException("fontName");
			_fontName = fontName.Trim();
		}

		/// <summary>The font's family name.</summary>
		public EmbeddedFont(Font font)
			: this(font.Name)
		{
		}

		public string FontName
		{
			get { return _fontName; }
		}

		public override string ToString()
		{
			return _fontName;
		}
	}
}
