// A range of a text with its own font and colours (C1.C1PrintDocument.DocEngine.Src.TextRange). No part declares it:
// written from its caller, the HTML exporter's styles (Export/HtmlStyle.cs SetTextRangeStyle, HtmlWriter.cs
// CreateTextRangeStyle), which write its font and colours as a CSS class.
using System.Drawing;

namespace C1.C1PrintDocument.DocEngine.Src
{
	public class TextRange
	{
		private Font font;
		private Color textColor = Color.Empty;
		private Color backColor = Color.Empty;

		public TextRange(Font font, Color textColor, Color backColor)
		{
			this.font = font;
			this.textColor = textColor;
			this.backColor = backColor;
		}

		public Font Font { get { return font; } }
		public Color TextColor { get { return textColor; } }
		public Color BackColor { get { return backColor; } }
	}
}
